/*
 * Confirms deleting downloaded data. Yes clears the data cache, removes the asset bundle folder
 * recursively if it exists, then closes through the back button stack.
 */
using UnityEngine;

/// <summary>
/// ダウンロードしたデータ(アセットバンドル)の削除確認
/// </summary>
public class PopupOptionAssetBundleDel : PopupOption
{
	public void Init()
	{
		BackButtonDispatcher.Add( new BackButtonDispatcher.BackDelegate( this.Close ) );
	}

	/// <summary>
	/// 「はい」: ダウンロードしたデータを消して閉じる
	/// </summary>
	public void OnClickYes()
	{
		DataCache.CleanCache();
		if (System.IO.Directory.Exists(Constants.AbDataPath)) System.IO.Directory.Delete(Constants.AbDataPath, true);
		BackButtonDispatcher.PopAndExecute();
	}
}
