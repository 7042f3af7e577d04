/*
 * Fills the panel's instruction text and OK label from LocalizationBH whenever it is enabled,
 * locks the game via GameData at the end of that frame, and on OK hides the panel and unlocks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelInstruction : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnEnable()
    {
        this.transform.Find("panel").Find("txtInstruction").GetComponent<Text>().text = LocalizationBH.Instance.GetString("instruction");
        this.transform.Find("panel").Find("btnOK").GetComponentInChildren<Text>().text = LocalizationBH.Instance.GetString("btnOK");
        // Started by name, so the string must stay equal to the waitframe method name.
        StartCoroutine("waitframe");
    }

    IEnumerator waitframe()
    {
        yield return new WaitForEndOfFrame();
        GameData.getInstance().lockGame(true, true);
    }

    public void OnClick()
    {
    	this.gameObject.SetActive(false);
    	GameData.getInstance().lockGame(false, true);
    }
}
