/*
 * Each frame, places this object at the target's position plus a fixed offset.
 */
using UnityEngine;
using UnityEngine.UI;

public class camara : MonoBehaviour {
    //相机的位置（水平位置不用动，只需设置垂直位置）
    public Vector3 myPos;
    //跟随对象
    public Transform myPlay;

    public void Update() {
        transform.position = myPlay.position + myPos;
    }
}
