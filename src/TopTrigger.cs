/*
 * Plays a success sound and destroys itself when a collider named balloon enters.
 */
using UnityEngine;

public class TopTrigger : MonoBehaviour {
    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.name == "balloon")
        {
            Singleton<SoundManager>.Instance.PlayAudio("BHSuccess", false);
            Destroy(gameObject);
        }
    }
}
