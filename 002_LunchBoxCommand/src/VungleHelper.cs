/*
 * Wraps the Vungle SDK in static state for playing video ads. Init hands the SDK its app IDs once.
 * Only if that does not throw an AndroidJavaException does it subscribe to the finish and
 * playability events and mark itself initialized. Play stores one finish callback and one pause
 * callback, then asks the SDK to play the zone named by zoneNo. The finish event fires the
 * callback once, and OnApplicationPause forwards pause state to both the SDK and the pause
 * callback.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class VungleHelper
{
    public delegate void OnAdFinishDelegate(AdFinishedEventArgs args);
    public delegate void OnAdPauseDelegate(bool isPaused);

    private static string[] zones = new string[]
    {
        "Gacha",
        "Roulette",
        "TV"
    };

    private const string VUNGLE_ANDROID_ID = "YOUR_VUNGLE_ANDROID_APP_ID";
    private const string VUNGLE_IOS_ID = "YOUR_VUNGLE_IOS_APP_ID";

    private static bool initialized = false;
    private static bool adAvailable = false;
    public static OnAdFinishDelegate adFinishCallback = null;
    public static OnAdPauseDelegate adPauseCallback = null;

    protected VungleHelper()
    {
    }

    private static String GetZoneID(int zoneNo)
    {
        // The modulo wraps any non-negative zoneNo; for example, 4 % 3 = 1 selects Roulette.
        // Negative values still throw.
        return zones[zoneNo % zones.Length];
    }

    public static bool IsInitialized()
    {
        return initialized;
    }

    public static bool IsAdPlayable(int zoneNo)
    {
        if (!initialized) { return false; }

        // zoneNo is not consulted here. The result is true when the SDK reports an advert or the
        // last adPlayableEvent said one was available.
        return Vungle.isAdvertAvailable() || adAvailable;
    }

    public static void Init()
    {
        Init(VUNGLE_ANDROID_ID, VUNGLE_IOS_ID);
    }

    private static void Init(string android_id, string ios_id)
    {
        if (initialized)
        {
            return;
        }

        try
        {
            Vungle.init(android_id, ios_id, string.Empty);
        }
        catch (AndroidJavaException ex)
        {
            Debug.LogError("Vungle: Initでエラーがでたよ");
            Debug.LogError(ex);

            // Returning here leaves initialized false, so a later Init call retries.
            return;
        }

        Vungle.onAdFinishedEvent += OnAdFinished;

        Vungle.adPlayableEvent += isAdAvailable =>
        {
            adAvailable = isAdAvailable;
        };

        initialized = true;
    }

    public static bool Play(int zoneNo, OnAdFinishDelegate finishFunc = null,
                            OnAdPauseDelegate pauseFunc = null)
    {
        if (!initialized) { return false; }
        if (!IsAdPlayable(zoneNo)) { return false; }

        adFinishCallback = finishFunc;
        adPauseCallback = pauseFunc;

        // 広告の再生
        try
        {
            var options = new Dictionary<string, object>();
            // orientation is passed as false, and placement carries the wrapped zone string.
            options.Add("orientation", false);
            options.Add("placement", GetZoneID(zoneNo));
            Vungle.playAdWithOptions(options);
        }
        catch (Exception)
        {
            return false;
        }
        return true;
    }

    public static void OnApplicationPause(bool pauseStatus)
    {
        if (!initialized) { return; }

        if (pauseStatus)
        {
            Vungle.onPause();
        }
        else
        {
            Vungle.onResume();
        }

        if (adPauseCallback != null)
        {
            adPauseCallback(pauseStatus);
            if (!pauseStatus)
            {
                adPauseCallback = null;
            }
        }
    }

    private static void OnAdFinished(AdFinishedEventArgs args)
    {
        if (adFinishCallback != null)
        {
            adFinishCallback(args);
            adFinishCallback = null;
        }
    }
}
