/*
 * Chooses among the Vungle, Maio, AdColony and Tapjoy video ad helpers using per-network values
 * from GameCtrl data. A nonzero value means the network is enabled, and in Play the value is also
 * that network's weight. InitAll initialises Vungle, Maio and AdColony by flag, and
 * OnApplicationPause forwards the pause state to all four helpers. Play picks a first network at
 * random by weight, then tries the rest from heaviest to lightest until one helper accepts. A
 * private callbacks object turns each SDK's own finish signature into one bool for the caller.
 */
using UnityEngine;
using System.Collections.Generic;

//動画広告を選択して再生する
public class AdMovieSelector {
	private const string AD_NAME_MAIO = "Maio";
	private const string AD_NAME_VUNGLE = "Vungle";
	private const string AD_NAME_ADCOLONY = "AdColony";
	private const string AD_NAME_TAPJOY = "Tapjoy";

	/// <summary>
	/// Each value is cast to int and used as the zone number for every helper: GACHA 0, ROULETTE 1,
	/// TV 2.
	/// </summary>
	public enum eZone {
		GACHA,
		ROULETTE,
		TV,
	}
	public delegate void OnAdFinishDelegate( bool isFinish );
	public delegate void OnAdPauseDelegate( bool isPaused );


	//全ての動画SDKのInitを行う
	public static void InitAll() {
		GameCtrl.Data gameCtrlData = GameCtrl.GetData();

		//Vungle
		if( gameCtrlData.mEnableVungle != 0 ) {
			VungleHelper.Init();
		}

		//Maio
		if( gameCtrlData.mEnableMaio != 0 ) {
			MaioHelper.Init();
		}

		//AdColony
		if( gameCtrlData.mEnableAdColony != 0 ) {
			AdColonyHelper.Init();
		}
	}

	//ApplicationPause状態の通知
	public static void OnApplicationPause( bool pauseStatus ) {
		VungleHelper.OnApplicationPause( pauseStatus );
		MaioHelper.OnApplicationPause( pauseStatus );
		AdColonyHelper.OnApplicationPause( pauseStatus );
		TapJoyHelper.OnApplicationPause( pauseStatus );
	}

	//動画広告が有効かどうかの判定
	public static bool IsAdEnable() {
		// Checks the configuration flags only, not whether any ad is loaded.
		GameCtrl.Data gameCtrlData = GameCtrl.GetData();

		//Vungle
		if( gameCtrlData.mEnableVungle != 0 ) {
			return true;
		}

		//Maio
		if( gameCtrlData.mEnableMaio != 0 ) {
			return true;
		}

		//AdColony
		if( gameCtrlData.mEnableAdColony != 0 ) {
			return true;
		}


		//Tapjoy
		if( gameCtrlData.mEnableTapjoy != 0 ) {
			return true;
		}


		return false;
	}

	//動画広告が再生可能かどうかの判定
	public static bool IsAdPlayable( eZone zone ) {
		// Returns true on the first enabled network whose helper reports an ad ready, checking in
		// the order Vungle, Maio, AdColony, Tapjoy.
		GameCtrl.Data gameCtrlData = GameCtrl.GetData();

		//Vungle
		if( gameCtrlData.mEnableVungle != 0  &&  VungleHelper.IsAdPlayable( (int)zone ) ) {
			return true;
		}

		//Maio
		if( gameCtrlData.mEnableMaio != 0  &&  MaioHelper.IsAdPlayable( (int)zone ) ) {
			return true;
		}

		//AdColony
		if( gameCtrlData.mEnableAdColony != 0  &&  AdColonyHelper.IsAdPlayable( (int)zone ) ) {
			return true;
		}

		//Tapjoy
		if( gameCtrlData.mEnableTapjoy != 0  &&  TapJoyHelper.IsAdPlayable( (int)zone ) ) {
			return true;
		}

		return false;
	}



	public static bool Play( eZone zone, OnAdFinishDelegate finishFunc = null, OnAdPauseDelegate pauseFunc = null ) {

		//コールバックの作成
		AdMovieSelector_Callbacks callbacks = new AdMovieSelector_Callbacks( finishFunc, pauseFunc );

		//重みを持ったリストを作成する
		GameCtrl.Data gameCtrlData = GameCtrl.GetData();
		// Pairs of network name and weight; the sort below puts the heaviest first, since the
		// comparer returns b minus a.
		List< KeyValuePair<string, int> > weight = new List< KeyValuePair<string, int> >();

		//Vungle
		if( gameCtrlData.mEnableVungle != 0 ) {
			weight.Add( new KeyValuePair<string, int>( AD_NAME_VUNGLE, gameCtrlData.mEnableVungle ) );
		}

		//Maio
		if( gameCtrlData.mEnableMaio != 0 ) {
			weight.Add( new KeyValuePair<string, int>( AD_NAME_MAIO, gameCtrlData.mEnableMaio ) );
		}

		//AdColony
		if( gameCtrlData.mEnableAdColony != 0 ) {
			weight.Add( new KeyValuePair<string, int>( AD_NAME_ADCOLONY, gameCtrlData.mEnableAdColony ) );
		}

		if( gameCtrlData.mEnableTapjoy != 0 ) {
			weight.Add( new KeyValuePair<string, int>( AD_NAME_TAPJOY, gameCtrlData.mEnableTapjoy ) );
		}


		//優秀な順にソート
		weight.Sort( ( a, b ) => { return b.Value - a.Value; } );

		//重みの合計を取る
		int sum = 0;
		weight.ForEach( obj => sum += obj.Value );

		//最初に使う動画を選択してリストから削除
		string selectingFirst = null;
		// Random.Range with ints excludes the upper bound, so selector runs from 0 to sum minus 1.
		// With sorted weights 3, 2, 1 (sum 6), selector 4 passes the first entry (4 minus 3 leaves
		// 1) and picks the second, since 1 is less than 2. Each network wins with chance weight
		// divided by sum. With no enabled network the loop has nothing to visit, and
		// selectingFirst stays null.
		int selector = UnityEngine.Random.Range( 0, sum );
		foreach( KeyValuePair<string, int> obj in weight ) {
			if( selector < obj.Value ) {
				selectingFirst = obj.Key;
				break;
			}
			selector -= obj.Value;
		}

		//再生順リストの作成
		List<string> selectList = new List<string>();
		// The randomly chosen network goes first, and the others follow as fallbacks in descending
		// weight.
		if( selectingFirst != null ) {
			selectList.Add( selectingFirst );

			//listから削除
			weight.RemoveAll( obj => obj.Key == selectingFirst );
		}
		//残りの分を配列に格納
		weight.ForEach( obj => selectList.Add( obj.Key ) );

		//動画再生前にバナーを遠くへ
		BannerManager.Instance.OnMoviePlay( true );

		//リストの順番に再生
		bool playResult = false;
		// Each helper returns false when it is not initialised or has no ad ready, which lets the
		// next network be tried; the loop stops at the first success.
		foreach( string name in selectList ) {
			switch( name ) {
			case AD_NAME_VUNGLE:
				if( VungleHelper.Play( (int)zone, callbacks.OnVungleAdFinished, callbacks.OnAdPause ) ) {
					playResult = true;
				}
				break;


			case AD_NAME_MAIO:
				if( MaioHelper.Play( (int)zone, callbacks.OnMaioAdFinished, callbacks.OnAdPause ) ) {
					playResult = true;
				}
				break;


			case AD_NAME_ADCOLONY:
				if( AdColonyHelper.Play( (int)zone, callbacks.OnAdColonyAdFinished, callbacks.OnAdPause ) ) {
					playResult = true;
				}
				break;


			case AD_NAME_TAPJOY:
				if( TapJoyHelper.Play( (int)zone, callbacks.OnTapjoyAdFinished, callbacks.OnAdPause ) ) {
					playResult = true;
				}
				break;
			}

			if( playResult ) {
				break;
			}
		}

		//再生に失敗した場合はバナーを元に戻す処理を
		if( !playResult ) {
			// The banner is moved away before any attempt and restored here only when every
			// attempt failed. With an empty list it is still moved away and then restored.
			BannerManager.Instance.OnMoviePlay( false );
		}

		return playResult;
	}



	//動画のコールバック用クラス
	private class AdMovieSelector_Callbacks {
		/// <summary>
		/// Captured per Play call; the adapters below forward to these only when they are non-null.
		/// </summary>
		public OnAdFinishDelegate adFinishCallback;
		public OnAdPauseDelegate adPauseCallback;

		public AdMovieSelector_Callbacks( OnAdFinishDelegate finishFunc, OnAdPauseDelegate pauseFunc ) {
			adFinishCallback = finishFunc;
			adPauseCallback = pauseFunc;
		}

		public void OnVungleAdFinished( AdFinishedEventArgs args ) {
			if( adFinishCallback != null ) {
				adFinishCallback( args.IsCompletedView );
			}
		}

		public void OnMaioAdFinished( string zoneId, int playtime, bool skipped, string rewardParam ) {
			if( adFinishCallback != null ) {
				// Maio reports completion as the inverse of its skipped flag.
				adFinishCallback( !skipped );
			}
		}

		public void OnAdColonyAdFinished( bool adWasShown ) {
			if( adFinishCallback != null ) {
				adFinishCallback( adWasShown );
			}
		}

		public void OnTapjoyAdFinished( TapjoyUnity.TJPlacement placement ) {
			if( adFinishCallback != null ) {
				// Tapjoy's callback gives no completion flag here, so it always reports true.
				adFinishCallback( true );
			}
		}

		public void OnAdPause( bool isPaused ) {
			if( adPauseCallback != null ) {
				adPauseCallback( isPaused );
			}
		}
	}
}
