/*
 * Forwards click, press and drag-out input on this object to the GameEggTable passed to Init,
 * which must run before any input arrives.
 */
using UnityEngine;

public class GudetamaSprite : MonoBehaviour {

	private GameEggTable mGameEggTable = null;

	public void Init(GameEggTable gameEggTable)
	{
		mGameEggTable = gameEggTable;
	}

	private void OnClick()
	{
		mGameEggTable.Tap();
	}

	private void OnPress(bool isPress)
	{
		mGameEggTable.Press(isPress);
	}

	private void OnDragOut()
	{
		mGameEggTable.OnDragOut();
	}

}
