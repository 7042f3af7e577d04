/*
 * Acts as a one-shot trigger: the first mouse press on this object's collider sends a "fire"
 * message to each assigned object. Later presses do nothing, because the flag is never cleared.
 */
using UnityEngine;

namespace BalloonUp
{
    public class Switcher : MonoBehaviour
    {


        bool fired;
        public GameObject[] controledItem;
        // Use this for initialization
        public void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }
        void OnMouseDown()
        {
            if (fired)
                return;

            // Set before sending, so the loop runs at most once. Objects without a fire method are
            // skipped silently.
            fired = true;
            foreach (GameObject go in controledItem)
            {
                if (go != null)
                    go.SendMessage("fire", SendMessageOptions.DontRequireReceiver);
            }



        }
    }
}
