/*
 * Pulls nearby physics bodies into this object and deletes them. Start turns the BoxCollider2D,
 * grown by 0.5 on each side, into two world corners pt1 and pt2. Update then sweeps that
 * axis-aligned area each frame, while OnTriggerEnter2D handles bodies that touch the trigger.
 * Every captured body gets mass 0.1, a linear DOTween move to this transform's position, and a
 * delayed Destroy. When the touching collider is a child of the hero object found in Start, every
 * child of the hero is pulled in, its balloons are popped, and all of them are destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace BalloonUp
{
    public class Absorber : MonoBehaviour
    {
        GameObject hero;

        public Vector2 pt1, pt2;

        void Start()
        {
            // Looked up once by name; OnTriggerEnter2D compares the parent of each touching
            // collider against it.
            hero = GameObject.Find("newHero(Clone)");
            var box = GetComponent<BoxCollider2D>();
            // The corners are in the collider's local space, padded 0.5 beyond each edge; for
            // example, size (2,1) with offset (0,0) gives x from -1.5 to 1.5 and y from -1 to 1
            // before TransformPoint.
            var yTop = box.offset.y + box.size.y / 2 + 0.5f;
            var yDown = box.offset.y - box.size.y / 2 - 0.5f;
            var xLeft = box.offset.x - box.size.x / 2 - 0.5f;
            var xRight = box.offset.x + box.size.x / 2 + 0.5f;

            pt1 = transform.TransformPoint(new Vector2(xLeft, yTop));
            pt2 = transform.TransformPoint(new Vector2(xRight, yDown));
        }

        void Update()
        {
            var colliders = Physics2D.OverlapAreaAll(pt1, pt2);
            foreach (var i in colliders)
            {
                UnityEngine.Rigidbody2D rb = i.GetComponent<UnityEngine.Rigidbody2D>();
                // Bodies that share this object's parent are skipped, and so are root-level bodies
                // when this object is itself at root level, since both parents are then null.
                if (rb != null && rb.transform.parent != transform.parent)
                {
                    rb.mass = 0.1f;
                    var distance = UnityEngine.Vector2.Distance(transform.position, rb.gameObject.transform.position);
                    // Tween time is distance/10, so a body 3 units away would need 0.3 s but is
                    // destroyed at 0.2 s, two thirds of the way in.
                    rb.transform.DOMove(transform.position, distance / 10).SetEase(Ease.Linear);
                    Destroy(rb.gameObject, 0.2f);
                }
            }
        }

        private void OnTriggerEnter2D(Collider2D collider2D)
        {
            //气球或物体
            //得到碰撞物体的父级
            if (collider2D.transform.parent != null && collider2D.transform.parent.gameObject == hero)
            {
                //气球
                foreach (Transform item in hero.transform)
                {
                    Balloon b = item.GetComponent<Balloon>();
                    Rigidbody2D rb = item.GetComponent<Rigidbody2D>();
                    if (b != null)
                    {
                        item.GetComponent<Balloon>().explode();
                    }
                    if (rb != null)
                    {
                        rb.mass = 0.1f;
                        var distance = UnityEngine.Vector2.Distance(transform.position, rb.gameObject.transform.position);
                        rb.transform.DOMove(transform.position, distance / 10).SetEase(Ease.Linear);
                    }
                    // Each hero child, whether popped or not, is removed 0.5 s later.
                    Destroy(item.gameObject, 0.5f);
                }

            }
            else
            {
                //物体
                var rb = collider2D.GetComponent<UnityEngine.Rigidbody2D>();
                if (rb != null)
                {
                    rb.mass = 0.1f;
                    var distance = UnityEngine.Vector2.Distance(transform.position, rb.gameObject.transform.position);
                    rb.transform.DOMove(transform.position, distance / 10).SetEase(Ease.Linear);
                    Destroy(rb.gameObject, 0.2f);
                }
            }

        }

        private void OnDrawGizmos()
        {
            Gizmos.DrawSphere(pt1, 0.2f);
            Gizmos.DrawSphere(pt2, 0.2f);
        }
    }
}
