/// <summary>
/// Splits tutorial text into separate passages at &lt;p&gt; markers, with or without surrounding
/// newlines, and drops any empty pieces.
/// </summary>
public class TSceneUtility {
	/// <summary>
	/// TextListの改行コードで分割した文章の配列を取得する
	/// </summary>
	/// <param name="text">改行コードを含んだテキスト</param>
	/// <returns>改行コードで分割した文章配列</returns>
	public static string[] ConvertTextList(string text)
	{
		string[] new_line_codes = new string[]{"<p>\n","<p>", "\n<p>\n"};
		return text.Split (new_line_codes, System.StringSplitOptions.RemoveEmptyEntries);
	}
}
