// シェアイベントのコンテンツ種別（SendShareEvent のコンテンツIDとして送る）
public enum MIEventContentType
{
	Game_App,
}
