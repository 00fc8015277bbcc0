/*
 * Scrolls a line of text: the ids added here are turned into text through StaticDataLoader, joined
 * into one label and moved left at 280 units per second. The label jumps back to the right edge
 * after it fully leaves the screen. Add and Remove rebuild the text and restart the scroll.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScrollText : MonoBehaviour
{
	// 画面端から端までのスクロールスピード
	private float mSpeed;

	// 1秒あたりのスクロール量
	private float mSpeedPerSecond = 280;

	// スクロールテキストを格納するオブジェクトのトランスフォーム
	private Transform mTransformLabelScroll;
	private Transform transformLabelText
	{
		get{
			if(mTransformLabelScroll == null){
				mTransformLabelScroll = transform.FindChild("TransformObject/Label");
			}
			return mTransformLabelScroll;
		}
	}

	// スクロールテキストを格納するオブジェクトのUILabel情報
	private UILabel mLabelText;
	private UILabel labelText
	{
		get
		{
			if(mLabelText == null){
				mLabelText = transformLabelText.GetComponent<UILabel>();
			}
			return mLabelText;
		}
	}

	// スクリーンサイズ幅
	private float mScreenWidth;
	// スクリーン左にどこまでスクロールするか
	private float mScrollLimit;
	private bool isAddedText;

	// スクロールするテキストを格納するidリスト
	private List<int> mScrollTextIds;

	// 初期化
	public void Init()
	{
		GameObject screenPanel = GameObject.FindGameObjectWithTag("ScreenPanel");
		UIRoot uiRoot = screenPanel.GetComponent<UIRoot>();
		// Screen width in UI units; for maximumHeight 1136 and a 9:16 aspect it is 1136 times
		// 0.5625, about 639.
		mScreenWidth = uiRoot.maximumHeight * Camera.main.aspect;

		// スクロールテキストを格納するリストを初期化
		mScrollTextIds = new List<int>();

		gameObject.SetActive(false);
		labelText.text = string.Empty;
		isAddedText = false;

		// テキストをセットする
		SetText();
	}

	// スクロールテキストを追加
	public void Add(int scrollTextId)
	{
		// Duplicate ids are ignored.
		if (mScrollTextIds.Contains(scrollTextId)) return;

		mScrollTextIds.Add(scrollTextId);
		isAddedText = true;

		// 新規で追加されたら、再セットする
		SetText();
	}

	// スクロールテキストを削除
	public void Remove(int scrollTextId)
	{
		// Removing the last id leaves the old text in the label but stops Update; removing an
		// unknown id still rebuilds the text and restarts the scroll.
		mScrollTextIds.Remove(scrollTextId);
		
		// 最後の1件であれば
		if (mScrollTextIds.Count == 0) {
			isAddedText = false;
			return;
		}

		// 再セットする
		SetText();
	}
	
	void Update()
	{
		if (mScrollTextIds == null) return;
		if (mScrollTextIds.Count == 0) return;
		if (!gameObject.activeSelf) return;

		// 経過時間によるLabelの移動量の計算
		// 移動量　＝　スクロールスピード　×　経過時間
		// Time.deltaTime は前フレームから経過した秒数
		float speed = mSpeedPerSecond * Time.deltaTime;

		// 現在の位置情報
		Vector3 nowPosition = transformLabelText.localPosition;

		// スピード分だけ位置情報を変更
		float moveVectorX = nowPosition.x - speed;

		
		// 画面左にスクロールする限界値
		// 画面横幅 / 2 + ラベルの横幅
		float limit = -(mScreenWidth / 2 + labelText.width);
				
		// limitまで行ったら初期化
		if (moveVectorX < limit ) {
			// Example: at 60 fps the label moves about 4.7 units per frame; with a screen 640 wide
			// and a label 1000 wide it wraps to x = 320 once x drops below -1320.
			moveVectorX = mScreenWidth / 2;
		}

		// 位置情報を更新
		transformLabelText.localPosition = new Vector3(moveVectorX, 0, 0);
	}
	
	// 現在のスクロールテキストを取得して、Labelにセットする
	private void SetText()
	{
		if (mScrollTextIds.Count == 0) return;

		// お知らせのテキストを合成していく
		string sumText = string.Empty;
		foreach (int id in mScrollTextIds) {
			// Each text is followed by a full-width space, and one more pads each end of the
			// label.
			sumText += StaticDataLoader.GetScrollText(id);
			sumText += "　";
		}

		// ラベル全体に合成したお知らせテキストをセット
		labelText.text = "　" + sumText + "　";

		// Labelの位置をスクリーンの右端に戻す
		transformLabelText.localPosition = new Vector3(mScreenWidth / 2, 0, 0);
	}
	
	// スクロールテキストが存在するか返す
	public bool IsHaveText()
	{
		return isAddedText;
	}
}
