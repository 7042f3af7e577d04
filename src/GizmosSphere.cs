/*
 * Draws a filled editor gizmo sphere of the chosen radius and colour at the object's position.
 */
using UnityEngine;

public class GizmosSphere : MonoBehaviour
{
    public Color color = Color.yellow;
    public float size = 0.5f;

    private void OnDrawGizmos()
    {
        Gizmos.color = color;
        Gizmos.DrawSphere(transform.position, size);
    }
}
