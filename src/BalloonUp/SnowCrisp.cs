using UnityEngine;

namespace BalloonUp
{
    public class SnowCrisp : MonoBehaviour
    {
        // Start is called before the first frame update
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }
        void OnCollisionEnter2D(Collision2D collision)
        {
            // Any collision removes this object, whatever it hit.
            Destroy(this.gameObject);
        }
    }
}
