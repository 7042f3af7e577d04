/*
 * Fires a projectile that moves sideways at a fixed 10 units per second once attack() arms it. It
 * removes itself after three seconds, or almost at once when it touches anything that is neither a
 * balloon nor another bullet.
 */
using UnityEngine;

namespace BalloonUp
{
    public class Bullet : MonoBehaviour
    {
        
        Vector3 startPos;
        float dir;
        bool canAttack;
        // Start is called before the first frame update
        void Start()
        {

        }

        public void attack(Vector3 pos, float _dir)
        {
            Singleton<SoundManager>.Instance.PlayAudio("arrow",false);
            startPos = pos;
            dir = _dir;
            Destroy(gameObject, 3f);
            // The spawn point is shifted by dir itself, so the ±0.5 that enemy passes puts the
            // bullet half a unit in front of the shooter.
            transform.position = pos + new Vector3(dir,0,0);
            if (dir < 0)
            {
                transform.GetComponent<SpriteRenderer>().flipX = true;
            }
            canAttack = true;
        }
        // Update is called once per frame
        void Update()
        {
            // Before attack() runs, canAttack is false, so a copy that is only parked stays still
            // and never schedules its own destruction.
            if (canAttack)
            {
                // Only the sign of dir matters for motion: 0.5 and 5 both move at 10 units per
                // second to the right.
                if (dir > 0)
                {
                    transform.Translate(new Vector3(10f * Time.deltaTime, 0, 0));

                }
                else
                {
                    

                    transform.Translate(new Vector3( -10f * Time.deltaTime, 0, 0));

                }
            }
            
        }

        private void OnTriggerEnter2D(Collider2D collider)
        {
            // enemy names every bullet "bullet", so bullets pass through one another instead of
            // cancelling out.
            if (collider.name == "bullet")
            {
                return;
            }
            // Balloons do not stop the bullet; only this bullet is removed here, and any effect on
            // the balloon is left to the balloon's own code.
            if (collider.GetComponent<Balloon>() == null && collider.GetComponent<SimpleBalloon>() == null)
            {
                Destroy(gameObject, .01f);
            }
        }
    }
}
