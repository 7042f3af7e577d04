using UnityEngine;
public class cloud : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void FixedUpdate () {
        // Larger clouds move faster: scale 2 moves 0.05 per tick.
        transform.Translate(-1f * gameObject.transform.localScale.x / 40f, 0, 0);
        // Leaving past -16 wraps to 16, keeping height.
        if (transform.position.x < -16)
        {
            transform.position = new Vector3(16, transform.position.y, 0);
        }
	}
}
