using UnityEngine;

public class WinTrigger : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        // Only a collider named torso counts; destroying afterwards stops later entries from
        // reporting again.
        if (collider.name == "torso")
        {
            Singleton<GameCtrl>.Instance.GameResult(true);
            Destroy(gameObject);
        }
    }
}
