/*
 * Drives one balloon tied to a parent object: it pops when hit, and when one pops, the other is
 * pushed up harder. Start collects the sibling objects named "balloon" under the same parent, and
 * the code reads entries 0 and 1, so it expects at least two. Pops come from bullets or Harmer
 * triggers, from Harmer collisions that are fast enough, or from outside calls to explode and
 * explodeall. Each pop costs a star through GameCtrl, plays the explode animation, zeroes the
 * ConstantForce2D and destroys the object after a delay. isExplode stops a second pop, and isSafe
 * blocks all of them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace BalloonUp
{
    public class Balloon : MonoBehaviour
    {
        /// <summary>
        /// Filled in Start with this balloon's siblings named "balloon", itself included when it
        /// carries that name; destroyed entries then compare equal to null.
        /// </summary>
        List<GameObject> balloons;

        float forceStrength = 50;

        bool isExplode = false;
        /// <summary>
        /// Set through safe; while it is true, no hit or explode call pops this balloon.
        /// </summary>
        bool isSafe = false;

        void Start()
        {
            balloons = new List<GameObject>();

            StartCoroutine("waitaSec");
            foreach (Transform item in transform.parent)
            {
                if (item.name == "balloon")
                {
                    balloons.Add(item.gameObject);
                }
            }
        }

        /// <summary>
        /// Only waits for the end of one frame; nothing follows the yield.
        /// </summary>
        IEnumerator waitaSec()
        {
            yield return new WaitForEndOfFrame();
        }

        void Update()
        {
        }

        void OnTriggerEnter2D(Collider2D collider)
        {
            if (isExplode)
                return;
            if (!isSafe)
            {
                if (collider.GetComponent<Bullet>() != null)
                {
                    GameCtrl.Instance.playUI.ReduceStar();
                    isExplode = true;
                    GetComponent<Animator>().SetTrigger("explode");
                    SoundManager.Instance.PlayAudio("balloon");
                    GetComponent<ConstantForce2D>().force = Vector3.zero;
                    Destroy(gameObject, 1);
                    StartCoroutine("EnhanceAnotherBalloon");
                }
                // The Harmer trigger pop plays no sound and disables the CircleCollider2D, unlike
                // the bullet path.
                if (collider.isTrigger && collider.gameObject.GetComponent<Harmer>() != null)
                {
                    GameCtrl.Instance.playUI.ReduceStar();
                    isExplode = true;
                    GetComponent<Animator>().SetTrigger("explode");
                    GetComponent<ConstantForce2D>().force = Vector3.zero;
                    GetComponent<CircleCollider2D>().enabled = false;
                    Destroy(gameObject, 1);
                    EnhanceAnotherBalloon();
                }
            }
        }

        void OnCollisionEnter2D(Collision2D collision)
        {
            if (isExplode)
                return;
            if (!isSafe)
            {
                var harmer = collision.gameObject.GetComponent<Harmer>();
                if (harmer != null)
                {
                    // A hit counts only at or above harmForce: with harmForce 5, a relative speed
                    // of 4 is ignored and a speed of 5 pops the balloon.
                    if (collision.relativeVelocity.magnitude >= harmer.harmForce)
                    {
                        if (harmer.explodeAll)
                        {
                            explodeall();
                        }
                        else
                        {
                            // A Rocket whose Harmer is not explodeAll never pops a balloon through
                            // a collision.
                            if (harmer.GetComponent<Rocket>() == null)
                            {
                                explode();
                            }
                        }
                    }
                }
            }
        }

        void safe(bool _isSafe = true)
        {
            isSafe = _isSafe;
        }

        /// <summary>
        /// Destroyed balloons compare equal to null in Unity, so they are skipped; a surviving
        /// balloon that is not already popping gets an upward force of (0, 120).
        /// </summary>
        void EnhanceAnotherBalloon()
        {
            Balloon b1 = null;
            if (balloons[0] != null)
            {
                b1 = balloons[0].GetComponent<Balloon>();
            }
            Balloon b2 = null;
            if (balloons[1] != null)
            {
                b2 = balloons[1].GetComponent<Balloon>();
            }
            // If this balloon is entry 0, the other is entry 1; any other balloon, even one
            // missing from the list, boosts entry 0.
            if (balloons[0] == gameObject)
            {
                if (b2 != null && !b2.isExplode)
                    balloons[1].GetComponent<ConstantForce2D>().force = new Vector2(0, 120);
            }
            else
            {
                if (b1 != null && !b1.isExplode)
                    balloons[0].GetComponent<ConstantForce2D>().force = new Vector2(0, 120);
            }
        }

        public void explode()
        {
            Debug.Log("explode");
            // A balloon already popping costs no further star.
            if (!isSafe && !isExplode)
            {
                GameCtrl.Instance.playUI.ReduceStar();
                isExplode = true;
                GetComponent<Animator>().SetTrigger("explode");
                SoundManager.Instance.PlayAudio("balloon");
                GetComponent<ConstantForce2D>().force = Vector3.zero;
                GetComponent<CircleCollider2D>().enabled = false;
                // Destroyed 0.3 s later, sooner than the 1 s used by the trigger paths.
                Destroy(gameObject, 0.3f);
                EnhanceAnotherBalloon();
            }
        }

        /// <summary>
        /// Pops every listed balloon still present and not yet popping, one star each, and marks
        /// each one popped.
        /// </summary>
        public void explodeall()
        {
            Debug.Log("explodeAll");
            if (balloons[0] != null && !balloons[0].GetComponent<Balloon>().isExplode)
            {
                balloons[0].GetComponent<Balloon>().isExplode = true;
                GameCtrl.Instance.playUI.ReduceStar();
                balloons[0].GetComponent<Animator>().SetTrigger("explode");
                SoundManager.Instance.PlayAudio("balloon");
                balloons[0].GetComponent<ConstantForce2D>().force = Vector3.zero;
                balloons[0].GetComponent<CircleCollider2D>().enabled = false;
                Destroy(balloons[0], 0.3f);
            }
            if (balloons[1] != null && !balloons[1].GetComponent<Balloon>().isExplode)
            {
                balloons[1].GetComponent<Balloon>().isExplode = true;
                GameCtrl.Instance.playUI.ReduceStar();
                balloons[1].GetComponent<Animator>().SetTrigger("explode");
                SoundManager.Instance.PlayAudio("balloon");
                balloons[1].GetComponent<ConstantForce2D>().force = Vector3.zero;
                balloons[1].GetComponent<CircleCollider2D>().enabled = false;
                Destroy(balloons[1], 0.3f);
            }
            // Marks this balloon as popping even when it is not one of the two entries, so later
            // hits and explode calls return early; no other balloon is boosted on this path.
            isExplode = true;
        }
    }
}
