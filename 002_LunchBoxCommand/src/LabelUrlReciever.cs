/*
 * Turns a click on this object's UILabel into a callback that receives the link URL under the last
 * touch position; clicks that hit no link are ignored.
 */
using UnityEngine;

//リンクをタップする場合に指定
public class LabelUrlReciever : MonoBehaviour
{
	//引数はタップしたURL
	public delegate void OnTapUrl( string url );
	
	OnTapUrl mOnTapUrl;
	UILabel mLabel;
	
	public void Init( OnTapUrl onTapUrl )
	{
		mOnTapUrl = onTapUrl;
		// Init has to run before the first click, because OnClick reads mLabel without checking it
		// for null.
		mLabel = gameObject.GetComponent<UILabel>();
	}

	void OnClick()
	{
		string url = mLabel.GetUrlAtPosition(UICamera.lastWorldPosition);
		
		//リンクがあったとき
		if( !string.IsNullOrEmpty(url) )
		{
			if( null != mOnTapUrl )
			{
				mOnTapUrl(url);	
			}
		}
	}
}
