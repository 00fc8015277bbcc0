// Stand-in for the device clipboard plug-in (ClipBoard): the clipboard is a string it keeps.
public static class ClipBoard
{
	private static string mBoard = string.Empty;

	public static string Board
	{
		get { return mBoard; }
		set { mBoard = value; }
	}
}
