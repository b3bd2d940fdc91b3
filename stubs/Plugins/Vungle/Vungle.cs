// Stand-in for the Vungle video ads plugin (an ad is always there and is watched to the end).
using System;
using UnityEngine;

public static class Vungle
{
    public const double VideoLength = 15.0;

    // How many ads were played.
    public static int AdsPlayed;

    // Test hook: how many seconds of the next ads are watched (the whole video unless a test cuts it short).
    public static double TestWatchTime = VideoLength;

    public static event Action onAdStartedEvent;
    public static event Action<double, double> onAdViewedEvent;

    public static bool isAdvertAvailable()
    {
        return true;
    }

    public static void playAd()
    {
        AdsPlayed++;
        Debug.Log("Vungle.playAd");
        if (onAdStartedEvent != null)
            onAdStartedEvent();
        if (onAdViewedEvent != null)
            onAdViewedEvent(TestWatchTime, VideoLength);
    }

    // Test hook: nothing recorded.
    public static void TestReset()
    {
        AdsPlayed = 0;
        TestWatchTime = VideoLength;
    }
}
