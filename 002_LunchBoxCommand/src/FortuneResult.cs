/// <summary>
/// お弁当占いの結果
/// </summary>
public class FortuneResult
{
	public string text = string.Empty;	// 結果の文言
}
