// Stand-in for the interstitial ad network the game shows full-screen ads through (records and prints).
using UnityEngine;

public static class InterstitialAds
{
    // How many interstitials were shown.
    public static int Shown;

    public static void show()
    {
        Shown++;
        Debug.Log("InterstitialAds.show");
    }

    // Test hook: nothing recorded.
    public static void TestReset()
    {
        Shown = 0;
    }
}
