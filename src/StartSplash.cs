using UnityEngine;
using UnityEngine.SceneManagement;

public class StartSplash : MonoBehaviour {

    // Use this for initialization
	void Start () {
        // Loads by name, so mainMenu must be in the build scene list.
        SceneManager.LoadScene("mainMenu");
	}
}
