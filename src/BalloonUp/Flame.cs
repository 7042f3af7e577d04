/*
 * A flame whose length follows what blocks it. Each frame it casts a ray from itself toward its
 * "eye" child, limited to the flame's unrotated width. It shortens its x scale to end at the hit
 * point and sends "explode" to anything it hits that has a Rigidbody2D. A looping flame sound
 * starts in Start and stops when the flame is disabled.
 */
using UnityEngine;

namespace BalloonUp
{
    public class Flame : MonoBehaviour
    {
        float startScale;
        float startBound;
        Transform eye;
        AudioSource flameAS;
        // Start is called before the first frame update
        void Start()
        {
            startScale = transform.localScale.x;
            // Bounds are axis-aligned, so a rotated sprite reports a wider box; the rotation is
            // cleared to measure the true length and then put back.
            Vector3 temprot = transform.localEulerAngles;
            transform.localEulerAngles = Vector3.zero;
            startBound = transform.GetComponent<SpriteRenderer>().bounds.size.x;
      

            transform.localEulerAngles = temprot;
            eye = transform.Find("eye");
            flameAS = Singleton<SoundManager>.Instance.PlayAudio("flame",true);
        }

        /// <summary>
        /// Start does not run again on re-enable, so once stopped here the sound stays off for this
        /// object.
        /// </summary>
        void OnDisable()
        {
            if (null != flameAS)
            {
                flameAS.Stop();
                flameAS = null;
            }

        }
      
        // Update is called once per frame
        void Update()
        {
            
             Vector3 tdir = eye.transform.position - transform.position;
             
            Debug.Log("tdir" + tdir + " startbound :" + startBound);
            // Only the direction of tdir is used; the reach is always startBound.
            RaycastHit2D hit = Physics2D.Raycast(transform.position, tdir, startBound  );

            if (hit.collider != null)
            {
                float getDis = Vector3.Distance(hit.point, transform.position);

                // The scale is kept in proportion to the hit distance: startScale 1, startBound 4
                // and a hit at distance 1 give an x scale of 0.25.
                transform.localScale = new Vector3(startScale * getDis / startBound, transform.localScale.y, 1);
                Rigidbody2D trigid2d = hit.collider.GetComponent<Rigidbody2D>();
                if (trigid2d != null)
                {
                    trigid2d.gameObject.SendMessage("explode", SendMessageOptions.DontRequireReceiver);
                }
            }
            else
            {

                transform.localScale = new Vector3(startScale , transform.localScale.y, 1);
                
            }
                
          
        }
        private void OnDrawGizmos()
        {

            // Gizmos also draw in the editor before Start has run, so eye is looked up again here.
            eye = transform.Find("eye");
            Vector3 tdir = eye.transform.position - transform.position;
            Gizmos.DrawRay(transform.position, tdir);
        }

    }
}
