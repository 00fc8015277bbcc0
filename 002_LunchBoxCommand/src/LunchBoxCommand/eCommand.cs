namespace LunchBoxCommand {
	/// <summary>
	/// ランチボックスのアンドゥ用コマンドID
	/// </summary>
	public enum eCommand {
		CREATE,				// 生成
		DELETE,				// 削除
		MOVE,				// 移動
		SELECT,				// 選択
		CHANGE_LUNCHBOX,	// お弁当箱の変更
	}
}
