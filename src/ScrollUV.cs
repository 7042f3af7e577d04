/*
 * Scrolls the renderer's main texture offset over time at separate X and Y speeds.
 */
using UnityEngine;


public class ScrollUV : MonoBehaviour {

	public float scrollSpeed_X = 0.5f;
    public float scrollSpeed_Y = 0.5f;

    public void Main () {

	}

    public void Update()
    {
        // The offset is proportional to elapsed time, e.g. a speed of 0.5 at 4 seconds gives 2.
        float offset_x = Time.time * scrollSpeed_X;
        float offset_y = Time.time * scrollSpeed_Y;

        GetComponent<Renderer>().material.mainTextureOffset = new Vector2(offset_x, offset_y);
    }
}
