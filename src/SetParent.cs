/*
 * Reparents this object onto a collision or trigger partner whose name matches either target name,
 * and restores the previous parent when that contact ends. Enter events save the current parent
 * before switching, and exit events reset to that saved parent. Every contact, matching or not, is
 * logged as an error-level message.
 */
using UnityEngine;

public class SetParent : MonoBehaviour {
    public string targetName = "";
    public string targetName2 = "";
    Transform oldParent;

    void OnCollisionEnter2D(Collision2D collision2d)
    {
        Debug.LogError("collision2d " + collision2d.gameObject.name);
        if (collision2d.gameObject.name == targetName || collision2d.gameObject.name == targetName2)
            TriggerEnter(collision2d.transform);
    }

    void OnTriggerEnter2D(Collider2D collider2d)
    {
        Debug.LogError("collider2d " + collider2d.gameObject.name);
        if (collider2d.gameObject.name == targetName || collider2d.gameObject.name == targetName2)
            TriggerEnter(collider2d.gameObject.transform);
    }

    void OnCollisionExit2D(Collision2D collision2d)
    {
        Debug.LogError("collision exit 2d " + collision2d.gameObject.name);
        if (collision2d.gameObject.name == targetName || collision2d.gameObject.name == targetName2)
            TriggerExit();
    }

    void OnTriggerExit2D(Collider2D collider2D)
    {
        Debug.LogError("collider2D exit 2d " + collider2D.gameObject.name);
        if (collider2D.gameObject.name == targetName || collider2D.gameObject.name == targetName2)
            TriggerExit();
    }

    void TriggerEnter(Transform newParent)
    {
        // A second matching enter before an exit overwrites the saved parent with the first
        // partner, so the next exit restores to that partner.
        oldParent = transform.parent;
        transform.parent = newParent;
    }

    void TriggerExit()
    {
        transform.parent = oldParent;
    }
}
