/*
 * Announces a silver-to-gold egg exchange. Init fills the texts and item icons from static data
 * and sends the exchange request. The state stays SERVER_WAIT until a successful reply, so
 * IsFinishLoad returns false and the back button is ignored. Closing restores the saved back-key
 * flag, then checks for another announcement.
 */
using UnityEngine;

//交換レート公告ポップアップ
public class PopupAnnounceExSilverEgg : PopupController
{
	bool bBackKeyEnable = false;

	UILabel mTitle;
	UILabel title
	{
		get {
			if( mTitle == null ){
				mTitle = transform.FindChild ("TransformObject/LabelTitle").GetComponent<UILabel>();
			}
			return mTitle;
		}
	}

	UILabel mSubTitle;
	UILabel subTitle
	{
		get {
			if( mSubTitle == null ){
				mSubTitle = transform.FindChild ("TransformObject/LabelSubTitle").GetComponent<UILabel>();
			}
			return mSubTitle;
		}
	}

	UILabel mExplain;
	UILabel explain
	{
		get {
			if( mExplain == null ){
				mExplain = transform.FindChild ("TransformObject/Explain/LabelExplain").GetComponent<UILabel>();
			}
			return mExplain;
		}
	}



	Transform mItemParent;
	Transform itemParent
	{
		get {
			if( mItemParent == null ){
				mItemParent = transform.FindChild ("TransformObject/Item");
			}
			return mItemParent;
		}
	}

	UserAnnounce.eAnnouncePlace mPlace;

	public override void StartOpenAnimation ()
	{
		base.StartOpenAnimation ();
		globalObject.soundManager.PlaySE( SoundManager.eSEName.MaxComboSuccess.ToString() );
	}

	public void Init( CacheSave.eAnnounceType type, int id, int num, UserAnnounce.eAnnouncePlace place )
	{
		mPlace = place;
		// Saved so DestroySelf can restore the global flag after FinishOpen forces it on.
		bBackKeyEnable = BackButtonDispatcher.bTempoTemporarilyEffective;
		BackButtonDispatcher.Add( Close, false );

		DataItem.Data beforeItem = DataItem.GetItemDataById( DataItem.ITEM_ID_SILVER_EGG );
		DataItem.Data item = DataItem.GetItemDataById( DataItem.ITEM_ID_GOLD_EGG );

		s_announce_text.Record record = null;
		UISprite BeforeItemSprite = Common.ComponentFindChild<UISprite> (this.gameObject, "TransformObject/Items/BeforItem");
		UISprite ItemSprite = Common.ComponentFindChild<UISprite> (this.gameObject, "TransformObject/Items/AfterItem");
		globalObject.atlases.SetItemIconSprite (BeforeItemSprite, beforeItem.mId);
		globalObject.atlases.SetItemIconSprite (ItemSprite, item.mId);
		int textID = StaticDataLoader.GetAnnounceTextIdByCategoryId( (int)type );
		record = StaticDataLoader.GetAnnounceText( textID );
		if( record != null )
		{
			this.title.text = record.title;
			// The literal string NULL marks a missing subtitle; the subtitle label is activated
			// only when one exists.
			if(record.sub_title != "NULL" )
			{
				subTitle.text = string.Format(record.sub_title, beforeItem.mName, item.mName);
				this.subTitle.gameObject.SetActive(true);
			}
			// Integer division rounds the silver count down to whole exchange units: with num 25
			// and id 10 the text shows 20 silver eggs for 2 gold eggs.
			explain.text = string.Format (record.text, beforeItem.mName, num/id*id, item.mName, num/id);
		}

		ConnectionPanel.PlayRequest();
		JewelServer.RequestShilverEggExchange( ReqExchangeShilverEggFinish );
		// Set after sending; the callback moves it to IDLE only on success.
		mState = eState.SERVER_WAIT;
	}

	void ReqExchangeShilverEggFinish( string res_str )
	{
		ConnectionPanel.PlayFinish();
		if( BaseServer.IsSuccess( res_str ) )
		{
			mState = eState.IDLE;
		}
		else
		{
			// Every result of the error popup resends the request with the same callback, so the
			// state stays SERVER_WAIT until a success.
			PopupConnectionError.Open (PopupConnectionError.eType.RETRY, res_str, delegate(PopupConnectionError.eResult arg0, PopupConnectionError arg1) {

				JewelServer.RequestShilverEggExchange( ReqExchangeShilverEggFinish );

			}, true);
		}
	}

	protected override bool IsFinishLoad()
	{
		return mState == eState.IDLE;
	}

	public override void DestroySelf ()
	{
		BackButtonDispatcher.bTempoTemporarilyEffective = bBackKeyEnable;

		base.DestroySelf ();
		// Runs after base teardown, passing the place given to Init.
		globalObject.userAnnounce.CheckPopupAnnounce( mPlace );
	}

	public void OnClickBackButton()
	{
        // Ignores taps while waiting on the server or once closing has started, so the dispatcher
        // is popped only once.
        if(mState != eState.IDLE )
        {
            return;
        }
		mState = eState.CLOSE;
		BackButtonDispatcher.PopAndExecute ();

	}

	public override void FinishOpen ()
	{
		base.FinishOpen ();
		BackButtonDispatcher.bTempoTemporarilyEffective = true;
		HeaderAccessor.header.UpdateHeader();
	}

	eState mState = eState.INIT;
	enum eState
	{
		INIT = 0,
		IDLE,
		CLOSE,
		SERVER_WAIT,
	}
}
