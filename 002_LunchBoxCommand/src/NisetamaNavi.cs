/*
 * Shows tutorial lines in the first GameText among this object's children. When that text
 * finishes, it passes EndText on to the TSceneBase given in Init, which lets the tutorial move to
 * its next step.
 */
using UnityEngine;

/// <summary>
/// nisetama navi.
/// </summary>
public class NisetamaNavi : TextEventReceiver
{

	private TSceneBase tSceneBase;
	
	protected GameText mGameText;
	/// <summary>
	/// Searches children, inactive ones included, and caches the first GameText found.
	/// </summary>
	protected GameText gameText
	{
		get
		{
			if (mGameText == null)
			{
				
				GameText[] _text			= gameObject.transform.GetComponentsInChildren<GameText>(true);
				
				if (_text == null)
				{
					Debug.LogError("GameTextないよ");
				}
				
				if (_text.Length <= 0)
				{
					Debug.LogError("GameTextないよ");
				}
				
				mGameText					= _text[0];
			}
			return mGameText;
		}
	}
	
	public void Init (string[] text, TSceneBase tScene)
	{
		if (text == null)
		{
			Debug.LogError("そんなテキストないよ");
		}
		
		gameText.Init (this, text);
		gameText.Open (0);
		
		tSceneBase = tScene;
	}
	
	public override void EndText()
	{
		// Uses the scene stored by Init, so Init must run before any text can end.
		tSceneBase.EndText();
	}
	
	public void Close()
	{
		gameText.Close ();
	}
}
