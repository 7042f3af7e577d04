/*
 * A balloon pops when a Bullet or a trigger Harmer touches it, or when a Harmer hits it at least
 * as fast as that Harmer's harmForce; while the safe flag is set, nothing pops it.
 */
using UnityEngine;

namespace BalloonUp
{
    public class SimpleBalloon : MonoBehaviour
    {
        private GameObject rope;

        private float forceStrength = 50;

        private bool isExplode;

        private bool isSafe;
        // Start is called before the first frame update
        void Start()
        {
            rope = transform.parent.Find("rope").gameObject;
        }

        // Update is called once per frame
        void Update()
        {

        }

        private void OnTriggerEnter2D(Collider2D collider)
        {
            // The isExplode flag ignores hits in the 0.3 seconds before destruction, so explode
            // runs once.
            if (isExplode) { return; }
            if (!isSafe)
            {
                if (collider.GetComponent<Bullet>() != null)
                {
                    explode();
                }
                if (collider.isTrigger && collider.gameObject.GetComponent<Harmer>() != null)
                {
                    explode();
                }
            }

        }

        private void OnCollisionEnter2D(Collision2D collision)
        {
            if (isExplode) { return; }

            if (!isSafe)
            {

                Harmer harmer = collision.gameObject.GetComponent<Harmer>();
                if (harmer != null)
                {
                    // With harmForce 5, an impact at relative speed 4 leaves the balloon intact,
                    // while 5 pops it.
                    if (collision.relativeVelocity.magnitude >= harmer.harmForce)
                    {
                        explode();
                    }
                }

            }


        }

        /// <summary>
        /// Safebox calls this by name through SendMessage: true on trigger enter, false on exit.
        /// </summary>
        private void safe(bool _isSafe = true)
        {
            isSafe = _isSafe;
        }

        public void explode()
        {
            if (!isSafe)
            {
                isExplode = true;

                gameObject.GetComponent<Animator>().SetTrigger("explode");
                // Zeroing the force and disabling the collider stop lift and further triggers
                // while the explode animation plays.
                gameObject.GetComponent<ConstantForce2D>().force = Vector2.zero;
                gameObject.GetComponent<CircleCollider2D>().enabled = false;
                Singleton<SoundManager>.Instance.PlayAudio("balloon", false, 1f);

                Destroy(this.gameObject, 0.3f);
            }


        }
    }
}
