/*
 * Wraps three tutorial-controlled buttons under the object tagged "CommandUI": the photo button
 * under CommandEgg, the photo button under CommandAdult, and the eat button under CommandAdult.
 * Each getter resolves its child path and UISprite once, then reuses the cached value. The tagged
 * object must exist the first time any getter runs.
 */
using UnityEngine;

// OffUIButtons.
// チュートリアルでONOFFを行うボタンのラッパー
// TSceneController.の OffUIButton.で使用する
public class OffButtons
{
	// 検索対象のオブジェクト
	private GameObject mCommandUI;
	
	// ボタンオブジェクト
	private UISprite mEggPhotoButton;				// カメラ
	private UISprite mAdultPhotoButton;				// カメラ
	private UISprite mEatButton;					// たべる
	
	// 検索対象のオブジェクト
	private GameObject commandUI
	{
		get
		{
			if (mCommandUI == null)
			{
				// Found by tag once and cached for all three button getters.
				mCommandUI = GameObject.FindGameObjectWithTag("CommandUI");
			}
			return mCommandUI;
		}
	}
	
	// 卵写真ボタン
	public UISprite eggPhotoButton
	{
		get
		{
			if (mEggPhotoButton == null)
			{
				mEggPhotoButton = commandUI.transform.FindChild("CommandEgg/ButtonPhotoChangeAR").GetComponent<UISprite>();
			}
			return mEggPhotoButton;
		}
	}
	
	// 成体写真ボタン
	public UISprite adultPhotoButton
	{
		get
		{
			if (mAdultPhotoButton == null)
			{
				mAdultPhotoButton = commandUI.transform.FindChild("CommandAdult/ButtonPhotoChangeAR").GetComponent<UISprite>();
			}
			return mAdultPhotoButton;
		}
	}
	
	// たべる
	public UISprite eatButton
	{
		get
		{
			if (mEatButton == null)
			{
				mEatButton = commandUI.transform.FindChild("CommandAdult/ButtonEat").GetComponent<UISprite>();
			}
			return mEatButton;
		}
	}

	
}
