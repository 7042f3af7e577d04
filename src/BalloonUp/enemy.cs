/*
 * An enemy that shoots. Start loads the "bullet" prefab and parks one copy far off-screen as a
 * template. A coroutine clones it every 0.2 s and calls attack with +0.5 or -0.5, set by the
 * sprite's flipX at Start. A Harmer hitting at a relative speed of at least its harmForce, unless
 * isSafe is set, turns the enemy black, fades it over a second and destroys it. OnDestroy removes
 * the template.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace BalloonUp
{
    public class enemy : MonoBehaviour
    {
        // Start is called before the first frame update
        GameObject bullet;
        bool isFliped;
        bool isSafe;
        bool isExplode;
        void Start()
        {

            GameObject arrow = Resources.Load("bullet") as GameObject;
            bullet = Instantiate(arrow);
            // Unity would name clones "bullet(Clone)"; the exact name "bullet" on the template and
            // on each clone matches Bullet's check, so bullets ignore each other.
            bullet.name = "bullet";
            // The template's Bullet is never armed, so it stays parked and does not destroy
            // itself.
            bullet.transform.position = new Vector2(-1000, 0);
            StartCoroutine("createBullet");
            // The facing is read once, so flipping the sprite later does not change the shot
            // direction.
            isFliped = transform.GetComponent<SpriteRenderer>().flipX;
        }

        // Update is called once per frame
        void Update()
        {

        }
        IEnumerator createBullet()
        {
            // The flag is checked only after each shot, so an explode during the wait can still
            // let one more bullet out before the loop ends.
            while (isExplode == false)
            {

             
                yield return new WaitForSeconds(0.2f);
                if (bullet != null)
                {
                    GameObject arr = Instantiate(bullet);
                    if (!isFliped)
                    {
                        arr.GetComponent<Bullet>().attack(transform.position, 0.5f);
                    }
                    else
                    {
                        arr.GetComponent<Bullet>().attack(transform.position, -0.5f);
                    }

                    arr.name = "bullet";
                }


            }

        }


        private void OnCollisionEnter2D(Collision2D collision)
        {
            if (isExplode)
            {
                return;
            }
            if (!isSafe)
            {
                Harmer harmer = collision.gameObject.GetComponent<Harmer>();
                if (harmer != null)
                {
                    if (collision.relativeVelocity.magnitude >= harmer.harmForce)
                    {
                        explode();
                    }
                }
            }
        }

        void explode()
        {
            // Setting the flag first stops further collisions from running this again during the
            // one-second fade.
            isExplode = true;
            GetComponent<SpriteRenderer>().color =Color.black;
            GetComponent<SpriteRenderer>().DOFade(0, 1);
            Destroy(gameObject, 1f);

        }

        void OnDestroy()
        {
            // The parked template is no child of the enemy, so it goes with it.
            Destroy(bullet);
        }
    }
}
