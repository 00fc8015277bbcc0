/*
 * Holds a one-shot skip callback: Init shows the button, and OnClick runs the callback once,
 * clears it and hides the button.
 */
using UnityEngine;

public class GachaButtonSkip : MonoBehaviour {

	public delegate void OnClickSkip();

	public OnClickSkip mOnClickSkip;

	public void Init(OnClickSkip onclick_skip)
	{
		mOnClickSkip = onclick_skip;
		this.gameObject.SetActive(true);
	}

	public void OnClick()
	{
		if(mOnClickSkip != null)
		{
			mOnClickSkip();
			mOnClickSkip = null;
			this.gameObject.SetActive(false);
		}
	}
}
