/*
 * Blows every Rigidbody2D inside the sprite's bounds sideways while dir is nonzero. Other code
 * sets dir, since it is hidden from the inspector and reset to 0 in Start. The box corners are
 * cached once in Start, so the area does not follow the object if it moves. Update pushes each
 * body found in the box, and the parent sprite's flipX reverses the push. A coroutine spawns
 * crispStone particles every 0.05 s at a random height on the upwind edge and sets them moving
 * through WindCrisp.move.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BalloonUp
{
    public class ForceArea : MonoBehaviour
    {
        [HideInInspector]
        public int dir;
        public float force = 400;
        Bounds area;
        Vector3 pt1;
        Vector3 pt2;
        public GameObject crispStone;
        
        
        
        // Start is called before the first frame update
        void Start()
        {
            dir = 0;
            area = GetComponent<SpriteRenderer>().bounds;
            // pt1 is the lower-left corner and pt2 the upper-right, both in world space.
            pt1 = area.center - area.extents;
            pt2 = area.center + area.extents;
            StartCoroutine("createCrisps");

        }

        // Update is called once per frame
        void Update()
        {
            // The lookup is per collider, so an object with two colliders in the box is pushed
            // twice.
            Collider2D[] cols = Physics2D.OverlapAreaAll(pt1, pt2);
            foreach (var col in cols)
            {
                Rigidbody2D trigid2d = col.GetComponent<Rigidbody2D>();
                if (trigid2d != null)
                {
                    // The effective direction is dir times -1 when flipped: dir 1 on a flipped
                    // parent pushes left by 400*deltaTime.
                    if (transform.parent.GetComponent<SpriteRenderer>().flipX)
                    {
                        trigid2d.AddForce(new Vector3(-1 * force * dir * Time.deltaTime, 0,0));
                    }
                    else
                    {
                        trigid2d.AddForce(new Vector3(force * dir * Time.deltaTime, 0,0));
                    }
                    
                }
            }
        }
        IEnumerator createCrisps()
        {
            while (true)
            {


                yield return new WaitForSeconds(0.05f);
                if (dir != 0)
                {
                    var tempRndY = Random.Range(pt1.y, pt2.y);
                    // The particle is created without a parent, so it does not move with the area.
                    var tempCrisp = Instantiate(crispStone);

                    // Particles start on the left edge moving +1 when the effective flow is
                    // rightward, and on the right edge moving -1 when it is leftward.
                    if (dir == 1)
                    {
                        if (!transform.parent.GetComponent<SpriteRenderer>().flipX)
                        {
                            tempCrisp.transform.position = new Vector3(pt1.x, tempRndY, 0);
                            tempCrisp.GetComponent<WindCrisp>().move(1);
                        }
                        else
                        {
                            tempCrisp.transform.position = new Vector3(pt2.x, tempRndY, 0);
                            tempCrisp.GetComponent<WindCrisp>().move(-1);
                        }

                    }
                    else if (dir == -1)
                    {
                        if (!transform.parent.GetComponent<SpriteRenderer>().flipX)
                        {
                            tempCrisp.transform.position = new Vector3(pt2.x, tempRndY, 0);
                            tempCrisp.GetComponent<WindCrisp>().move(-1);
                        }
                        else
                        {
                            tempCrisp.transform.position = new Vector3(pt1.x, tempRndY, 0);
                            tempCrisp.GetComponent<WindCrisp>().move(1);
                        }

                    }


                }

            }
        }
            private void OnTriggerEnter2D(Collider2D other)
        {
           
        }
        private void OnTriggerStay2D(Collider2D other)
        {
            
        }
        private void OnTriggerExit2D(Collider2D other)
        {
            
        }

        }

    
}
