/*
 * Moves a bee toward the hero's balloons and knocks it out on impact. Start finds the hero by name
 * and stores its torso child and all of its children. FixedUpdate then picks a target each step
 * and steers by setting a ConstantForce2D of magnitude 5. A collision that is fast enough, with a
 * Harmer that is not a bee, kills the bee and sends explode to the Harmer's object.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BalloonUp
{
    public class Bee : MonoBehaviour
    {
        GameObject hero;
        List<GameObject> balloons;
        GameObject torso;

        int rndFly;

        bool isExplode = false;
        void Start()
        {
            hero = GameObject.Find("newHero(Clone)");
            torso = hero.transform.Find("torso").gameObject;
            balloons = new List<GameObject>();
            foreach (Transform item in hero.transform)
            {
                // Every child of the hero is added, not only balloons, so entries 0 and 1 are
                // simply the hero's first two children.
                balloons.Add(item.gameObject);
            }
        }

        void FixedUpdate()
        {
            if (isExplode)
                return;
            var endPos = torso.transform.position;
            var ballonPos = endPos;
            var ballonPos2 = endPos;
            if (balloons[0] != null)
            {
                ballonPos = balloons[0].transform.position;
            }
            if (balloons[1] != null)
            {
                ballonPos2 = balloons[1].transform.position;
            }
            // Random.Range with ints excludes the maximum, so the values 0 to 9 split evenly
            // between the two targets; a destroyed target falls back to the torso position.
            if (Random.Range(0, 10) < 5)
            {
                endPos = ballonPos;
            }
            else
            {
                endPos = ballonPos2;
            }
            rndFly++;
            // The counter cycles through 1 to 39 and then 0, so on 19 of every 40 steps, those
            // from 21 to 39, the bee aims at a random point with each axis from -10 to 9.
            if (rndFly == 40)
                rndFly = 0;
            if (rndFly > 20)
            {
                endPos = new Vector3(Random.Range(-10, 10), Random.Range(-10, 10));
            }
            GetComponent<SpriteRenderer>().flipX = (transform.position.x < torso.transform.position.x) ? false : true;
            // The jitter from Random.Range(-1, 1) is -1 or 0 on each axis.
            GetComponent<ConstantForce2D>().force = Vector3.Normalize(endPos - (transform.position + new Vector3(Random.Range(-1, 1), Random.Range(-1, 1)))) * 5;
        }

        void OnCollisionEnter2D(Collision2D collision)
        {
            if (isExplode)
                return;
            var harmer = collision.gameObject.GetComponent<Harmer>();
            var isBee = collision.gameObject.GetComponent<Bee>() != null;
            if (harmer != null && !isBee)
            {
                if (collision.relativeVelocity.magnitude >= harmer.harmForce)
                {
                    explode();
                    harmer.gameObject.SendMessage("explode", SendMessageOptions.DontRequireReceiver);
                }
            }
        }

        void explode()
        {
            GetComponent<CircleCollider2D>().isTrigger = true;
            GetComponent<SpriteRenderer>().color = Color.black;
            GetComponent<Animator>().SetTrigger("die");
            GetComponent<ConstantForce2D>().enabled = false;
            GetComponent<Rigidbody2D>().gravityScale = 1;
            transform.Rotate(new Vector3(0, 0, 180));
            isExplode = true;
            // Removing the Harmer means the collision checks in Balloon and Bee no longer find one
            // on this falling bee.
            Destroy(GetComponent<Harmer>());
        }
    }
}
