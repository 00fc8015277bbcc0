// Stand-in for NGUI's UISpriteData: one sprite's entry in an atlas (name, size and borders); no pixels.
public class UISpriteData
{
	public string name = "Sprite";
	public int width = 0;
	public int height = 0;
	public int borderLeft = 0;
	public int borderRight = 0;
	public int borderTop = 0;
	public int borderBottom = 0;
}
