/*
 * Enables or disables the buttons chosen by the mask. Frypan|Pot (6) touches only those two
 * buttons, and the default All (7) touches all three.
 */
using System;
using UnityEngine;

public class MainCookWares : MonoBehaviour {

	[Flags]
	public enum ButtonMask : ushort {
		ChopBoard = 1 << 0,
		Frypan = 1 << 1,
		Pot = 1 << 2,
		All = ChopBoard | Frypan | Pot,
	}

	public void SetActiveButtons(bool isActive, ButtonMask mask = ButtonMask.All ) {
		if( (mask & ButtonMask.ChopBoard) != 0 ) {
			this.transform.FindChild ("ChopBoard/Button").GetComponent<UIButton> ().isEnabled = isActive;
		}
		if( (mask & ButtonMask.Frypan) != 0 ) {
			this.transform.FindChild ("Frypan/Button").GetComponent<UIButton> ().isEnabled = isActive;
		}
		if( (mask & ButtonMask.Pot) != 0 ) {
			this.transform.FindChild ("Pot/Button").GetComponent<UIButton> ().isEnabled = isActive;
		}
	}
}
