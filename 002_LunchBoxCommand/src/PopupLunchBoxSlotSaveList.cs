/*
 * Popup listing the lunch-box save slots. Init stores the manager and slot data, draws the list
 * and saves the manager's state, then blocks further saves through mIsCanSave until Close allows
 * them again. UpdateSlotData rebuilds one item per owned slot, plus one locked item while more
 * slots can be bought, and fills the items from the saved data. A preview loads a slot into the
 * manager after storing state in mTmpSlotData, and RecoverTmpData loads that state back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PopupLunchBoxSlotSaveList : PopupController {
	LunchBoxManager mManager;

	int mSlotCurrent;
	int mSlotMax;

	LunchBoxSaveData.SlotData mTmpSlotData 		= null;
	LunchBoxSaveData.SlotData mPreviewSlotData 	= null;

	List<LunchBoxSaveData.SlotData> mSlotDatas;

	//ランチボックスのセーブデータを渡す
	public void Init(LunchBoxManager manager, List<LunchBoxSaveData.SlotData> slot_datas) {
		mManager = manager;

		mSlotDatas = slot_datas;

		UpdateSlotData();

		// Saves first, because mIsCanSave is turned off right after this and stays off until
		// Close.
		mManager.Save();
		mManager.mIsCanSave = false;

		BackButtonDispatcher.Add(Close, false);
	}

	//ポップアップが破棄される時に呼ばれる
	public override void Close() {
		base.Close();
		mManager.mIsCanSave = true;
	}

	/* ----------------------------- */
	/* イベント */
	/* ----------------------------- */
	//閉じるボタンクリック
	public void OnClickClose() {
		if(popupState != PopupController.ePopupState.IDLE) { return; }
		BackButtonDispatcher.PopAndExecute();
	}

	//UIの描画
	public void UpdateSlotData() {
		//ここからランチボックスのスロットを生成する
		GameObject template_b = Resources.Load<GameObject>("Scenes/LunchBox/LunchBoxSlotSaveItem");

		GameObject grid = Common.GoFindChild(gameObject, "TransformObject/ScrollView/Grid");

		//	くっついてるPanelのdepthが0のため、0=>1に上げる
		Common.ComponentFindChild<UIPanel>(gameObject, "TransformObject/ScrollView").depth = GetComponent<UIPanel>().depth + 1;

		//	生成済みの要素を削除
		Transform grid_transform = grid.transform;
		int grid_child_count = grid_transform.childCount;
		// Destroy takes effect at the end of the frame, so the children stay in place and the
		// count read beforehand indexes them correctly.
		for(int i = 0; i < grid_child_count; ++i) {
			Object.Destroy(grid_transform.GetChild(i).gameObject);
		}

		//	あたらしく要素を設定
		int curr_save_slot = g2User.GetUserData().mLunchBoxSaveSlot;

		mSlotMax = GameCtrl.GetData().mLunchBoxSaveSlotMax;

		// Owned slots are capped at the game maximum; for example, 7 owned with a max of 5 shows
		// 5.
		if(curr_save_slot > mSlotMax) {
			curr_save_slot = mSlotMax;
		}

		mSlotCurrent = curr_save_slot;

		//残りの枠数
		int lunchbox_save_slot_rest = mSlotMax - mSlotCurrent;
		string rest_text = string.Empty;
		if(lunchbox_save_slot_rest > 0) {
			rest_text = string.Format(StaticDataLoader.GetCommonTextByKey("lunchbox_slot_rest_text"), lunchbox_save_slot_rest);
		} else {
			rest_text = StaticDataLoader.GetCommonTextByKey("lunchbox_slot_max_text");
		}
		Common.ComponentFindChild<UILabel>(gameObject, "TransformObject/LabelRest").text = rest_text;

		List<LunchBoxSlotSaveItem> items = new List<LunchBoxSlotSaveItem>();

		int create_slot_num = mSlotCurrent;
		// For example, 3 owned of a max of 5 makes 4 items: indexes 0 to 2 unlocked and 3 locked.
		// At 5 of 5, no locked item is added.
		if(mSlotCurrent < mSlotMax) {
			++create_slot_num;
		}
		for(int i = 0; i < create_slot_num; ++i) {

			//アイテム
			GameObject obj = Object.Instantiate(template_b);
			LunchBoxSlotSaveItem item = obj.GetComponent<LunchBoxSlotSaveItem>();
			if(i < mSlotCurrent) {
				item.Init(this, i, true);
			}else {
				item.Init(this, i, false);
			}
			items.Add(item);

			Common.GoSetParent(obj, grid);
			obj.name = i.ToString();
		}

		//セーブデータの反映
		foreach(LunchBoxSaveData.SlotData slot_data in mSlotDatas) {
			// Every slot_id must be below the number of items created, or the indexer throws.
			items[slot_data.slot_id].SetSlotData(slot_data);
		}

		//OnDragFinished()の後だと位置が初期化された状態で表示される
		StartCoroutine(RepositionWait());
	}

	//位置調整のための待ち
	IEnumerator RepositionWait() {
		// Repositions one frame later, after the new children have been parented.
		yield return null;
		Common.ComponentFindChild<UIGrid>(gameObject, "TransformObject/ScrollView/Grid").Reposition();
	}

	/* ----------------------------- */
	/* スロットのデータの書き込み・読み込み */
	/* ----------------------------- */
	//現在のランチボックスを保存する
	//タップ時にそれぞれのitemから呼ばれる
	//引数：セーブスロットID
	public void OnClickSave(int slot_id) {
		if(popupState != PopupController.ePopupState.IDLE) { return; }
		// Allows saving only for this one call, so SlotSave can write while the popup is open.
		mManager.mIsCanSave = true;
		mManager.SlotSave(slot_id);
		mManager.mIsCanSave = false;
	}

	//ランチボックスのロードを完了して勝手に閉じる
	//引数：セーブスロットID
	public void FinishLoad(int slot_id) {
		if(popupState != PopupController.ePopupState.IDLE) { return; }
		OnClickClose();
	}

	//指定したスロットデータをロードする
	//引数：セーブスロットID
	public void SlotLoad(int slot_id) {
		mManager.SlotLoad(slot_id);
		// Turns saving back on before Save so the loaded data is stored; it stays on after this.
		mManager.mIsCanSave = true;
		mManager.Save();
	}


	//プレビューのための保管
	public void SetPreview(LunchBoxSaveData.SlotData preview_slot_data) {
		// Gives the manager a new SlotData before loading the preview; RecoverTmpData later loads
		// that same object back.
		mTmpSlotData = new LunchBoxSaveData.SlotData();
		mManager.SetSlotData(mTmpSlotData);
		mManager.SlotLoad(preview_slot_data);
	}

	//マネージャーのUIをすべて切り替える
	public void SetActiveLunchBoxUI(bool active) {
		gameObject.SetActive(active);
		mManager.SetActiveLunchBoxUI(active);
	}

	public void RecoverTmpData() {
		SetActiveLunchBoxUI(true);
		// Restores only when a preview was stored, then clears it, so a second call only shows the
		// UI again.
		if(mTmpSlotData != null) {
			mManager.SlotLoad(mTmpSlotData);
			mTmpSlotData = null;
		}
	}

	//スロットIDからスロットのデータを返す
	public LunchBoxSaveData.SlotData FindSlotDataBySlotId(int slot_id) {
		return mManager.FindSlotDataBySlotId(slot_id);
	}

	//ロック部分
	public void OnClickLock() {
		GameObject obj = Resources.Load<PopupController>("Panels/PopupBuyLunchBoxSlotSave").OpenByChildAndGetInstance();

		PopupBuyLunchBoxSlotSave pop = obj.GetComponent<PopupBuyLunchBoxSlotSave>();
		// Passes the current and max counts so the buy popup lists only slot packs that fit.
		pop.Init(mSlotCurrent, mSlotMax, this);
	}
}
