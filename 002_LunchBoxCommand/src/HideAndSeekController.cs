/*
 * Singleton component that places at most one hidden character carrying an egg in the home scene.
 * SetUp adds or reuses the component on a parent and loads the hide-and-seek prefab set under it.
 * Placement decides, from timers and an appear rate kept in the cache save, whether this call may
 * spawn, then draws an egg per place ID and attaches the character prefab for the first place that
 * succeeds. IsAppearance reports whether any tap receiver under the set is in the APPEAR state.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class HideAndSeekController : GMonoBehaviour {
	private const string AB_NAME = "Prefabs/Home/HideAndSeek";
	private const string OBJ_NAME_MAIN_ATTACH= "HideAndSeekSet";
	private const string GO_SUB_ATTACH_FMT = "HideAttach{0:D2}";
	private const string OBJ_NAME_SUB_ATTACH_FMT = "HideChara{0:D2}";

	private static HideAndSeekController mInstance = null;
	public static HideAndSeekController Instance
	{
		get{
			return mInstance;
		}
	}
	
	
	private GameObject mMainAttach;
	
	
	private void init()
	{
		// The loaded set is parented under this object; Placement looks up its attach points by
		// name inside it.
		mMainAttach = ABLoader.Load<GameObject>( AB_NAME, OBJ_NAME_MAIN_ATTACH );
		Common.GoSetParent( mMainAttach, gameObject );
	}
	
	private bool isAppearance()
	{
		if( ! mMainAttach ) return false;
		HideAndSeekTapReciever[] trs = mMainAttach.GetComponentsInChildren<HideAndSeekTapReciever>( true );
		if( trs == null ) return false;
		
		List<HideAndSeekTapReciever> vTrs = new List<HideAndSeekTapReciever>( trs );
		HideAndSeekTapReciever found = vTrs.Find( (HideAndSeekTapReciever tr)=>{
			return (tr.State == HideAndSeekTapReciever.eState.APPEAR);
		});
		return (found != null);
	}

	private void dispose()
	{
		// Clearing the static lets the next SetUp create a fresh instance.
		Common.GoKillChild( gameObject );
		mInstance = null;
		Destroy( this );
	}
	
	public List<int> Placement()
	{
		List<int> spawn_egg_ids = new List<int>();

		// チュートリアルの時は出さない
		SceneManager sceneManager = SceneManager.Search();
		// In tutorial mode nothing ever spawns.
		if (sceneManager.IsTutorialMode()) {
			return spawn_egg_ids;
		}
		DateTime nowDt = GameCtrl.GetNowDateTime ();
		DataHideSeek.DataTime dataTime = DataHideSeek.GetEnableTimeData();
		// With no enabled time data, every timing and rate check is skipped and placement goes
		// straight to the places.
		if( dataTime != null ) {
			// 出現特効ブーストが有効か
			bool bAppearanceBoost = false;
			// While the rate-up item is active and its item data exists, only the boost interval
			// (in seconds since the last appearance) gates spawning; the base interval, lottery
			// interval and random roll are all skipped.
			if (g2User.GetUserData ().mGetHideSeekRateItemTime > nowDt) {
				DataItem.Data dataItem = DataItem.GetItemDataByEffType ((int)DataItem.eEFF_TYPE.HIDE_SEEK_RATE_UP);
				if (dataItem != null) {
					// 前回の出現時間＋アイテムブースト間隔
					DateTime plusBoostTime = globalObject.cacheSave.GetHideSeekLastAppearTime ().AddSeconds (dataItem.mEffect.mEffParam2);
					if (nowDt < plusBoostTime) {
						// 次の出現時間ではない場合は出さない
						return spawn_egg_ids;
					}
					bAppearanceBoost = true;
				}
			}
			if (!bAppearanceBoost) {
				// 前回の出現時間＋基礎インターバル
				DateTime nextDt = globalObject.cacheSave.GetHideSeekLastAppearTime().AddMinutes( dataTime.mAppearInterval );
				if( nowDt < nextDt ) {
					// 次の出現時間ではない場合は出さない
					return spawn_egg_ids;
				}
				// 前回の抽選時間＋抽選インターバル
				DateTime nextLottDt = globalObject.cacheSave.GetHideSeekLastLotteryTime().AddMinutes(dataTime.mLotInterval);
				if( nowDt < nextLottDt ) {
					// 次の抽選時間ではない場合は出さない
					return spawn_egg_ids;
				}

				// 保存された出現率を取得
				int appearPercent = globalObject.cacheSave.GetHideSeekAppearRate();
				// 出現率が 0 ならば基礎出現率を設定、それ以外ならば増加時間と現在時間をチェック
				if( appearPercent == 0 ) {
					appearPercent = dataTime.mDefaultPercent;
					globalObject.cacheSave.SetHideSeekAppearRate( appearPercent );
					globalObject.cacheSave.SetHideSeekLastChangeTime( nowDt );
				} else if( appearPercent < dataTime.mMaxPercent ) {
					// 上限に達していない時の処理
					DateTime lastChangeDt = globalObject.cacheSave.GetHideSeekLastChangeTime();
					// 前回増加時間＋増加インターバル
					if( nowDt >= lastChangeDt.AddMinutes( dataTime.mIncreaceTime ) ) {
						appearPercent += dataTime.mIncreacePercent;
						// 上限チェック
						if( appearPercent > dataTime.mMaxPercent ){
							appearPercent = dataTime.mMaxPercent;
						}
						globalObject.cacheSave.SetHideSeekAppearRate( appearPercent );
						globalObject.cacheSave.SetHideSeekLastChangeTime( nowDt );
					}
				}
				// Stamped whether or not the roll succeeds, so a failed roll waits a full lottery
				// interval before the next try.
				globalObject.cacheSave.SetHideSeekLastLotteryTime( nowDt );
				// 抽選インターバルと増加時間を変えているので保存
				globalObject.cacheSave.ReqSaveLocal();
				// 確率判定
				if( ! Common.RandPer( appearPercent ) ) 	return spawn_egg_ids;
			}
		}
		
		List<int> indexList = DataHideSeek.GetPlaceIds();
		
		for(int i=0; i<indexList.Count; i++){
			
			int attachIdx = indexList[i];
			GameObject goAttach = Common.GoFindChild( mMainAttach, string.Format( GO_SUB_ATTACH_FMT, attachIdx ) );
			if( ! goAttach )	continue;
			
			// The old character at this place is removed before the draw, so every place tried is
			// cleared even if nothing spawns there.
			Common.GoKillChild( goAttach );

			DataHideSeek.DataEgg eggData = DataHideSeek.LotteryEgg( attachIdx );
			if( eggData == null ) continue;
			
			GameObject goMain = ABLoader.Load<GameObject>( AB_NAME, string.Format( OBJ_NAME_SUB_ATTACH_FMT, attachIdx ) );
			if( ! goMain )		continue;

			PlaySEinAB.SetAbName(goMain, AB_NAME);
			
			Common.GoSetParent( goMain, goAttach );
			
			HideAndSeekTapReciever reciever = goMain.GetComponent<HideAndSeekTapReciever>();
			if( ! reciever )	reciever = goMain.AddComponent<HideAndSeekTapReciever>();
			if( reciever ) {
				reciever.Init( attachIdx, eggData );
				spawn_egg_ids.Add( eggData.mEggId );
				// Stops after the first success, so the returned list holds at most one egg ID.
				break; // 出現上限は1なので1つ出していたらbreak
			}
		}

		return spawn_egg_ids;
	}

	void OnDestroy()
	{
		dispose();
	}
	
	//============================================================================
	public static HideAndSeekController SetUp(GameObject go_parent)
	{
		if( ! go_parent )	return null;
		
		// An existing instance is returned unchanged, even for a different parent.
		if( mInstance )	return mInstance;
		
		mInstance = go_parent.GetComponent<HideAndSeekController>();
		if( ! mInstance )	mInstance = go_parent.AddComponent<HideAndSeekController>();
		
		if( mInstance ) mInstance.init();
		
		return mInstance;
	}
	
	public static bool IsAppearance()
	{
		if( ! mInstance )	return false;
		return mInstance.isAppearance();
	}
}
