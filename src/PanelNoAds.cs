/*
 * Shows a localized "ads not ready" notice that locks the game while it is visible and unlocks it
 * when dismissed.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelNoAds : MonoBehaviour {

    // Use this for initialization
    void Start () {
		
	}

    void OnEnable()
    {
        // Find returns null for a missing child, so panel/txtNoAds and panel/btnOK must exist
        // under this object.
        transform.Find("panel").Find("txtNoAds").GetComponent<Text>().text = SingletonBH<LocalizationBH>.Instance.GetString("adsNotReady");
        transform.Find("panel").Find("btnOK").GetComponentInChildren<Text>().text =  SingletonBH<LocalizationBH>.Instance.GetString("btnOK");

        GameData.getInstance().lockGame(true, true);


    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void OnClick() {
        this.gameObject.SetActive(false);
        // Releases the lock with the same second argument OnEnable used.
        GameData.getInstance().lockGame(false, true);
    }
}
