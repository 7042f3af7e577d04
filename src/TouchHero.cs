/*
 * On a pointer press, unfreezes each object named balloon under the same parent, then hides the
 * hero's tap guide.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class TouchHero : MonoBehaviour, IPointerDownHandler
{
    public HeroShow heroShow;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnMouseDown()
    {
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        foreach(Transform tf in transform.parent)
        {
            if (tf.name == "balloon")
                tf.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
        }

        heroShow.HideTapGuide();
    }
}
