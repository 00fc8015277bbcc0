/*
 * Lists notices and then presents as rows in a grid, and keeps one state that the rows check so
 * that only one detail or receipt runs at a time. Init asks the server for the present list and
 * builds the rows when the reply arrives. ReceivedPresent rebuilds them. When the popup was opened
 * from home, destroying it hides the footer, returns control to the home information object and
 * checks the home announcements.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// お知らせとプレゼントの一覧ポップアップ。一覧の各行(OptionInformation / OptionPresent)は
/// 状態が IDLE のときだけ押せて、押したら OPEN_POPUP にしてから詳細や受け取りを行う。
/// </summary>
public class PopupOptionInformation : PopupController
{
	private const string PREFAB_INFORMATION	= "Scenes/Option/OptionInformation";
	private const string PREFAB_PRESENT		= "Scenes/Option/OptionPresent";

	public enum eState
	{
		IDLE,			// 待機中
		OPEN_POPUP,		// 詳細や受け取りの最中なので押せない
	}

	private eState				mState;
	private bool				mIsHome;			// ホームから開いたか
	private HomeInformation		mHomeInformation;

	private UIGrid mGrid;
	private UIGrid grid
	{
		get
		{
			if (mGrid == null) mGrid = Common.ComponentFindChild<UIGrid>(gameObject, "TransformObject/ScrollView/Grid");
			return mGrid;
		}
	}

	/// <summary>
	/// 初期化。ホームから開いたときは閉じたあとホームのお知らせボタンと告知を更新する
	/// </summary>
	public void Init(bool is_home, bool is_present, HomeInformation home_information = null)
	{
		mIsHome				= is_home;
		mHomeInformation	= home_information;
		mState				= eState.IDLE;

		// プレゼントはサーバーのボックスを取り直してから並べる(起動後に届いたものも出す)
		PresentServer.RequestPresentList((string res_str) =>
		{
			// The popup may be destroyed before the reply arrives; a destroyed Unity object tests
			// false, so the list is then skipped.
			if (this) CreateList();
		});
		SetUnreadNum();

		BackButtonDispatcher.Add(Close, false);
	}

	public eState GetState()
	{
		return mState;
	}

	public void SetNewState(eState state)
	{
		mState = state;
	}

	/// <summary>
	/// 未読数の表示を更新
	/// </summary>
	public void SetUnreadNum()
	{
		Common.GoSetLabelText(Common.GoFindChild(gameObject, "TransformObject/UnreadNum/Label"), globalObject.cacheSave.GetCountNewInfoRead().ToString());
	}

	/// <summary>
	/// プレゼントを受け取ったので一覧を作り直す
	/// </summary>
	public void ReceivedPresent()
	{
		CreateList();
	}

	// お知らせ、プレゼントの順に並べる
	private void CreateList()
	{
		if (grid == null) return;
		// Old rows are removed first, so rebuilding after a receipt never duplicates rows.
		Common.GoKillChild(grid.gameObject);

		foreach (DataInformation.Data info in DataInformation.GetInformationDatas())
		{
			GameObject go = Common.GoLoadPrefab(grid.gameObject, PREFAB_INFORMATION);
			// A failed prefab load ends only this loop; the present loop and Reposition still run.
			if (go == null) break;
			go.GetComponent<OptionInformation>().Init(info, this);
		}
		foreach (UserPresent.Data present in UserPresent.GetUserPresentDatas())
		{
			GameObject go = Common.GoLoadPrefab(grid.gameObject, PREFAB_PRESENT);
			if (go == null) break;
			go.GetComponent<OptionPresent>().Init(present, this);
		}
		grid.Reposition();
	}

	public override void DestroySelf()
	{
		base.DestroySelf();

		if (mIsHome)
		{
			HeaderAccessor.footerObject.SetActive(false);
			if (mHomeInformation != null) mHomeInformation.ReturnFromInformation();
			globalObject.userAnnounce.CheckPopupAnnounce(UserAnnounce.eAnnouncePlace.HOME);
		}
	}
}
