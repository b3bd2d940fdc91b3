/*
 * Scene singleton that plays Vungle video ads and interstitial ads, either at once or, for a
 * positive delay, later through Unity's Invoke on the private play methods.
 */
using UnityEngine;

/// <summary>
/// Video ads (Vungle) and interstitial ads for the screens.
/// </summary>
public class FrequencyManager : MonoBehaviour
{
    public static FrequencyManager instance;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// The answer comes from Vungle alone; isIncentivized is not read.
    /// </summary>
    public bool IsVideoAvailable(bool isIncentivized)
    {
        return Vungle.isAdvertAvailable();
    }

    public void ShowVideoAd(float delay = 0)
    {
        // Invoke looks PlayVideoAd up by name, so renaming it stops delayed videos; a delay of
        // zero or less plays at once.
        if (delay > 0)
            Invoke("PlayVideoAd", delay);
        else
            PlayVideoAd();
    }

    public void ShowInterstitial(float delay)
    {
        if (delay > 0)
            Invoke("PlayInterstitial", delay);
        else
            PlayInterstitial();
    }

    void PlayVideoAd()
    {
        Vungle.playAd();
    }

    void PlayInterstitial()
    {
        InterstitialAds.show();
    }
}
