/*
 * Scrolls the attached mesh's main texture sideways by a fixed 0.02 step on every physics tick,
 * without resetting the offset.
 */
using UnityEngine;

public class BGController : MonoBehaviour {
    
    GameObject bg;
    MeshRenderer bgMesh;

    float offsetX = 0;
    
    void Start () {
        bgMesh = GetComponent<MeshRenderer>();
    }

    void FixedUpdate () {
        offsetX += 0.02f;
        bgMesh.material.SetTextureOffset ("_MainTex", new Vector2(offsetX, 0f));
    }
}
