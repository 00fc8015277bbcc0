// Stand-in for NGUI's UILabel: holds its text; nothing is drawn.
using System.Text.RegularExpressions;
using UnityEngine;

public class UILabel : UIWidget
{
	private string mText = "";

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}

	/// <summary>
	/// The link ([url=...]...[/url] in the text) at a world position. With no glyph layout, a position inside the label's
	/// rectangle gives the first link of the text, and one outside gives null.
	/// </summary>
	public string GetUrlAtPosition(Vector3 worldPos)
	{
		Vector3 local = worldPos - transform.position;
		if (Mathf.Abs(local.x) > width * 0.5f || Mathf.Abs(local.y) > height * 0.5f) return null;

		Match match = Regex.Match(mText, @"\[url=([^\]]*)\]");
		return match.Success ? match.Groups[1].Value : null;
	}
}
