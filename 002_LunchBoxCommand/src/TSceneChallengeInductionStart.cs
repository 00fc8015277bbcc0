using UnityEngine;

/// <summary>
/// チャレンジ達成時、初回の誘導。
/// </summary>
public class TSceneChallengeInductionStart : TSceneBase
{
	/// <summary>
	/// シーンの開始
	/// </summary>
	public override void Start()
	{
		base.Start();

		// 開始シーンは直で変更
		nextScene = TSceneIds.eTutorialScene.CHALLENGE_INDUCTION_START;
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
