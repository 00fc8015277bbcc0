/*
 * Queues announcement popups in memory and shows them one at a time for the home, discover or shop
 * screen. ReserveAnnounce adds a type and id unless the cache save already records it or it is
 * already queued. CheckPopupAnnounce then pops the first queued entry in that screen's category
 * order, records most types in the cache save and opens the matching popup prefab. When a check
 * finds nothing, isAnnounceOpen drops to false, and the close callback registered with
 * SetOnClosePopupAnnounce runs once and is cleared.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UserAnnounce : GMonoBehaviour {

	public delegate void OnClose( );
	/// <summary>
	/// Callback run by CheckPopupAnnounce the first time a check opens nothing. It is cleared after
	/// it runs, so it must be set again for the next round.
	/// </summary>
	private OnClose mOnClose = null;
	/// <summary>
	/// Set true by every Open method and set false only when a Check method finds nothing queued,
	/// so it stays true after a popup closes until the next check.
	/// </summary>
	private bool isAnnounceOpen = false;
	/// <summary>
	/// Pending announcements in reservation order; PopAnnounce takes the earliest entry of a given
	/// type.
	/// </summary>
	private List<Announce> mReserveAnnounceList = new List< Announce >();

    /// <summary>
	/// ポップアップの状態取得
	/// </summary>
	/// <returns><c>true</c> if this instance is announce; otherwise, <c>false</c>.</returns>
	public bool IsAnnounce()
	{
		return isAnnounceOpen;
	}
	/// <summary>
	/// Queue entry: type and id from the base class, plus mNum, a count that defaults to 1 and
	/// reaches only the generic and silver egg exchange popups.
	/// </summary>
	private class Announce : CacheSave.Data.Announce
	{
		public int mNum;

		public Announce (CacheSave.eAnnounceType type, int id, int num = 1)
		{
            mType = type;
			mId = id;
			mNum = num;
		}
	}

	/// <summary>
	/// どこでやるかタイプ
	/// </summary>
	public enum eAnnouncePlace
	{
		HOME		,
		DISCOVER	,
		SHOP		,
		UNKNOWN		,
	}

    /// <summary>
    /// ポップアップを出す順番
    /// </summary>
    static CacheSave.eAnnounceType[] mPopupDiscoverCategories = new CacheSave.eAnnounceType[]{
		CacheSave.eAnnounceType.GET_ITEM				,
		CacheSave.eAnnounceType.EGG_LEVELUP				,
		CacheSave.eAnnounceType.SILVER_COMPLETE			,
		CacheSave.eAnnounceType.COOK_WARE				,
		CacheSave.eAnnounceType.GET_RECIPE				,
		CacheSave.eAnnounceType.ACHIEVEMENT_CLEAR		,
		CacheSave.eAnnounceType.DAILY_ACHIEVEMENT_OPEN	,
        CacheSave.eAnnounceType.DAILY_ACHIEVEMENT_CLEAR,
        CacheSave.eAnnounceType.SECRET_EGG				,
		CacheSave.eAnnounceType.GET_LUNCH_BOX			,
		CacheSave.eAnnounceType.SILVER_EGG_EXCHANGE	,
		CacheSave.eAnnounceType.SYSTEM_OPEN				,
		CacheSave.eAnnounceType.CLEAR_LINK_FOUNDATION	,
		CacheSave.eAnnounceType.SHOP_OPEN				,
	};
	/// <summary>
	/// GET_ITEM, EGG_LEVELUP, SILVER_COMPLETE, DAILY_ACHIEVEMENT_OPEN and SHOP_OPEN are absent from
	/// the home order. Such entries stay queued until a discover check, or for SHOP_OPEN a shop
	/// check.
	/// </summary>
	static CacheSave.eAnnounceType[] mPopupHomeCategories = new CacheSave.eAnnounceType[]{
		CacheSave.eAnnounceType.SYSTEM_OPEN				,
		CacheSave.eAnnounceType.COOK_WARE				,
		CacheSave.eAnnounceType.GET_RECIPE				,
		CacheSave.eAnnounceType.GET_LUNCH_BOX			,
		CacheSave.eAnnounceType.ACHIEVEMENT_CLEAR		,
		CacheSave.eAnnounceType.DAILY_ACHIEVEMENT_CLEAR	,
		CacheSave.eAnnounceType.SECRET_EGG				,
		CacheSave.eAnnounceType.SILVER_EGG_EXCHANGE		,
		CacheSave.eAnnounceType.CLEAR_LINK_FOUNDATION	,
	};

	public bool IsReserved( CacheSave.eAnnounceType type , int id )
	{
		// Matches on both type and id, so the same id under another type counts as a separate
		// entry.
		Announce ad = mReserveAnnounceList.Find ( a => a.mType == type && a.mId == id );
		if(ad == null)
			return false;
		else
			return true;
	}

	/// <summary>
	/// ポップアップを記録する
	/// </summary>
	/// <param name="id">Identifier.</param>
	public bool ReserveAnnounce( CacheSave.eAnnounceType type , int id = 0, int num = 1)
	{
		// Refused when the cache save already marks this type and id as announced, or when it is
		// already queued. Returns true only when a new entry was added.
		if (globalObject.cacheSave.IsAnnounce (type, id))
		{
			return false;
		}
				
		if (IsReserved (type, id))
		{
			return false;
		}

		mReserveAnnounceList.Add( new Announce( type , id , num ));

		return true;
	}

    private Announce PopAnnounce( CacheSave.eAnnounceType type) {
		
        List<Announce> announce = mReserveAnnounceList.FindAll( ad => ad.mType == type );

        if( announce == null || announce.Count == 0 ) {
            return null;
        }

		// FindAll keeps list order, so the oldest reservation of this type comes out first.
		Announce result = announce[0];
		mReserveAnnounceList.Remove( result );

		// GET_ITEM and SILVER_EGG_EXCHANGE entries are popped without ever being passed to
		// AddAnnounce.
		if( result.mType != CacheSave.eAnnounceType.GET_ITEM &&
			result.mType != CacheSave.eAnnounceType.SILVER_EGG_EXCHANGE )
		{
			//思い出した時に空かないように取得は、アイテム自体が残っているかで
			//見ているので、フラグは管理できない
			if (globalObject.cacheSave.AddAnnounce (result.mType, result.mId))
			{
				globalObject.cacheSave.ReqSaveLocal ();
			}
		}
		return result;
	}

	private bool CheckPopupAnnounceShop( eAnnouncePlace place )
	{
		Announce announce = PopAnnounce(CacheSave.eAnnounceType.SHOP_OPEN);
		if( announce != null )
		{
			OpenPopupAnnounceShop(CacheSave.eAnnounceType.SHOP_OPEN, announce.mId, place);
			return true;
		}

		isAnnounceOpen = false;
		return false;
	}

	/// <summary>
	/// 図鑑のポップアップ
	/// </summary>
	/// <returns><c>true</c>, if announce discover was checked, <c>false</c> otherwise.</returns>
	private bool CheckPopupAnnounceDiscover( eAnnouncePlace place )
	{
		// Walks the categories in priority order and opens only the first queued entry found, so
		// each call shows at most one popup. For example, with a GET_RECIPE and a GET_ITEM queued,
		// GET_ITEM opens first and GET_RECIPE waits for a later call.
		foreach( var category in mPopupDiscoverCategories )
		{
			Announce announce = PopAnnounce( category );
			if( announce != null )
			{
				switch( category )
				{
				case CacheSave.eAnnounceType.GET_LUNCH_BOX:
						OpenPopupAnnounceGet( category, announce.mId, place );
						break;

				case CacheSave.eAnnounceType.ACHIEVEMENT_CLEAR:
				case CacheSave.eAnnounceType.DAILY_ACHIEVEMENT_CLEAR:
					OpenPopupAnnounceAchievement( category, announce.mId, place );
					break;

				case CacheSave.eAnnounceType.SILVER_EGG_EXCHANGE:
					OpenPopupAnnounceExSilverEgg( category, announce.mId, announce.mNum, place );
					break;

				case CacheSave.eAnnounceType.SHOP_OPEN:
					OpenPopupAnnounceShop( category, announce.mId, place );
						break;

				default:
					OpenPopupAnnounce( category, announce.mId, announce.mNum, place );
					break;
				}
				return true;
			}
		}

		// Nothing is left for this screen, so the open state is cleared.
		isAnnounceOpen = false;
		return false;
	}
	/// <summary>
	/// ホーム画面のポップアップ
	/// </summary>
	/// <returns><c>true</c>, if announce home was checked, <c>false</c> otherwise.</returns>
	private bool CheckPopupAnnounceHome( eAnnouncePlace place )
	{
		// Same one-popup-per-call walk as the discover check, over the home order. SHOP_OPEN has
		// no case here because the home list never yields it.
		foreach( var category in mPopupHomeCategories )
		{
			Announce announce = PopAnnounce( category );
			if( announce != null )
			{
				switch( category )
				{
				case CacheSave.eAnnounceType.GET_LUNCH_BOX:
					OpenPopupAnnounceGet( category, announce.mId, place );
					break;

				case CacheSave.eAnnounceType.ACHIEVEMENT_CLEAR:
				case CacheSave.eAnnounceType.DAILY_ACHIEVEMENT_CLEAR:
					OpenPopupAnnounceAchievement( category, announce.mId, place );
					break;

				case CacheSave.eAnnounceType.SILVER_EGG_EXCHANGE:
					OpenPopupAnnounceExSilverEgg( category, announce.mId, announce.mNum, place );
					break;

				default:
					OpenPopupAnnounce( category, announce.mId, announce.mNum, place );
					break;
				}
				return true;
			}
		}
		isAnnounceOpen = false;
		return false;
	}

	/// <summary>
	/// ポップアップを開く
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="id">Identifier.</param>
	private void OpenPopupAnnounce( CacheSave.eAnnounceType type, int id, int num, eAnnouncePlace place )
	{
		isAnnounceOpen = true;
		// Loads the prefab from Resources, opens an instance and passes the entry to it. The other
		// Open methods differ only in prefab and Init arguments.
		GameObject nowPopup	= Resources.Load<PopupAnnounce>( "Panels/PopupAnnounce" ).OpenByChildAndGetInstance();
		PopupAnnounce popup = nowPopup.GetComponent<PopupAnnounce>();
		popup.Init( type, id, num, place );
	}

	/// <summary>
	/// ポップアップを開く
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="id">Identifier.</param>
	private void OpenPopupAnnounceExSilverEgg( CacheSave.eAnnounceType type, int id, int num, eAnnouncePlace place )
	{
		isAnnounceOpen = true;

		GameObject nowPopup	= Resources.Load<PopupAnnounceExSilverEgg>( "Panels/PopupAnnounceExSilverEgg" ).OpenByChildAndGetInstance();
		PopupAnnounceExSilverEgg popup = nowPopup.GetComponent<PopupAnnounceExSilverEgg>();
		popup.Init( type, id, num, place );
	}

	private void OpenPopupAnnounceGet( CacheSave.eAnnounceType type, int id, eAnnouncePlace place )
	{
		isAnnounceOpen = true;

		GameObject nowPopup = Resources.Load<PopupAnnounceGetLunchBoxObject>( "Panels/PopupAnnounceGetLunchBoxObject" ).OpenByChildAndGetInstance();
		PopupAnnounceGetLunchBoxObject popup = nowPopup.GetComponent<PopupAnnounceGetLunchBoxObject>();
		popup.Init( type, id, place );
	}

	private void OpenPopupAnnounceAchievement( CacheSave.eAnnounceType type, int id, eAnnouncePlace place )
	{
		isAnnounceOpen = true;

		// Loaded as PopupController, but the instance must carry a PopupAnnounceAchievement
		// component for Init.
		GameObject nowPopup =  Resources.Load<PopupController>( "Panels/PopupAnnounceAchievement" ).OpenByChildAndGetInstance();
		PopupAnnounceAchievement popup = nowPopup.GetComponent<PopupAnnounceAchievement>();
		popup.Init( type, id, place );
	}

	private void OpenPopupAnnounceShop( CacheSave.eAnnounceType type, int id, eAnnouncePlace place )
	{
		isAnnounceOpen = true;

		GameObject nowPopup =  Resources.Load<PopupAnnounceShop>( "Panels/PopupAnnounceShop" ).OpenByChildAndGetInstance();
		PopupAnnounceShop popup = nowPopup.GetComponent<PopupAnnounceShop>();
		popup.Init( type, id, place );
	}

	public void SetOnClosePopupAnnounce( OnClose _onclose )
	{
		mOnClose = _onclose;
	}

	/// <summary>
	/// Routes to the checker for place. UNKNOWN matches no case, so it returns false and fires the
	/// close callback without touching isAnnounceOpen.
	/// </summary>
	public bool CheckPopupAnnounce( eAnnouncePlace place )
	{
        bool bReturn = false;

		switch( place )
		{
		case eAnnouncePlace.DISCOVER:
            bReturn = CheckPopupAnnounceDiscover( place );
			break;

		case eAnnouncePlace.HOME:
			bReturn = CheckPopupAnnounceHome( place );
			break;

		case eAnnouncePlace.SHOP:
			bReturn = CheckPopupAnnounceShop( place );
			break;
		}

		if ( ! bReturn && mOnClose != null )
		{
			mOnClose();
			mOnClose = null;
		}

		return bReturn;
	}
}
