/*
 * Lets a pointer drag the object along one axis within a range fixed at Start. lockY gives
 * horizontal movement and lockX gives vertical movement. OnPointerDown stores the offset between
 * object and pointer so the object does not jump to the cursor, and OnDrag reapplies that offset
 * and clamps the result.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace BalloonUp
{
    public class DragBar : MonoBehaviour, IPointerDownHandler, IDragHandler
    {
        private Vector3 mousepos;
        private Vector3 clickedPos;
        private Vector3 offSet;
        public float min;
        public float max;
        public float offSetMin = -2f;
        public float offsetMax = 2f;
        public bool lockX;
        public bool lockY;

        // Start is called before the first frame update
       
        
        void Start()
        {
            // The range is built around the starting position: at x=3 with the default offsets,
            // lockY gives min 1 and max 5. If neither flag is set, min and max keep their
            // inspector values and OnDrag moves nothing.
            if (lockY)
            {
                min = transform.position.x + offSetMin;
                max = transform.position.x + offsetMax;
            }
            else if (lockX)
            {
                min = transform.position.y + offSetMin;
                max = transform.position.y + offsetMax;
            }
            

        }
        private void OnMouseDrag()
        {
            

        }
        public void OnPointerDown(PointerEventData eventData)
        {
            clickedPos = Camera.main.ScreenToWorldPoint(eventData.position);
            offSet = transform.position - clickedPos;

            if (lockY)
            {
                // The offset is kept only on the free axis, so the locked axis always keeps its
                // current value during the drag.
                offSet = new Vector3(offSet.x, 0, 0);
            }
            else if (lockX)
            {
                offSet = new Vector3(0, offSet.y, 0);
            }
        }
        public void OnDrag(PointerEventData eventData)
        {

            mousepos = Camera.main.ScreenToWorldPoint(eventData.position);
            if (lockY)
            {
                // z is forced to 0 here, whatever z the object started with.
                transform.position = new Vector3(Mathf.Clamp(mousepos.x + offSet.x, min, max), transform.position.y, 0);
            }
            if (lockX)
            {
                transform.position = new Vector3(transform.position.x, Mathf.Clamp(mousepos.y + offSet.y, min, max), 0);
            }
        }
    }
}
