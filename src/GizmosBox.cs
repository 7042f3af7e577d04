/*
 * Draws a filled editor gizmo cube of the chosen size and colour at the object's position.
 */
using UnityEngine;

public class GizmosBox : MonoBehaviour
{
    public Color color = Color.yellow;
    public Vector3 size = Vector3.one;

    private void OnDrawGizmos()
    {
        Gizmos.color = color;
        Gizmos.DrawCube(transform.position, size);
    }
}
