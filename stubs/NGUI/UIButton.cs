// Stand-in for NGUI's UIButton: holds its colours and the EventDelegates of onClick, which an OnClick message
// (as NGUI's camera sends on a tap, or SendMessage("OnClick")) runs while the button is enabled.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	//onClickを実行中のボタン.
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	public Color defaultColor = Color.white;
	public Color hover = Color.white;
	public Color pressed = Color.white;

	/// <summary>
	/// Whether the button takes taps: set through its collider when it has one, else through enabled.
	/// </summary>
	public bool isEnabled
	{
		get
		{
			if (!enabled) return false;
			Collider col = GetComponent<Collider>();
			return !col || col.enabled;
		}
		set
		{
			Collider col = GetComponent<Collider>();
			if (col)
			{
				col.enabled = value;
				enabled = true;
			}
			else
			{
				enabled = value;
			}
		}
	}

	void OnClick()
	{
		if (!isEnabled) return;

		UIButton prev = current;
		current = this;
		try
		{
			EventDelegate.Execute(onClick);
		}
		finally
		{
			current = prev;
		}
	}
}
