/*
 * Offers a public click handler whose body is empty, so it does nothing.
 */
using UnityEngine;

public class ButtonHeaderGoldEgg : MonoBehaviour
{
	public void OnClickButtonGoldEgg()
	{
	}
}
