/*
 * A cloud that drops falling particles and bursts on impact. Start loads the "snowcrisp" prefab,
 * makes one kinematic copy parked far off-screen, and starts a coroutine. Every 0.04 s the
 * coroutine clones that copy as a child of the cloud, at a random x under the cloud, turns on its
 * physics, nudges it down and destroys it after a second. A fast enough Harmer, or any Balloon or
 * SimpleBalloon, makes both the cloud and the other collider explode, and isExplode limits this to
 * once. OnDestroy removes the parked template.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BalloonUp
{
    public class Cloud : MonoBehaviour
    {
        GameObject snowCrisp;
        Sprite cloudSp;
        bool isExplode = false;
        // Start is called before the first frame update
        void Start()
        {
            cloudSp = GetComponent<SpriteRenderer>().sprite;
            snowCrisp = Resources.Load("snowcrisp") as GameObject;
            snowCrisp = Instantiate(snowCrisp);
            // The template stays kinematic so it does not fall while parked, and clones copy that
            // state, so each clone has physics turned on below.
            snowCrisp.GetComponent<Rigidbody2D>().isKinematic = true;
            snowCrisp.transform.position = new Vector2(-10000, 0);
            StartCoroutine("createCrisp");
        }

        // Update is called once per frame
        void Update()
        {

        }

        IEnumerator createCrisp()
        {
            // The loop has no exit; it ends when the cloud is destroyed, and the clones, being
            // children of the cloud, go with it.
            while (true)
            {

                
                yield return new WaitForSeconds(0.04f);
                GameObject crisp = Instantiate(snowCrisp, transform);
                // Dividing by 2.4 keeps spawns within about the middle 83% of the sprite: a cloud
                // 4.8 wide centred at x=0 spawns in [-2, 2].
                float randomX = Random.Range(transform.position.x - cloudSp.bounds.size.x / 2.4f, transform.position.x + cloudSp.bounds.size.x / 2.4f);
                crisp.transform.position = new Vector3(randomX, transform.position.y, 0);
                crisp.GetComponent<Rigidbody2D>().isKinematic = false;
                crisp.GetComponent<Rigidbody2D>().AddForce(Vector2.down);
                Destroy(crisp,1);

            }

        }


        private void OnCollisionEnter2D(Collision2D collision)
        {
            if(isExplode)
            {
                return;
            }
            Harmer harmer = collision.gameObject.GetComponent<Harmer>();
            if (harmer != null)
            {
                // The impact must reach the Harmer's threshold: with harmForce 5, a hit at
                // relative speed 4 does nothing.
                if (collision.relativeVelocity.magnitude >= harmer.harmForce)
                {
                    explode();
                    // DontRequireReceiver lets this reach colliders that have no explode method
                    // without raising an error.
                    collision.collider.SendMessage("explode", SendMessageOptions.DontRequireReceiver);
                }
            }
            else
            {
                Balloon b = collision.collider.GetComponent<Balloon>();
                SimpleBalloon sb = collision.collider.GetComponent<SimpleBalloon>();
                if ( b!= null || sb !=null)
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
            isExplode = true;
            GetComponent<Animator>().SetTrigger("explode");
            Singleton<SoundManager>.Instance.PlayAudio("explosion",false);
            // The 0.3 s delay leaves time for the explode animation before the object goes.
            Destroy(gameObject, 0.3f);
        }

        void OnDestroy()
        {
            // The parked template is no child of the cloud, so it goes with it.
            Destroy(snowCrisp);
        }

    }
}
