/*
 * Makes an object pop when pressed. The press plays its explode animation and turns off its 2D
 * collider so it can't be pressed again. The object is removed 0.3 seconds later, leaving time for
 * the animation.
 */
using UnityEngine;
using uTools;
using UnityEngine.EventSystems;
using DG.Tweening;

namespace BalloonUp
{
    public class TouchableItem : MonoBehaviour, IPointerDownHandler
    {

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }
        public void OnPointerDown(PointerEventData eventData)
        {
            GetComponent<Animator>().SetTrigger("explode");
            GetComponent<Collider2D>().enabled = false;
            Destroy(this.gameObject, 0.3f);
        }
    }
}
