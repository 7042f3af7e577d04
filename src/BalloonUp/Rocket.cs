/*
 * A rocket that sits still until it is fired, by a tap when TouchFire is set or by the fire
 * method. Once fired it moves along its local x axis, its speed rising each frame. Hitting
 * anything that is not a balloon while fired makes it explode and sends "explode" to the other
 * collider.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace BalloonUp
{
    public class Rocket : MonoBehaviour, IPointerDownHandler
    {
        public bool reverseDirection;
        bool fired = false;
        float spd = 0;
        bool isExplode = false;
        public bool TouchFire = true;
        // Start is called before the first frame update
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            if (fired)
            {
                // Translate uses local space by default, so the rocket's rotation sets its flight
                // direction.
                if (reverseDirection)
                {
                    transform.Translate(-spd * Time.deltaTime, 0, 0);
                    // Speed rises by 1 per frame, not per second, so the acceleration depends on
                    // frame rate: after 60 frames it moves at 60 units per second.
                    spd++;
                }
                else
                {
                    transform.Translate(spd * Time.deltaTime, 0, 0);
                    spd++;
                }

            }

        }
        private void OnCollisionEnter2D(Collision2D collision)
        {
           
            // An unfired rocket ignores collisions, and isExplode stops a second explosion.
            if (!fired ||isExplode)
            {
                return;
            }
            Balloon b = collision.collider.GetComponent<Balloon>();
            SimpleBalloon sb = collision.collider.GetComponent<SimpleBalloon>();
            Debug.LogError("火箭弹打到了" + collision.transform.name);
           
                if (b == null && sb == null)
                {
                    explode();
                    collision.collider.SendMessage("explode", SendMessageOptions.DontRequireReceiver);
                }

        }
        /// <summary>
        /// This arms the rocket without the launch sound that a tap plays.
        /// </summary>
        void fire()
        {
            fired = true;
        }

        void explode()
        {

            Debug.Log("火箭弹爆炸");
            fired = true;

            GetComponent<Animator>().SetTrigger("explode");
            transform.localEulerAngles = Vector3.zero;
            // The collider is turned off so nothing more hits the rocket during the one-second
            // delay.
            GetComponent<BoxCollider2D>().enabled = false;
            isExplode = true;
            Destroy(gameObject, 1);
            // Clearing fired stops Update from moving the rocket, so the explosion stays where it
            // happened.
            fired = false;
            Singleton<SoundManager>.Instance.PlayAudio("explosion",false);
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (TouchFire)
            {
                fired = true;
                Singleton<SoundManager>.Instance.PlayAudio("rocket", false);
            }
        }
    }

}
