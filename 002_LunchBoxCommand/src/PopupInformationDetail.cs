/*
 * Detail popup for one information entry, opened by an OptionInformation row. Init fills the
 * labels, makes URLs in the body tappable, lays out the close and present buttons and registers
 * OnClose with BackButtonDispatcher. OnClickPresent claims the attached present and, on success,
 * marks both the data and the row as received. m_eState locks the popup during the request. Close
 * returns the owning PopupOptionInformation to IDLE, undoing the OPEN_POPUP state the row set.
 */
using UnityEngine;

public class PopupInformationDetail : PopupController {
    private const string        PRESENT_PREFAB = "Panels/PopupPresent";

    private enum eState {
        IDLE = 0,
        REQUEST,
        CLOSE
    }

    // なんか怒られるので便宜上
    private PopupOptionInformation  mPopupOptionInformation = null;
    private OptionInformation       mOptionInformation = null;
    private DataInformation.Data    mInfo = null;
    /// <summary>
    /// IDLE allows taps and closing; REQUEST is held from the present request until its callback.
    /// </summary>
    private eState                  m_eState;
    private UILabel                 mLabelTitle = null;
    private UILabel                 mLabelText = null;
    private UILabel                 mLabelDate = null;
    private GameObject              mPresentButton = null;
    private GameObject              mCloseButton = null;
    private GameObject              mCloseButtonNoPresent = null;
    private LabelUrlReciever        mLabelUrlReciever = null;

    //================================================
    public UILabel labelTitle {
        // Each accessor looks up its child on first use and reuses the cached result afterwards.
        get {
            if ( mLabelTitle == null )
                mLabelTitle = transform.FindChild( "TransformObject/LabelTitle" ).GetComponent<UILabel>();
            return mLabelTitle;
        }
    }
    public UILabel labelText {
        get {
            if ( mLabelText == null )
                mLabelText = transform.FindChild( "TransformObject/ScrollView/TextLabel" ).GetComponent<UILabel>();
            return mLabelText;
        }
    }
    public UILabel labelDate {
        get {
            if ( mLabelDate == null )
                mLabelDate = transform.FindChild( "TransformObject/ScrollView/DateLabel" ).GetComponent<UILabel>();
            return mLabelDate;
        }
    }
    public GameObject presentButton {
        get {
            if ( mPresentButton == null )
                mPresentButton = transform.FindChild( "TransformObject/ButtonPrenset" ).gameObject;
            return mPresentButton;
        }
    }
    public GameObject closeButton {
        get {
            if ( mCloseButton == null )
                mCloseButton = transform.FindChild( "TransformObject/ButtonClose" ).gameObject;
            return mCloseButton;
        }
    }
    public GameObject closeButtonNoPresent {
        get {
            if ( mCloseButtonNoPresent == null )
                mCloseButtonNoPresent = transform.FindChild( "TransformObject/ButtonCloseNoPresent" ).gameObject;
            return mCloseButtonNoPresent;
        }
    }

    //================================================

    public void Init(DataInformation.Data info, PopupOptionInformation _popupOptionInformation, OptionInformation _optionInformation)
	{
		mInfo = info;
		mPopupOptionInformation = _popupOptionInformation;
		mOptionInformation = _optionInformation;
		// Title
		string wkTitle = info.mTitle;
		labelTitle.text = wkTitle.Replace("\\n", "\n");
		// Text
		labelText.text = info.mDescription;
		// Date
		labelDate.text = info.mDate;

		// The body label gets a LabelUrlReciever so a tapped URL reaches OnTapUrl, which passes it
		// to Application.OpenURL.
		mLabelUrlReciever = labelText.gameObject.AddComponent<LabelUrlReciever>();
		mLabelUrlReciever.Init(OnTapUrl);

		// 受取ボタン
		if( info.mPresentId == 0 ) {
			// 受取不可能
			presentButton.SetActive(false);
			// With a present id of zero only the no-present close button shows; any other id shows
			// the regular close button and the present button.
			closeButtonNoPresent.SetActive(true);
			closeButton.SetActive(false);
		} else {
			// 受取可能
			closeButtonNoPresent.SetActive(false);
			closeButton.SetActive(true);

			if (!info.mIsReceived) {
				// プレゼント未受取
				presentButton.SetActive(true);
			} else {
				// プレゼント受取済み
				presentButton.SetActive(true);
				// A received present keeps its button visible but disables its collider so it
				// can't be tapped again.
				presentButton.GetComponent<BoxCollider>().enabled = false;
			}
		}


		// frameは有効にして、Imageを無効に
		GameObject goFrame = this.gameObject;
		Common.GoSetActive( Common.GoFindChild( goFrame, "TransformObject/Category/News" ), info.mCategory == (int)DataInformation.eCATEGORY.NEWS );
		Common.GoSetActive( Common.GoFindChild( goFrame, "TransformObject/Category/Event" ), info.mCategory == (int)DataInformation.eCATEGORY.EVENT );
		Common.GoSetActive( Common.GoFindChild( goFrame, "TransformObject/Category/Update" ), info.mCategory == (int)DataInformation.eCATEGORY.VERSION_UP );
		Common.GoSetActive( Common.GoFindChild( goFrame, "TransformObject/Category/Maintenance" ), info.mCategory == (int)DataInformation.eCATEGORY.MAINTENANCE );
		Common.GoSetActive( Common.GoFindChild( goFrame, "TransformObject/Category/Failure" ), info.mCategory == (int)DataInformation.eCATEGORY.OBSTACLE );

        //スクロールビューの深さ修正
        UIPanel thisPanel = Common.ComponentFindChild<UIPanel>( this.gameObject, "TransformObject/ScrollView" );
        // The scroll view's panel is drawn one depth above this popup's panel so its content
        // renders over the popup.
        thisPanel.depth = this.GetComponent<UIPanel>().depth + 1;

        m_eState = eState.IDLE;

        // OnClose becomes the back-button handler, and OnClickClose reaches it through
        // PopAndExecute.
        BackButtonDispatcher.Add( OnClose, false );
	}

	public void OnTapUrl(string url)
	{
		Application.OpenURL(url);
	}

    /// <summary>
    /// Once opening finishes, the body label's collider is resized so URL taps match its current
    /// text.
    /// </summary>
    public override void FinishOpen() {
        base.FinishOpen();
        
        // thisをResufaceしたかったのだが・・
        Common.ComponentFindChild<UILabel>( this.gameObject, "TransformObject/ScrollView/TextLabel" ).ResizeCollider();
    }

    /// <summary>
    /// お知らせ内属プレゼント受取処理
    /// </summary>
    public void OnClickPresent() {

        if ( m_eState != eState.IDLE ){
            return;
        }

        // Entries whose present id is not positive, or whose present is already received, are
        // ignored.
        if ( mInfo.mPresentId <= 0 || mInfo.mIsReceived) {
            return;
        }

        // ロックする
        m_eState = eState.REQUEST;

        ConnectionPanel.PlayRequest();
        // Sends the entry's present id with the INFORMATION request type.
        PresentServer.RequestRecievePresent( mInfo.mPresentId, PresentServer.eREQUEST_TYPE.INFORMATION, delegate( string res_str ) {
            ConnectionPanel.PlayFinish();

            // とりわけ特別なものは省き、汎用的効果処理を実施
            if ( BaseServer.IsSuccess( res_str ) ) {
                GameObject obj = Resources.Load<PopupController>( PRESENT_PREFAB ).OpenByChildAndGetInstance();
                obj.GetComponent<PopupPresent>().Init( null );
                // On success the button is disabled, DataInformation records the claim and the
                // list row switches to its received look.
                presentButton.GetComponent<UIButton>().isEnabled = false;
                DataInformation.SetRecieveInfoPresent( mInfo.mId );
                mOptionInformation.SetPresentRecieved();

            } else {
                PopupConnectionError.Open( PopupConnectionError.eType.OK, res_str, null, true );
            }

            // ロック解除
            m_eState = eState.IDLE;
        } );
    }

    /// <summary>
    /// 「やめる」押下時（で消してもらうように変更）
    /// </summary>
    public void OnClickClose() {

        BackButtonDispatcher.PopAndExecute();
    }

    /// <summary>
    /// バックボタン押下時処理
    /// </summary>
    public void OnClose() {

        // While a request is running, OnClose is added back to BackButtonDispatcher and the popup
        // stays open, so a later back press can still close it.
        if ( m_eState != eState.IDLE ) {
            // アイドル時限定
            BackButtonDispatcher.Add( OnClose, false );
            return;
        }

        Close();
    }
    public override void Close() {
        base.Close();
        // Returning the owner to IDLE lets the list accept taps again.
        mPopupOptionInformation.SetNewState( PopupOptionInformation.eState.IDLE );
    }
}
