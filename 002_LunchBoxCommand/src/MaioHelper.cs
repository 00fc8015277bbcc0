/*
 * Wraps the maio video SDK on Android through static calls on a Java bridge class. Init runs once:
 * it calls setAdTestMode with false and creates a persistent GameObject carrying
 * MaioHelperComponent. It then passes that object's name to the bridge's init so the bridge can
 * address it. Play stores the caller's finish and pause callbacks in shared static fields, resets
 * the component's finished flag and asks the bridge to show the zone. The finish callback fires
 * once, and the pause callback is dropped on resume.
 */
using UnityEngine;
using System.Collections.Generic;

public class MaioHelper {
	public delegate void OnAdFinishDelegate( string zoneId, int playtime, bool skipped, string rewardParam );
	public delegate void OnAdPauseDelegate( bool isPaused );

	protected MaioHelper() {}

	private const string MEDIA_ID = "YOUR_MAIO_MEDIA_ID";

	private static string[] zones = new string[] {
		"YOUR_MAIO_ZONE_ID_0",
		"YOUR_MAIO_ZONE_ID_1",
		"YOUR_MAIO_ZONE_ID_2"
	};

	private static string MAIO_COMPONENT_NAME = "MaioComponent";

	private static bool initialized = false;
	private static List<string> playableZoneList = new List<string>();

	public static OnAdFinishDelegate adFinishCallback = null;

	//広告を見ている間のPause検知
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

		AndroidJavaClass cl = new AndroidJavaClass( "maiounitysample.maiounitylibrary.MaioBridge" );
		// Asks the bridge's canShow for the zone's ID and also checks the cached list.
		return ( cl.CallStatic<bool>( "canShow", GetZoneID( zoneNo ) ) || playableZoneList.Contains( GetZoneID( zoneNo ) ) );
	}


	public static void Init() {
		Init( MEDIA_ID );
	}
	private static void Init( string mediaId ) {
		if ( initialized ) {
			return;
		}

		//テストモード
		AndroidJavaClass cl = new AndroidJavaClass( "maiounitysample.maiounitylibrary.MaioBridge" );
		cl.CallStatic( "setAdTestMode", false );

		//Javaとやりとりするゲームオブジェクトを生成
		var go = new UnityEngine.GameObject( MAIO_COMPONENT_NAME );
		// Kept across scene loads so the object the bridge targets stays findable by name.
		UnityEngine.Object.DontDestroyOnLoad( go );
		go.AddComponent< MaioHelperComponent >();

		//MAIOのInitを呼び出す
		cl.CallStatic( "init", mediaId, go.name );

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

		// Any exception here, including a null result from GameObject.Find, makes Play return
		// false; the callbacks set above stay stored.
		try {
			//Comで再生開始フラグを立てておく
			MaioHelperComponent comp = GameObject.Find( MAIO_COMPONENT_NAME ).GetComponent< MaioHelperComponent >();
			// Resets the flag the component uses to decide whether the closed ad counts as
			// skipped.
			comp.SetStart();

			AndroidJavaClass cl = new AndroidJavaClass( "maiounitysample.maiounitylibrary.MaioBridge" );
			cl.CallStatic( "show", GetZoneID( zoneNo ) );

		} catch( System.Exception ) {
			return false;
		}

		return true;
	}

	//終了時or再開時に呼び出す必要がある
	public static void OnApplicationPause ( bool pauseStatus ) {
		if ( !initialized ) {
			return;
		}

		if ( adPauseCallback != null ) {
			adPauseCallback( pauseStatus );
			if ( !pauseStatus ) {
				adPauseCallback = null;
			}
		}
	}

	public static void OnAdFinished( string zoneId, int playtime, bool skipped, string rewardParam ) {
		if ( adFinishCallback != null ) {
			adFinishCallback( zoneId, playtime, skipped, rewardParam );
			// One-shot: the callback is cleared after firing.
			adFinishCallback = null;
		}
	}
}
