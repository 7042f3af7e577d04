/*
 * Once move is called, slides this object 0.2 units per frame along its local x in the given
 * direction. It is destroyed after a random 0 to 1 second.
 */
using UnityEngine;

namespace BalloonUp
{
    public class WindCrisp : MonoBehaviour
    {

        // Use this for initialization
        void Start()
        {

        }

        [HideInInspector]
        private bool canMove = false;
        int dir;
        void Update()
        {
            if (canMove)
                transform.Translate(dir * 0.2f, 0, 0);
        }

        public void move(int _dir)
        {

            canMove = true;
            dir = _dir;
            Destroy(this.gameObject, Random.Range(0f, 1f));
        }
    }
}
