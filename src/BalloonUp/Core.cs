using UnityEngine;

namespace BalloonUp
{
    public class Core : MonoBehaviour
    {
        // Start is called before the first frame update
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }
        void OnTriggerEnter2D(Collider2D collider2D)
        {
            Harmer harmer = collider2D.gameObject.GetComponent<Harmer>();
            if (harmer != null)
            {
                // The parent object must carry a Vanilator; any Harmer entering this trigger
                // passes its harmtype to setFan.
                this.transform.parent.GetComponent<Vanilator>().setFan(harmer.harmtype);
            }
        }
    }
}
