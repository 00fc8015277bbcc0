/*
 * Fills one row of the information list from a DataInformation.Data entry and opens its detail
 * popup when tapped. Init sets the title, end date, new mark, present button state and category
 * icon. OnClickInformationDetail moves the owning PopupOptionInformation from IDLE to OPEN_POPUP,
 * marks the entry read and passes this row to PopupInformationDetail. That popup calls
 * SetPresentRecieved after a successful claim and returns the owner to IDLE when it closes.
 */
using UnityEngine;

public class OptionInformation : GMonoBehaviour
{
	//==================================================
	// Public Function

	public void Init(DataInformation.Data info, PopupOptionInformation _popupOptionInformation)
	{
		mInfo = info;
		mPopupOptionInformation = _popupOptionInformation;
		Transform wkFindTransform = this.transform;
		wkFindTransform.localScale = Vector3.one;

		// Title
		string wkTitle = info.mTitle;
		// Literal backslash-n sequences in the title become real line breaks.
		wkFindTransform.FindChild("Title").GetComponent<UILabel>().text = wkTitle.Replace("\\n", "\n");

		// 掲載期間
		string wkEndDate = info.mDate;
		// Only the text before the first space is shown, so "A B" displays as "A"; a value with no
		// space is shown whole.
		if(wkEndDate.IndexOf(" ") >= 0)
		{
			wkEndDate = wkEndDate.Substring(0, wkEndDate.IndexOf(" "));
		}
		wkFindTransform.FindChild("LimitationDay").GetComponent<UILabel>().text = wkEndDate;

		// New
		wkFindTransform.FindChild("NewIcon").gameObject.SetActive(globalObject.cacheSave.IsNewInfoRead(info.mId) == false);

		// 受取ボタン
		if( info.mPresentId <= 0 ) {
			// 受取不可能
			wkFindTransform.FindChild("GetButton").gameObject.SetActive( false );
			wkFindTransform.FindChild("RecievedIcon").gameObject.SetActive( false );

		} else if( info.mIsReceived ) {
			// 受け取りすみかどうか
			SetPresentRecieved();

		} else {
			// まだ受取可能
			wkFindTransform.FindChild("GetButton").gameObject.SetActive( true );
			wkFindTransform.FindChild("RecievedIcon").gameObject.SetActive( false );
		}

		// frameは有効にして、Imageを無効に
		GameObject goFrame = this.gameObject;
		// At most one category icon is active, the one whose value matches mCategory; any other
		// value hides all five.
		Common.GoSetActive( Common.GoFindChild( goFrame, "Category/News" ), info.mCategory == (int)DataInformation.eCATEGORY.NEWS );
		Common.GoSetActive( Common.GoFindChild( goFrame, "Category/Event" ), info.mCategory == (int)DataInformation.eCATEGORY.EVENT );
		Common.GoSetActive( Common.GoFindChild( goFrame, "Category/Update" ), info.mCategory == (int)DataInformation.eCATEGORY.VERSION_UP );
		Common.GoSetActive( Common.GoFindChild( goFrame, "Category/Maintenance" ), info.mCategory == (int)DataInformation.eCATEGORY.MAINTENANCE );
		Common.GoSetActive( Common.GoFindChild( goFrame, "Category/Failure" ), info.mCategory == (int)DataInformation.eCATEGORY.OBSTACLE );

	}

	//==================================================
	// Private Function

	private PopupOptionInformation mPopupOptionInformation = null;
	private DataInformation.Data mInfo = null;

	public void OnClickInformationDetail()
	{
		
		// Taps are ignored while the owner is not IDLE, so only one detail popup can be opened at
		// a time.
		if (mPopupOptionInformation.GetState() != PopupOptionInformation.eState.IDLE)
			return;

		mPopupOptionInformation.SetNewState(PopupOptionInformation.eState.OPEN_POPUP);


		Transform wkFindTransform = this.transform;

		// Popup
		wkFindTransform.FindChild("NewIcon").gameObject.SetActive(false);
		// A local save is requested only when SetNewInfoRead returns true.
		if( globalObject.cacheSave.SetNewInfoRead(mInfo.mId, true) ) {
			globalObject.cacheSave.ReqSaveLocal();
		}

		mPopupOptionInformation.SetUnreadNum();

		GameObject popupInformationDetail = Resources.Load<PopupController>("Panels/PopupInformationDetail").OpenByChildAndGetInstance();
		popupInformationDetail.GetComponent<PopupInformationDetail>().Init(mInfo, mPopupOptionInformation, this);
	}



	public void SetPresentRecieved() {
		mInfo.mIsReceived = true;
		Transform wkFindTransform = this.transform;

		wkFindTransform.FindChild( "GetButton" ).gameObject.SetActive( true );
		wkFindTransform.FindChild("GetButton").GetComponent<UISprite>().color = Color.gray;
		wkFindTransform.FindChild("RecievedIcon").gameObject.SetActive( true );
	}
}
