using UnityEngine;

/// <summary>
/// チャレンジ達成時、初回の誘導。
/// </summary>
public class TSceneChallengeInduction : TSceneBase
{
	private HomeMoveController moveController;
	private GameObject mMaskCollider;							// 汎用中央コライダーのマスク

	/// <summary>
	/// シーンの開始
	/// </summary>
	public override void Start()
	{
		base.Start();
		moveController = SceneManager.Search().sceneRoot.GetComponentInChildren<HomeMoveController>();
	}

	/// <summary>
	/// シーン．更新
	/// </summary>
	override public void Update()
	{
		base.Update();
	}

	/// <summary>
	/// シーンのテキスト終了
	/// </summary>
	public override void EndText()
	{
		base.EndText();
	}

	/// <summary>
	/// シーンの初期化
	/// </summary>
	protected override void InitScene()
	{
		base.InitScene();

		// シーンごとの初期化
		switch (currScene)
		{
		case TSceneIds.eTutorialScene.CHALLENGE_INDUCTION_1:
			// moveController is looked up in Start, so a missing HomeMoveController would only
			// fail here.
			moveController.TMoveLeft();
			break;
		case TSceneIds.eTutorialScene.CHALLENGE_INDUCTION_3:
			// TSceneの汎用コライダーを無効に．
			SetActiveTSceneCollider(false);

			// ドキドキ挑戦，のボタン内部に入っている透明のコライダーを有効に．
			// ドキドキ挑戦，のボタンが押せなくなり，Collider内でイベントが発生する
			GameObject maskCollider = Common.GoFindChild( gameObject, BACK_PANEL + "MaskCollider" );
			// Nothing in this class turns the mask collider off again.
			maskCollider.SetActive(true);

			break;
		}
	}
	
	/// <summary>
	/// シーンの終了
	/// </summary>
	protected override void EndScene()
	{
		base.EndScene();
	}

	/// <summary>
	/// シーンのクローズ
	/// </summary>
	protected override void CloseScene()
	{
		base.CloseScene();
	}
}
