/*
 * Keeps a stack of the current scene's popups, loading prefabs by name and parenting each to the
 * root or to the topmost visible, non-closing popup. Each popup gets a panel depth that grows with
 * the open count. Popups report back twice: ClosePopDepthSet when closing starts, and ClosePopup
 * when destroyed. ClosePopup drops the closing entry and lifts its children up. Entries destroyed
 * with a parent are pruned before use.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// シーンのルート(タグ SceneRoot)。オブジェクト名がシーン名。
/// ポップアップ(Resources の Panels/名前)を積んで開き、閉じたら外す。
/// シーンの AnnounceLoaded を受けてブラインダーを開く。
/// </summary>
public class SceneRoot : GMonoBehaviour
{
	private const string POPUP_PATH			= "Panels/";
	private const int	POPUP_DEPTH			= 32;	// 最初のポップアップのパネルの深さ(ヘッダーより上)
	private const int	POPUP_DEPTH_STEP	= 2;	// 重ねるごとに足す深さ(ポップアップ内のスクロールは+1を使う)

	// 開いているポップアップ(後ろが一番上)
	private List<GameObject>	mPopupStack	= new List<GameObject>();
	// 開いているポップアップの段数。閉じ始めたら減らす
	private int					mDepthCount;

	//
	//	シーン
	//
	/// <summary>
	/// このシーンへ切り替える(プレハブからも呼べるように名前だけを使う)
	/// </summary>
	public void Boot()
	{
		SceneManager.Search().ChangeSceneWithAnimation(this.name);
	}

	/// <summary>
	/// このシーンを読み直す
	/// </summary>
	public void ReBoot()
	{
		Boot();
	}

	// シーンのロード完了。ブラインダーを開ける(開き終わりで OnSceneChanged が送られる)
	private void AnnounceLoaded()
	{
		globalObject.blinderPanel.PlayOpen();
	}

	//
	//	ポップアップ
	//
	/// <summary>
	/// ポップアップを開いてインスタンスを返す。is_child なら一番上のポップアップの子にする
	/// </summary>
	public GameObject OpenPopup(string popup_name, bool is_child)
	{
		GameObject go = LoadPopup(popup_name);
		if (go == null) return null;
		return OpenPopup(go, is_child);
	}

	/// <summary>
	/// 作ってあるポップアップを開く
	/// </summary>
	public GameObject OpenPopup(GameObject go, bool is_child)
	{
		RemoveClosedPopup();

		// 閉じ始めたポップアップ、隠れているポップアップの子にはしない(親と一緒に消える、見えないので)
		Transform parent = this.transform;
		GameObject top = mPopupStack.FindLast(popup => popup.activeInHierarchy && !IsClosing(popup));
		if (is_child && top != null)
		{
			parent = top.transform;
		}
		// Depth example: with two popups counted, the third gets 32 + 2 * 2 = 36, leaving 37 for
		// its scroll panel.
		PlacePopup(go, parent, POPUP_DEPTH + mDepthCount * POPUP_DEPTH_STEP);

		mPopupStack.Add(go);
		mDepthCount++;
		return go;
	}

	/// <summary>
	/// ブラインダーの上にポップアップを開く。積まない
	/// </summary>
	public GameObject BlinderOpenPopup(string popup_name, int depth)
	{
		GameObject go = LoadPopup(popup_name);
		if (go == null) return null;
		// Not added to the stack, so ClosePopup, ClosePopupAll and depth counting ignore these
		// popups.
		PlacePopup(go, globalObject.blinderPanel.transform, depth);
		return go;
	}

	/// <summary>
	/// 閉じ始めたポップアップの段を空ける(次に開くポップアップがその深さを使う)
	/// </summary>
	public void ClosePopDepthSet()
	{
		// Clamped at zero, so extra calls cannot push new popups below the first depth.
		if (mDepthCount > 0) mDepthCount--;
	}

	/// <summary>
	/// 閉じているポップアップ(無ければ一番上)を外す(ポップアップの DestroySelf から)
	/// </summary>
	public void ClosePopup()
	{
		RemoveClosedPopup();
		if (mPopupStack.Count == 0) return;

		// Prefers the newest popup in its Close state, since a lower popup may close while others
		// sit above it.
		int index = mPopupStack.FindLastIndex(IsClosing);
		if (index < 0) index = mPopupStack.Count - 1;
		Transform closed = mPopupStack[index].transform;
		mPopupStack.RemoveAt(index);
		// 子として開いたポップアップは、自分が閉じるまで残す
		foreach (GameObject go in mPopupStack)
		{
			if (go.transform.parent == closed) go.transform.parent = closed.parent;
		}
		// Keeps the count within the stack size, so a popup removed without ClosePopDepthSet still
		// frees its slot: with 3 open, removing one takes the count from 3 to 2.
		if (mDepthCount > mPopupStack.Count) mDepthCount = mPopupStack.Count;
	}

	/// <summary>
	/// すべてのポップアップをすぐに消す
	/// </summary>
	public void ClosePopupAll()
	{
		foreach (GameObject go in mPopupStack)
		{
			if (go != null) Destroy(go);
		}
		mPopupStack.Clear();
		mDepthCount = 0;
	}

	public bool IsOpenPopup()
	{
		RemoveClosedPopup();
		return mPopupStack.Count > 0;
	}

	// 閉じるアニメーション中か(PopupController.Close が Close を再生する)
	private static bool IsClosing(GameObject popup)
	{
		Animator animator = popup.GetComponent<Animator>();
		// Only layer 0's current state is read, so during a transition into Close this still
		// returns false.
		return animator != null && animator.GetCurrentAnimatorStateInfo(0).IsName("Close");
	}

	// 親と一緒に消えたポップアップを外す
	private void RemoveClosedPopup()
	{
		// Destroyed Unity objects compare equal to null, so this drops popups destroyed along with
		// a parent.
		mPopupStack.RemoveAll(go => go == null);
	}

	private GameObject LoadPopup(string popup_name)
	{
		GameObject prefab = Resources.Load<GameObject>(POPUP_PATH + popup_name);
		if (prefab == null)
		{
			Debug.LogError("SceneRoot/OpenPopup ERROR! name=" + popup_name);
			return null;
		}
		GameObject go = Instantiate(prefab) as GameObject;
		go.name = popup_name;
		return go;
	}

	private void PlacePopup(GameObject go, Transform parent, int depth)
	{
		go.transform.parent = parent;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		go.layer = parent.gameObject.layer;

		UIPanel panel = go.GetComponent<UIPanel>();
		if (panel != null) panel.depth = depth;
	}
}
