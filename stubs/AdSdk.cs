// Stand-in for the ad SDK wrappers (not the real thing): the ad services are not rebuilt, so no ad
// is ever loaded or shown; each call says so in the log.
using UnityEngine;

/// <summary>The AdMob wrapper: interstitials only, and there never is one.</summary>
public class AdmobSDK : MonoBehaviour
{
    /// <summary>How many times an interstitial was asked for.</summary>
    public int interstitialRequests;

    /// <summary>Answers false: there is no ad to show.</summary>
    public bool ShowInterstitial()
    {
        interstitialRequests++;
        Debug.Log("AdmobSDK.ShowInterstitial: no ad service here, nothing shown");
        return false;
    }

    public void LoadInterstitial()
    {
        Debug.Log("AdmobSDK.LoadInterstitial: no ad service here, nothing loaded");
    }
}

/// <summary>The second ad network's wrapper: interstitials only, and there never is one.</summary>
public class GadSDK : MonoBehaviour
{
    public void ShowInterstitialADV2()
    {
        Debug.Log("GadSDK.ShowInterstitialADV2: no ad service here, nothing shown");
    }

    public void LoadInterstitialADV2()
    {
        Debug.Log("GadSDK.LoadInterstitialADV2: no ad service here, nothing loaded");
    }
}
