// Stand-in for the ad network's component (banner and interstitial ads). It shows no ads: it keeps,
// as the ad network does for the whole app and so across scenes, whether the banner is up and an
// interstitial is loaded, and logs what would be shown.

using UnityEngine;

[AddComponentMenu("Plugins/Ad Manager")]
public class AdManager : MonoBehaviour
{
    private static bool s_bannerVisible;
    private static bool s_interstitialLoaded;

    public static bool bannerVisible
    {
        get { return s_bannerVisible; }
    }

    public static bool interstitialLoaded
    {
        get { return s_interstitialLoaded; }
    }

    public void ShowBanner()
    {
        if (!s_bannerVisible)
        {
            s_bannerVisible = true;
            Debug.Log("AdManager: banner shown.");
        }
    }

    public void HideBanner()
    {
        if (s_bannerVisible)
        {
            s_bannerVisible = false;
            Debug.Log("AdManager: banner hidden.");
        }
    }

    /// <summary>
    /// A visible banner gets a new ad; a hidden one gets its new ad when it is shown again.
    /// </summary>
    public void RefreshBanner()
    {
        if (s_bannerVisible)
        {
            Debug.Log("AdManager: banner refreshed.");
        }
    }

    public void LoadInterstitial()
    {
        if (!s_interstitialLoaded)
        {
            s_interstitialLoaded = true;
            Debug.Log("AdManager: interstitial loaded.");
        }
    }

    /// <summary>
    /// Shows the loaded interstitial, then loads the next; without one, nothing is shown.
    /// </summary>
    public void ShowInterstitial()
    {
        if (!s_interstitialLoaded)
        {
            Debug.Log("AdManager: no interstitial loaded.");
            return;
        }

        Debug.Log("AdManager: interstitial shown.");
        s_interstitialLoaded = false;
        LoadInterstitial();
    }

    /// <summary>
    /// Test hook: no banner, no interstitial, as at the start of the app.
    /// </summary>
    public static void Reset()
    {
        s_bannerVisible = false;
        s_interstitialLoaded = false;
    }
}
