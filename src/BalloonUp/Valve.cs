/*
 * Turns a drag on this handle into movement of a separate bar. Start takes the first child as the
 * bar, sets its travel limits from its starting y, x or z angle plus the offsets, and detaches it.
 * Pointer down records the grab angle and starts a looping rudder sound. Each drag rotates the
 * handle to follow the pointer and nudges the bar one way or the other by turn direction, then
 * clamps it. Pointer up stops the sound.
 */
using UnityEngine;
using uTools;
using UnityEngine.EventSystems;

namespace BalloonUp
{
    public class Valve : MonoBehaviour,IPointerDownHandler, IDragHandler, IPointerUpHandler
    {
        GameObject bar;
        public float offsetMin;
        public float offsetMax;
        public bool horizon;
        public bool isRotate;
        AudioSource rudderAS;

        // Use this for initialization
        void Start()
        {
            // Needs at least one child. The bar's start value is read before it is detached.
            bar = transform.GetChild(0).gameObject;


            if (!isRotate)
            {
                if (!horizon)
                {
                    min = bar.transform.position.y + offsetMin;
                    max = bar.transform.position.y + offsetMax;
                }
                else
                {
                    min = bar.transform.position.x + offsetMin;
                    max = bar.transform.position.x + offsetMax;
                }
            }
            else
            {
                min = bar.transform.rotation.eulerAngles.z + offsetMin;
                max = bar.transform.rotation.eulerAngles.z + offsetMax;
            }
            Debug.Log(string.Format("min:{0} max:{1}", min, max));

            // Moves the bar under this object's parent, so rotating the handle in OnDrag no longer
            // carries the bar with it. Its world position is kept.
            bar.transform.parent = transform.parent;
        }

        // Update is called once per frame
        void Update()
        {

        }

        /// <summary>
        /// Travel limits in world units or degrees. Start overwrites any inspector values.
        /// </summary>
        public float min;
        public float max;

        /// <summary>
        /// Degrees between the pointer at press time and the handle's facing. Subtracting it keeps
        /// the grab offset, so the handle doesn't snap to the pointer.
        /// </summary>
        float baseAngle = 0;
        public void OnDrag(PointerEventData eventData)
        {

            Vector3 dir = Camera.main.WorldToScreenPoint(transform.position);
            dir = eventData.position - (Vector2)dir;
            float ang = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg - baseAngle;
            // Atan2 angles grow counterclockwise, so an unchanged or falling angle counts as
            // clockwise.
            isClockWise = ang - lastAng <= 0;
            float subAng = Mathf.Abs(ang - lastAng);
            lastAng = ang;

            this.transform.rotation = Quaternion.AngleAxis(ang, Vector3.forward);

            if (subAng != 0)
            {
                // reverse swaps which turn direction moves the bar forward.
                int reverseMul = reverse ? -1 : 1;
                if (isClockWise)
                {
                    // Step is 1 unit per second of frame time along the bar's own axes, e.g. about
                    // 0.017 units per drag event at 60 fps.
                    if (!isRotate)
                    {
                        if (!horizon)
                            bar.transform.Translate(new Vector3(0, 1 * reverseMul * Time.deltaTime, 0));
                        else
                            bar.transform.Translate(new Vector3(1 * reverseMul * Time.deltaTime, 0, 0));
                    }
                    else
                    {
                        // Rotate takes degrees, so this is about 17.45 degrees per second, roughly
                        // 0.29 per event at 60 fps.
                        bar.transform.Rotate(new Vector3(0, 0, 1000 * reverseMul * Mathf.Deg2Rad * Time.deltaTime));

                    }
                }
                else
                {
                    if (!isRotate)
                    {
                        if (!horizon)
                            bar.transform.Translate(new Vector3(0, -1 * reverseMul * Time.deltaTime, 0));
                        else
                            bar.transform.Translate(new Vector3(-1 * reverseMul * Time.deltaTime, 0, 0));
                    }
                    else
                        bar.transform.Rotate(new Vector3(0, 0, -1000 * reverseMul * Mathf.Deg2Rad * Time.deltaTime));

                }
                // Clamps in world space after the step, and z is forced to 0.
                if (!isRotate)
                {
                    if (!horizon)
                    {
                        bar.transform.position = new Vector3(bar.transform.position.x, Mathf.Clamp(bar.transform.position.y, min, max), 0);
                    }
                    else
                    {
                        bar.transform.position = new Vector3(Mathf.Clamp(bar.transform.position.x, min, max), bar.transform.position.y, 0);
                    }
                }
                else
                {
                    float angZ = bar.transform.localEulerAngles.z;
                    // A reading more than half a turn above the limits' middle is the same angle
                    // below zero, e.g. 359 is -1 for limits -30..30.
                    if (angZ > (min + max) / 2 + 180)
                        angZ -= 360;
                    angZ = Mathf.Clamp(angZ, min, max);
                    // Converts back to the 0..360 form. For example, with limits -30..30, 300
                    // becomes -60, clamps to -30 and is stored as 330.
                    if (angZ < 0)
                        angZ = 360 + angZ;
                    bar.transform.localEulerAngles = new Vector3(0, 0, angZ);
                }
            }



        }

        public void OnPointerDown(PointerEventData eventData)
        {

            Vector3 dir = Camera.main.WorldToScreenPoint(transform.position);
            dir = eventData.position - (Vector2)dir;
            baseAngle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
            baseAngle -= Mathf.Atan2(transform.right.y, transform.right.x) * Mathf.Rad2Deg;

            rudderAS = SoundManager.Instance.PlayAudio("rudder",true);

        }

        public void OnPointerUp(PointerEventData eventData)
        {
            // Cleared after a release, so a second release does nothing.
            if(rudderAS!=null)
            {
                rudderAS.Stop();
                rudderAS = null;
            }
        }
        bool isClockWise;
        float lastAng = 0;
        public bool reverse;
    }
}
