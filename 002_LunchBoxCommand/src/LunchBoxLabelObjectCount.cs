/*
 * Writes the object count and the maximum count as three-digit labels. The button opens the popup
 * for buying a higher limit.
 */
using UnityEngine;

public class LunchBoxLabelObjectCount : GMonoBehaviour
{
	private UILabel mLabelCount=null;
	private UILabel mLabelMax=null;
	
	private UILabel labelCount
	{
		get
		{
			if(mLabelCount == null)
			{
				mLabelCount = transform.FindChild("ButtonIcon/Labels/LabelNum").GetComponent<UILabel>();
			}
			return mLabelCount;
		}
	}
	
	private UILabel labelMax
	{
		get
		{
			if(mLabelMax == null)
			{
				mLabelMax = transform.FindChild("ButtonIcon/Labels/LabelMax").GetComponent<UILabel>();
			}
			return mLabelMax;
		}
	}
	
	public void SetLabelCount( int count)
	{
		// D3 pads the number with zeros, so 7 becomes "007" and 1234 stays "1234".
		labelCount.text = count.ToString("D3");
	}
	
	public void SetMax(int count)
	{
		labelMax.text = count.ToString("D3");
	}
	
	public void OnButtonLimitUnLock()
	{
		// These checks ignore the press while a popup is open or while the mouse is held.
		if (SceneManager.Search().sceneRoot.IsOpenPopup()) return;
		//フリック操作対策
		if (Input.GetMouseButton(0))
		{
			return;
		}
		LunchBoxManager.GetInstance().OpenPopupBuyLunchBoxLimit(false);
	}
}
