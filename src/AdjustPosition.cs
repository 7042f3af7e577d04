/*
 * Snaps an object onto one edge of the camera view: shortly after Start it replaces one coordinate
 * of its position with the matching border value from GameCamera, keeps the other two coordinates,
 * then adds a fixed offset.
 */
using UnityEngine;

/// <summary>
/// 相机边界。子弹入口 
/// </summary>
public class AdjustPosition : MonoBehaviour
{

    public EAdjustPosition ePosition;

    public Vector3 offset;
    // Use this for initialization
    void Start()
    {
        // SetPosition is looked up by name and run after a 0.01 s delay, not during Start itself;
        // renaming the method breaks this string lookup without any compile error.
        Invoke("SetPosition", 0.01f);
    }


    void SetPosition()
    {
        // TOP and BOTTOM replace only y, LEFT and RIGHT only x; e.g. TOP with a border at y = 5
        // and offset (0, -1, 0) puts the object at y = 4. Any other value leaves the position
        // unchanged.
        switch (ePosition)
        {
            case EAdjustPosition.TOP:
                transform.position = new Vector3(transform.position.x, Singleton<GameCamera>.Instance.BorderTopY(), transform.position.z) + offset;
                break;
            case EAdjustPosition.BOTTOM:
                transform.position = new Vector3(transform.position.x, Singleton<GameCamera>.Instance.BorderBottomY(), transform.position.z) + offset;
                break;
            case EAdjustPosition.LEFT:
                transform.position = new Vector3(Singleton<GameCamera>.Instance.BorderLeftX(), transform.position.y, transform.position.z) + offset;
                break;
            case EAdjustPosition.RIGHT:
                transform.position = new Vector3(Singleton<GameCamera>.Instance.BorderRightX(), transform.position.y, transform.position.z) + offset;
                break;
            default:
                break;
        }
    }
}
