using UnityEngine;

namespace BalloonUp
{
    public class Safebox : MonoBehaviour
    {
        // Start is called before the first frame update
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        void OnTriggerEnter2D(Collider2D collision)
        {
            // Sends to the entering collider's object; DontRequireReceiver lets objects with no
            // safe handler pass through without error.
            collision.SendMessage("safe", true, SendMessageOptions.DontRequireReceiver);
        }

        void OnTriggerExit2D(Collider2D collision)
        {
            // Leaving the zone sends false with the same message name.
            collision.SendMessage("safe", false, SendMessageOptions.DontRequireReceiver);
        }
    }
}
