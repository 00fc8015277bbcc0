/*
 * Wraps the AdColony SDK behind static methods keyed by a zone number. Init configures the SDK
 * once and subscribes to its video-finished and availability events. It also sets the initialized
 * flag, which every other public method checks first. Play stores one finish callback and one
 * pause callback in shared static fields, so a new Play replaces any pending ones. The host must
 * forward application pause and resume to OnApplicationPause.
 */
using UnityEngine;
using System.Collections.Generic;

public class AdColonyHelper {
	protected AdColonyHelper() {}

	private const string ADC_ANDROID_ID = "YOUR_ADCOLONY_ANDROID_APP_ID";
	private const string ADC_IOS_ID = "YOUR_ADCOLONY_IOS_APP_ID";
	/// <summary>
	/// Zone numbers index this array modulo its length, so zone 4 with three entries maps to index
	/// 1.
	/// </summary>
	private static string[] zones = new string[] {
		"YOUR_ADCOLONY_ZONE_ID_0",
		"YOUR_ADCOLONY_ZONE_ID_1",
		"YOUR_ADCOLONY_ZONE_ID_2",
	};

	private static bool initialized = false;
	/// <summary>
	/// Zone IDs that the SDK last reported as available, kept in step by the availability handler
	/// set up in Init.
	/// </summary>
	private static List<string> playableZoneList = new List<string>();

	public delegate void OnAdFinishDelegate( bool adWasShown );
	public static OnAdFinishDelegate adFinishCallback = null;

	//広告を見ている間のPause検知
	public delegate void OnAdPauseDelegate( bool isPaused );
	public static OnAdPauseDelegate	adPauseCallback = null;


	private static string GetZoneID( int zoneNo ) {
		return zones[ zoneNo % zones.Length ];
	}

	public static bool IsInitialized() {
		return initialized;
	}

	public static bool IsAdPlayable( int zoneNo ) {
		if ( !initialized ) {
			return false;
		}

		// A zone counts as playable if the SDK says so now or if the zone was last reported
		// available.
		return ( AdColony.IsVideoAvailable( GetZoneID( zoneNo ) ) || playableZoneList.Contains( GetZoneID( zoneNo ) ) );
	}


	public static void Init() {
		Init( ADC_ANDROID_ID, ADC_IOS_ID );
	}
	private static void Init(  string android_id, string ios_id ) {
		if ( initialized ) {
			return;
		}

		AdColony.Configure ( AdColony.version, android_id,  zones );

		AdColony.OnVideoFinished += OnAdFinished;

		//イベント設定
		AdColony.OnAdAvailabilityChange += delegate (bool avail, string zoneId) {
			// Membership is checked first so each zone ID appears at most once.
			if ( avail && !playableZoneList.Contains(zoneId) ) {
				playableZoneList.Add(zoneId);
			} else if ( !avail && playableZoneList.Contains(zoneId) ) {
				playableZoneList.Remove(zoneId);
			}
		};

		initialized = true;
	}


	public static bool Play( int zoneNo, OnAdFinishDelegate finishFunc = null, OnAdPauseDelegate pauseFunc = null ) {
		if ( !initialized ) {
			return false;
		}
		if ( !IsAdPlayable( zoneNo ) ) {
			return false;
		}

		adFinishCallback = finishFunc;
		adPauseCallback = pauseFunc;

		return AdColony.ShowVideoAd( GetZoneID( zoneNo ) );
	}

	//終了時or再開時に呼び出す必要がある
	public static void OnApplicationPause ( bool pauseStatus ) {
		if ( !initialized ) {
			return;
		}

		if ( adPauseCallback != null ) {
			adPauseCallback( pauseStatus );
			if ( !pauseStatus ) {
				// The callback is kept through a pause so the matching resume still reaches it,
				// and is dropped after the resume.
				adPauseCallback = null;
			}
		}
	}

	private static void OnAdFinished( bool adWasShown ) {
		if ( adFinishCallback != null ) {
			adFinishCallback( adWasShown );
			// One-shot: the callback is cleared after firing, so a later finish event does not
			// reach an earlier caller.
			adFinishCallback = null;
		}
	}
}
