/*
 * A one-shot explosive. A Harmer hitting at a relative speed of at least its harmForce, or any
 * contact with a Balloon or SimpleBalloon, makes it explode and sends "explode" to the other
 * collider. explode plays the animation and sound and removes the object after 0.3 s.
 */
using UnityEngine;

namespace BalloonUp
{
    public class Exlosive : MonoBehaviour
    {
        bool isExplode;
        // Start is called before the first frame update
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }
        private void OnCollisionEnter2D(Collision2D collision)
        {
            if (isExplode)
            {
                return;
            }

            Harmer harmer = collision.gameObject.GetComponent<Harmer>();
            if (harmer != null)
            {
                // For example, with harmForce 3, an impact at relative speed 2.5 is ignored, while
                // one at 3 sets it off.
                if (collision.relativeVelocity.magnitude >= harmer.harmForce)
                {
                    explode();
                    // If the other side answers by sending "explode" back, the isExplode guard in
                    // explode stops a second run.
                    collision.collider.SendMessage("explode", SendMessageOptions.DontRequireReceiver);
                }
            }
            else
            {
                Balloon b = collision.collider.GetComponent<Balloon>();
                SimpleBalloon sb = collision.collider.GetComponent<SimpleBalloon>();
                if (b != null || sb != null)
                {
                    explode();
                    collision.collider.SendMessage("explode", SendMessageOptions.DontRequireReceiver);
                }
            }

        }

        public void explode()
        {
            if (isExplode)
            {
                return;
            }
            // The flag is set before the animation and sound so that repeated hits during the 0.3
            // s delay change nothing.
            isExplode = true;

            GetComponent<Animator>().SetTrigger("explode");
            Singleton<SoundManager>.Instance.PlayAudio("explosion",false);
            Destroy(gameObject, 0.3f);

        }
    }
}
