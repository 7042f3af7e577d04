/*
 * Matches this camera's orthographic size to the game camera's once, at start.
 */
using UnityEngine;

public class BgCamera : MonoBehaviour {
    Camera bgCamera;

	// Use this for initialization
	void Start () {
        bgCamera = GetComponent<Camera>();
        bgCamera.orthographicSize = Singleton<GameCamera>.Instance.curCamera.orthographicSize;
    }
}
