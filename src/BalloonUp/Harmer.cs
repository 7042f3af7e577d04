using UnityEngine;

namespace BalloonUp
{
    public class Harmer : MonoBehaviour
    {
        /// <summary>
        /// A collision must reach this relative speed to burst a balloon.
        /// </summary>
        public float harmForce;

        public bool explodeAll;

        /// <summary>
        /// Passed unchanged to Vanilator.setFan when touching a Core.
        /// </summary>
        public int harmtype;

        // Start is called before the first frame update
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
