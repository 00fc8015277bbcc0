/*
 * Shows a fortune result's text in the child "Label", which is looked up on first use.
 */
using UnityEngine;

public class LunchBoxFortuneResult : MonoBehaviour
{
	private UILabel mResultLabel = null;
	private UILabel resultLabel
	{
		get
		{
			if(null == mResultLabel)
			{
				mResultLabel = transform.FindChild("Label").GetComponent<UILabel>();
			}
			return mResultLabel;
		}
	}
	
	public void Init(FortuneResult result)
	{
		resultLabel.text = result.text;
	}
}
