/*
 * Clicking the background closes every select panel and clears the selected food.
 */
using UnityEngine;

public class LunchBoxBG : MonoBehaviour
{
	// Handle events
	private void OnClick()
	{
		LunchBoxManager.GetInstance().SetActiveSelectPanelAll(false);
		LunchBoxManager.GetInstance().SetSelectingFood(null);
	}
}
