using UnityEngine;

namespace BalloonUp
{
    public class FailTrigger : MonoBehaviour
    {
        // Start is called before the first frame update
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        private void OnTriggerEnter2D(Collider2D collider)
        {
            // Matches only a collider whose GameObject is named exactly "torso", so renaming that
            // object disables the fail check.
            if (collider.name == "torso")
            {
                Singleton<GameCtrl>.Instance.GameResult(false);
                // Destroying the trigger stops it reporting a lost round more than once.
                Destroy(this.gameObject);
            }
        }

    }
}
