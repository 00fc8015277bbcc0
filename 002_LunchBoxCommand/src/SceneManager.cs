using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// シーン管理。タグ SceneManager のオブジェクト(GameManager)に付く。
/// ChangeSceneWithAnimation はブラインダーを閉じ、閉じ終わり(BlinderPanel.OnCloseEnd)で ChangeScene がエンジンにシーンを読ませる。
/// 新しいシーンの SceneRoot が AnnounceLoaded を受けるとブラインダーが開く。
/// チュートリアル用のサブシーン(TScene)は OpenTScene / CloseTScene で開閉する。
/// </summary>
public class SceneManager : GMonoBehaviour
{
	/// <summary>
	/// シーン名
	/// </summary>
	public static class SceneName
	{
		public const string MovingNow	= "MovingNow";
	}

	// チュートリアルシーンのプレハブの場所
	private const string TSCENE_PATH	= "Tutorial/";

	// シーン切り替えで閉じないアセットバンドル
	private static List<string> mABExcludeList	= new List<string>();

	private string		mNextSceneName;		// ブラインダーが閉じたら読むシーン
	private GameObject	mTScene;			// 開いているチュートリアルシーン

	/// <summary>
	/// タグ SceneManager のオブジェクトから探す
	/// </summary>
	public static SceneManager Search()
	{
		return GameObject.FindGameObjectWithTag("SceneManager").GetComponent<SceneManager>();
	}

	private SceneRoot mSceneRoot;
	/// <summary>
	/// 今のシーンのルート(タグ SceneRoot)。シーンが変わって古いルートが消えたら探し直す。無ければ null
	/// </summary>
	public SceneRoot sceneRoot
	{
		get
		{
			if (mSceneRoot == null)
			{
				GameObject go = GameObject.FindGameObjectWithTag("SceneRoot");
				if (go != null) mSceneRoot = go.GetComponent<SceneRoot>();
			}
			return mSceneRoot;
		}
	}

	public GameObject sceneRootObject
	{
		get
		{
			if (sceneRoot == null) return null;
			return sceneRoot.gameObject;
		}
	}

	//
	//	シーン切り替え
	//
	/// <summary>
	/// ブラインダーを閉じてからシーンを切り替える。入力はシーンの OnSceneChanged で戻される
	/// </summary>
	public void ChangeSceneWithAnimation(string scene_name)
	{
		mNextSceneName = scene_name;
		globalObject.blinderPanel.inputStealer.SetActive(true);
		globalObject.blinderPanel.PlayClose();
	}

	/// <summary>
	/// シーンを読む。null なら ChangeSceneWithAnimation で予約したシーン
	/// </summary>
	public void ChangeScene(string scene_name)
	{
		if (scene_name != null) mNextSceneName = scene_name;

		// 今のシーンに離れることを知らせる
		if (sceneRootObject != null)
		{
			sceneRootObject.SendMessage("OnSceneClose", SendMessageOptions.DontRequireReceiver);
		}

		globalObject.beforeSceneName	= globalObject.currentSceneName;
		globalObject.currentSceneName	= mNextSceneName;

		UnityEngine.SceneManagement.SceneManager.LoadScene(mNextSceneName);
	}

	//
	//	チュートリアルシーン
	//
	/// <summary>
	/// チュートリアル中か(サブシーンが開いているか)
	/// </summary>
	public bool IsTutorialMode()
	{
		return mTScene != null;
	}

	/// <summary>
	/// チュートリアルシーンを開く。開いているものは閉じる
	/// </summary>
	public void OpenTScene(string tscene_name)
	{
		if (mTScene != null) CloseTScene();

		GameObject prefab = Resources.Load<GameObject>(TSCENE_PATH + tscene_name);
		if (prefab == null)
		{
			Debug.LogError("SceneManager/OpenTScene ERROR! name=" + tscene_name);
			return;
		}
		mTScene = Instantiate(prefab) as GameObject;
		mTScene.name = tscene_name;
	}

	/// <summary>
	/// チュートリアルシーンを閉じて、シーンに OnTSceneDestoroy を配る
	/// </summary>
	public void CloseTScene()
	{
		if (mTScene == null) return;

		Destroy(mTScene);
		mTScene = null;

		if (sceneRootObject != null)
		{
			sceneRootObject.BroadcastMessage("OnTSceneDestoroy", null, SendMessageOptions.DontRequireReceiver);
		}
	}

	//
	//	アセットバンドル
	//
	/// <summary>
	/// シーン切り替えで閉じないアセットバンドルに加える
	/// </summary>
	public static void ABExcludeAdd(string ab_name)
	{
		if (!mABExcludeList.Contains(ab_name)) mABExcludeList.Add(ab_name);
	}

	public static void ABExcludeRemove(string ab_name)
	{
		mABExcludeList.Remove(ab_name);
	}
}
