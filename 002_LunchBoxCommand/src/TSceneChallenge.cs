using UnityEngine;

/// <summary>
/// チャレンジ紹介用
/// </summary>
public class TSceneChallenge : TSceneBase
{
	/// <summary>
	/// シーンの開始
	/// </summary>
	public override void Start()
	{
		base.Start();

		// フッター切る
		HeaderAccessor.footerObject.SetActive(false);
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

	protected override void CloseScene()
	{
		base.CloseScene();

		// フッター再表示
		HeaderAccessor.footerObject.SetActive(true);
	}
	
}
