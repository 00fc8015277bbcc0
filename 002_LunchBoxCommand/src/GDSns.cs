/*
 * Posts a prepared message and image to one of three social services and, when the share place
 * qualifies, asks the server for a share bonus. Init stores the per-service texts, the image path
 * and the place, and maps the place to a present category. Each public Share method logs an
 * analytics event and then calls Share. Share posts the message and, if the user can still get a
 * bonus, sets REQ_WAIT and sends the request. The server callback shows a present popup on success
 * and returns the state to IDLE either way. While REQ_WAIT holds, every further Share call returns
 * before posting.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// GDSns.
/// </summary>
public class GDSns : GMonoBehaviour
{
	/// <summary>
	/// Where the share happened. It selects both the analytics key from GetPlaceKey and the bonus
	/// category chosen in Init.
	/// </summary>
	public enum ePlace
	{
		COOKING,
		LUNCHBOX,
		GACHA,
		HOME,
		DICTIONARY,
		PANEL_FLIP,
		EXTERNAL_COLLABO,
		EVENT_PAGE,
	}

	/// <summary>
	/// Guards Share: only IDLE lets a post through. REQ_WAIT holds from the bonus request until its
	/// server callback runs.
	/// </summary>
	private enum eState
	{
		IDLE,
		GET_GOLD_REQ,
		REQ_WAIT,
	}

	/// <summary>
	/// 唯一のインスタンス.
	/// </summary>
	private static GDSns mInstance;

	/// <summary>
	/// ステート.
	/// </summary>
	private eState m_eState;

	/// <summary>
	/// 投稿するメッセージ.
	/// </summary>
	private string[] m_comment;

	/// <summary>
	/// 投稿する画像のパス(とりあえず).
	/// </summary>
	private string m_imagePath = String.Empty;

	/// <summary>
	/// シェアした場所.
	/// </summary>
	private ePlace mEplace;

	/// <summary>
	/// ボーナス受け取り後に非表示にするオブジェクト.
	/// </summary>
	private GameObject mGoFinishDispoff;

	/// <summary>
	/// Present category sent with the bonus request. Init sets it from the place, and the server
	/// callback resets it to UNKNOWN, so one Init allows at most one bonus request.
	/// </summary>
	private UserPresent.eSHARE_PRESENT_PLACE bonusSharePresentPlace;
    // ===============================================================================
    /// <summary>
    /// プレースのKEYを取得.
    /// </summary>
    /// <returns></returns>
    /// <param name="place"></param>
    private string GetPlaceKey(ePlace place)
	{
		// COOKING has no case of its own and falls through to the default key "CookingGudetama".
		switch(place)
		{
		    case ePlace.LUNCHBOX			: return "LunchBox";
		    case ePlace.GACHA				: return "Gacha";
		    case ePlace.HOME				: return "Home";
		    case ePlace.DICTIONARY			: return "Dictionary";
            case ePlace.PANEL_FLIP          : return "PanelFlip";
            case ePlace.EXTERNAL_COLLABO    : return "ExternalCollabo";
            case ePlace.EVENT_PAGE          : return "EventPage";
            default							: return "CookingGudetama";
        }
    }

    // ===============================================================================
    /// <summary>
    /// 開始時.
    /// </summary>
    void Start()
	{
		// Only the last started instance is kept here; the bonus callback resets the state of the
		// instance that sent the request.
		mInstance = this;
	}

	/// <summary>
	/// 更新.
	/// </summary>
	void Update()
	{
        //一つ前の処理からステートが変わったら、自分のステートも更新されるようにここにかいている
        switch( m_eState )
		{
		case eState.IDLE :
            break;
        
		case eState.REQ_WAIT :
                break;

        default:
            Debug.LogError("そんなステートは無い.");
            break;
        }
    }

    // ===============================================================================
    /// <summary>
    /// 初期化.
    /// </summary>
    /// <param name="text">Text.</param>
    public void Init(string twitterMsg, string facebookMsg, string lineMsg, string _imagePath, ePlace _ePlace, GameObject go_finish_dispoff = null)
	{
        // Must run before any Share call, because Share indexes m_comment, which stays null until
        // the array below is created.
        mEplace = _ePlace;
        m_imagePath = _imagePath;
        m_eState = eState.IDLE;
        mGoFinishDispoff = go_finish_dispoff;

        // GACHA and DICTIONARY land in default as UNKNOWN, so shares from those places post but
        // never ask the server for a bonus.
        switch( mEplace )
        {
        case ePlace.HOME:
            bonusSharePresentPlace = UserPresent.eSHARE_PRESENT_PLACE.ROOM_SHARE;
            break;

        case ePlace.LUNCHBOX:
            bonusSharePresentPlace = UserPresent.eSHARE_PRESENT_PLACE.LUNCHBOX_SHARE;
            break;

        case ePlace.COOKING:
            bonusSharePresentPlace = UserPresent.eSHARE_PRESENT_PLACE.COOKING_SHARE;
            break;

        case ePlace.PANEL_FLIP:
            bonusSharePresentPlace = UserPresent.eSHARE_PRESENT_PLACE.PANEL_FLIP_SHARE;
            break;

        case ePlace.EXTERNAL_COLLABO:
            bonusSharePresentPlace = UserPresent.eSHARE_PRESENT_PLACE.EXTERNAL_COLLABO_SHARE;
            break;

        case ePlace.EVENT_PAGE:
            bonusSharePresentPlace = UserPresent.eSHARE_PRESENT_PLACE.EVENT_PAGE_SHARE;
            break;

        default:
            bonusSharePresentPlace = UserPresent.eSHARE_PRESENT_PLACE.UNKNOWN;
            break;
        }

        // The array has three slots and is indexed by the service type cast to int, so TW, FB and
        // LINE must each have an integer value from 0 to 2.
        m_comment = new string[3];
		m_comment[(int)SocialConnector.ServiceType.TW]			= twitterMsg;
		m_comment[(int)SocialConnector.ServiceType.FB]			= facebookMsg;
		m_comment[(int)SocialConnector.ServiceType.LINE]		= lineMsg;
	}

	/// <summary>
	/// Facebookシェア.
	/// </summary>
	public void ShareFacebook()
	{
		/// TapJoy測定 => 
		string key = this.GetPlaceKey(mEplace);
		// The analytics event is sent before Share, so it is logged even when Share returns early
		// because a bonus request is pending. The same holds in the other two share methods.
		TapJoyHelper.TrackEvent(key, "Share", "Sns_FaceBook", String.Empty);
		/// TapJoy測定 <= 

		Share( SocialConnector.ServiceType.FB );
	}

	/// <summary>
	/// Twitterシェア.
	/// </summary>
	public void ShareTwitter()
	{
		/// TapJoy測定 => 
		string key = this.GetPlaceKey(mEplace);
		TapJoyHelper.TrackEvent(key, "Share", "Sns_Twitter", String.Empty);
		/// TapJoy測定 <= 

		Share( SocialConnector.ServiceType.TW );
	}

	/// <summary>
	/// LINEシェア.
	/// </summary>
	public void ShareLINE()
	{
		/// TapJoy測定 => 
		string key = this.GetPlaceKey(mEplace);
		TapJoyHelper.TrackEvent(key, "Share", "Sns_Line", String.Empty);
		/// TapJoy測定 <= 

		Share( SocialConnector.ServiceType.LINE );
	}

	// ===============================================================================
	//本文とか編集せずとりあえず投稿するだけ
	private void Share( SocialConnector.ServiceType type )
	{
		// Blocks both the post and a second bonus request while REQ_WAIT holds.
		if( m_eState != eState.IDLE )
		{
			return;
		}

		// SNSに投稿しにいく.
		SocialConnector.PostMessage( type, m_comment[(int)type], "", m_imagePath );

		// もうシェアボーナス配ってる時間がない感じ.
		if( g2User.IsGetShareBouns(mEplace) == false )
		{
			// When no bonus can be received, the post has still been made and the state stays
			// IDLE, so the next share goes through at once.
			return;
		}

        // 爆速でここに来るなら、Dispatcherの使用を考える感じ.
        m_eState = eState.REQ_WAIT;

		// ボーナス受け取りリクエスト.
		switch (this.bonusSharePresentPlace)
		{
		// Every known category reaches RequestShareBonusCheck. UNKNOWN, set for GACHA or
		// DICTIONARY or after an earlier callback, drops back to IDLE in default.
		case UserPresent.eSHARE_PRESENT_PLACE.ROOM_SHARE:
		case UserPresent.eSHARE_PRESENT_PLACE.LUNCHBOX_SHARE:
		case UserPresent.eSHARE_PRESENT_PLACE.COOKING_SHARE:
		case UserPresent.eSHARE_PRESENT_PLACE.PANEL_FLIP_SHARE:
		case UserPresent.eSHARE_PRESENT_PLACE.EXTERNAL_COLLABO_SHARE:
		case UserPresent.eSHARE_PRESENT_PLACE.EVENT_PAGE_SHARE:
			this.RequestShareBonusCheck ();
			break;

		default:
			// ここは、ほぼ通らないはず.
			m_eState = eState.IDLE;
			break;
		}
	}

	/// <summary>
	/// シェアボーナスプレゼント申請を行う.
	/// </summary>
	private void RequestShareBonusCheck()
	{
		// Repeats the category check made by Share, so a call with UNKNOWN returns to IDLE without
		// contacting the server.
		if( bonusSharePresentPlace != UserPresent.eSHARE_PRESENT_PLACE.LUNCHBOX_SHARE &&
		    bonusSharePresentPlace != UserPresent.eSHARE_PRESENT_PLACE.COOKING_SHARE &&
		    bonusSharePresentPlace != UserPresent.eSHARE_PRESENT_PLACE.PANEL_FLIP_SHARE &&
		    bonusSharePresentPlace != UserPresent.eSHARE_PRESENT_PLACE.EXTERNAL_COLLABO_SHARE &&
		    bonusSharePresentPlace != UserPresent.eSHARE_PRESENT_PLACE.EVENT_PAGE_SHARE &&
		    bonusSharePresentPlace != UserPresent.eSHARE_PRESENT_PLACE.ROOM_SHARE
		)
		{
			this.m_eState = GDSns.eState.IDLE;
			return;
		}

		// コネクションパネルを出す.
		ConnectionPanel.PlayRequest();

		// サーバーに当日、気にせず、受け取ってもらって、Present数が１以上のやつはOKしよ.
		PresentServer.RequestSharePresent ( bonusSharePresentPlace, (string res_str)=>
		  {
			  // ローディング解除.
			  ConnectionPanel.PlayFinish();

			  // On failure no popup is shown and mGoFinishDispoff stays visible, but the reset
			  // lines after this block still run.
			  if( BaseServer.IsSuccess(res_str) == true )
			  {
                  // サーバからのデータ返り値を確認して、ポップアップを表示.
                  if (PresentServer.IsGetPresent())
                  {
                      // The popup opens only when the server reports a granted present. A success
                      // with no present just hides the object below.
                      GameObject pop_obj = Resources.Load<PopupPresent>("Panels/PopupPresent").OpenByChildAndGetInstance();
                      pop_obj.GetComponent<PopupPresent>().Init(null);
                  }

                  // The bool cast uses Unity's object test, which is false for null and for a
                  // destroyed object, so an omitted or already destroyed target is skipped.
                  if ((bool)mGoFinishDispoff)
                  {
                      Common.GoSetActive(mGoFinishDispoff, false);
                  }
              }

			  // Runs for success and failure alike, so the state leaves REQ_WAIT once the callback
			  // fires. Clearing the category means later shares before the next Init post without
			  // requesting a bonus.
			  bonusSharePresentPlace = UserPresent.eSHARE_PRESENT_PLACE.UNKNOWN;
			  this.m_eState = GDSns.eState.IDLE;
		  });
	}
}
