/*
 * Reads the Camera on the same object in Awake and works out the world-space edges of the
 * orthographic view. Half the height is orthographicSize and half the width is that times aspect,
 * so size 5 and aspect 0.5 at x 0 give a left edge of -2.5 and a right edge of 2.5.
 */
using UnityEngine;

/// <summary>
/// 游戏相机，给出正交相机的四个边界。
/// </summary>
public class GameCamera : Singleton<GameCamera>
{
    public Camera curCamera;

    void Awake()
    {
        curCamera = GetComponent<Camera>();
    }

    public float BorderTopY()
    {
        return curCamera.transform.position.y + curCamera.orthographicSize;
    }

    public float BorderBottomY()
    {
        return curCamera.transform.position.y - curCamera.orthographicSize;
    }

    public float BorderLeftX()
    {
        return curCamera.transform.position.x - curCamera.orthographicSize * curCamera.aspect;
    }

    public float BorderRightX()
    {
        return curCamera.transform.position.x + curCamera.orthographicSize * curCamera.aspect;
    }
}
