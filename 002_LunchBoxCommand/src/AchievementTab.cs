/*
 * Builds and pages one achievement tab. Init creates a slot prefab under the grid for each
 * achievement that matches the tab's category and is inside its date window, then sorts the slots
 * by the sort type that all tabs share. Sort orders the slot list, saves the type to the local
 * cache, renames the slots in order and calls PageShift. PageShift turns on only the up to twenty
 * slots of the current page and updates the manager's page label. The page buttons wrap around at
 * both ends, and the daily tab rewrites its time-left label every frame. Init must run before any
 * other call, since it sets the slot list and the manager.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementTab : GMonoBehaviour
{
	/// <summary>
	/// Direction of the current sort; it is INVALID only until the first Sort, which then chooses
	/// ASC.
	/// </summary>
	private enum eSortState
	{
		INVALID,
		ASC,
		DESC,
	}
	/// <summary>
	/// NUMBER, CATEGORY and PERCENTAGE double as indexes into mStrGoSorts, so their order must
	/// match that array.
	/// </summary>
	public enum eSortType
	{
		INVALID,
		NUMBER,
		CATEGORY,
		PERCENTAGE,
	}

	const int PAGE_ITEM_MAX = 20;

	/// <summary>
	/// Paths of each sort button's selected marker, indexed by eSortType; entry 0 is null because
	/// INVALID has no button.
	/// </summary>
	private string[] mStrGoSorts = { null,
		"Sorts/ButtonNumber/Button/Selected",
		"Sorts/ButtonName/Button/Selected",
		"Sorts/ButtonAchieve/Button/Selected",
	};

	private UIScrollView	mScrollView		= null;
	private UIGrid			mGrid			= null;
	private UIScrollBar		mScrollBar		= null;

	private UILabel mLimitDate = null;
    
    private eSortState								mCurrentSortState		= eSortState.INVALID;
	private List<AchievementSlot> 					mAchievementSlotList	= null;	// 表示対象ソート済みアチーブスロットリスト
	private AchievementManager						mManager				= null;
	/// <summary>
	/// Holds MAX until Init stores the real tab; CreateSlotList filters the data by this value.
	/// </summary>
	private AchievementManager.eTab					mCurrentTab				= AchievementManager.eTab.MAX;
	/// <summary>
	/// Page count for the slot list, computed in CreateSlotList; mCurrentPage is a zero-based index
	/// into it.
	/// </summary>
	private int 			mPageMax		= 0;
	private int 			mCurrentPage	= 0;	

	// アチーブメントの数
	private int 			mAchieveCountMax 	= 0;	// アチーブメントの数
	private int 			mClearAchieveCount 	= 0;	// クリアしたアチーブメントの数

	// プロパティ
	private UIScrollView	scrollView{get{ if( mScrollView == null ){ mScrollView = Common.ComponentFindChild< UIScrollView >( this.gameObject, "ScrollView" );	}return mScrollView;}}
	/// <summary>
	/// Each accessor looks up its child component on first use and keeps it in the backing field
	/// after that.
	/// </summary>
	private UIGrid			grid	{get{ if( mGrid == null ){ mGrid = Common.ComponentFindChild< UIGrid >( this.gameObject, "ScrollView/Grid" );		}return mGrid;}}
	private UIScrollBar		scrollBar{get{ if( mScrollBar == null ){ mScrollBar = Common.ComponentFindChild< UIScrollBar >( this.gameObject, "ScrollBar" );	}return mScrollBar;}}
	
	// 本日の残り日時
	private UILabel limitDate{get{ if( mLimitDate == null ){ mLimitDate = Common.ComponentFindChild< UILabel >( this.gameObject, "Limit/Value" );	}return mLimitDate;}}
	
	// 現在のソートタイプ（複数タブでシェアする）
	private static eSortType mCurrentSortType = eSortType.NUMBER;
    /// <summary>
    /// The field is static, so a sort chosen in one tab becomes the starting sort for every tab
    /// initialised later.
    /// </summary>
    public static eSortType CurrentSortType
    {
		get
		{
			return mCurrentSortType;
		}
		set
		{
			mCurrentSortType = value;
		}
    }

	
	//================================================================================
	//================================================================================

	//--------------------------------------------------------------------------------
	public void Init( AchievementManager manager, List< DataAchieve.Data > achievementItemDatas, AchievementManager.eTab _tab )
	{
		mManager = manager;
		mCurrentTab = _tab;
		
		// スロットリストを作る
		CreateSlotList( achievementItemDatas );
		
		// 空要素を置く（これがないと、ソートをかけた時にちょっとレイアウトがおかしくなる。）
		GameObject emptyGo = Common.GoFindChild( this.gameObject, "ScrollView/Grid/End_Empty" );
		// The end element is named with the unfiltered data count in four digits. The slot count
		// can't exceed that count, so this name compares after every slot name that
		// RenameAndResetPosition assigns (0000 up to count-1).
		emptyGo.name = achievementItemDatas.Count.ToString( "D4" );

		// リフレッシュ時に保持しているソートタイプでソートする
		// このソートはスロットを作り直した時のソートと一緒。レンダリングもされない
		eSortType sortType = mCurrentSortType;
		// Clearing the stored type first makes Sort treat the saved type as new, so the tab always
		// opens in ASC order instead of toggling to DESC.
		mCurrentSortType = eSortType.INVALID;
		Sort( sortType );
	}
	
	// スロットリストを作る
	//--------------------------------------------------------------------------------
	private void CreateSlotList( List< DataAchieve.Data > achievementItemDatas )
	{
		// アチーブメントの数
		mAchieveCountMax = 0;

		// クリアしたアチーブメントの数
		mClearAchieveCount = 0;
		
		// アチーブメントスロットリストを作る
		mAchievementSlotList = new List< AchievementSlot >();
		
		// The USUALLY and DAILY tabs skip data of any other category; any other tab takes every
		// category.
		foreach( DataAchieve.Data achievementData in achievementItemDatas )
		{
			switch( mCurrentTab )
			{
				case AchievementManager.eTab.USUALLY:	// 通常
				{
					if( achievementData.mCategory != ( int )DataAchieve.eACHIEVE_CATEGORY.NORMAL )
					{
						continue;
					}
					break;
				}
				case AchievementManager.eTab.DAILY:		// 日替わり
				{
					if( achievementData.mCategory != ( int )DataAchieve.eACHIEVE_CATEGORY.DAILY )
					{
						continue;
					}
					break;
				}
			}
			
			// 開始時間以降か
			if( ( achievementData.mFromDate != 0 ) && ( Common.GetDateTime( achievementData.mFromDate ) >= GameCtrl.GetNowDateTime() ) )
			{
				// A nonzero start date must be strictly before now; a start date of zero means no
				// start limit.
				continue;
			}
			
			// 終了時間前か
			if( ( achievementData.mToDate != 0 ) && ( Common.GetDateTime( achievementData.mToDate ) <= GameCtrl.GetNowDateTime() ) )
			{
				// A nonzero end date must be strictly after now, so an item that ends exactly now
				// is dropped; zero means no end limit.
				continue;
			}
			
			// アチーブメントの数
			mAchieveCountMax++;
			
			// アチーブメントスロットを作る
			GameObject go = Common.GoLoadPrefab( this.grid.gameObject, "Scenes/Achievement/AchievementSlot", Common.eUserLayer.MAIN_2D );
			AchievementSlot slot = go.GetComponent< AchievementSlot >();
			slot.Init( mManager, achievementData );
			mAchievementSlotList.Add( slot );

			// クリアしたアチーブメントの数
			if( slot.IsClear() == true )
			{
				// The clear count uses the slot's own IsClear, read right after slot Init has
				// filled it.
				mClearAchieveCount++;
			}
		}
			
		// スクロールビューを初期位置に
		scrollView.ResetPosition();
		
		// ページカウント初期化という名の造語
		mPageMax = ( int )Mathf.Ceil( mAchievementSlotList.Count / ( float )PAGE_ITEM_MAX );
		// Rebuilding the list always returns the view to the first page.
		mCurrentPage = 0;
	}

	//--------------------------------------------------------------------------------
	/** <pre>
	 * -Override-
	 * ビルトインスクリプト
	 * </pre>*/
	private void Update()
	{
		// 本日の残り「残り 12 : 34」
		if( mCurrentTab == AchievementManager.eTab.DAILY )
		{
			System.DateTime dateTimeNow = GameCtrl.GetNowDateTime();
			// The target is 04:00 of the next calendar day. At 22:30 the span is 5 h 30 min,
			// passed as hours and minutes to the localised format text.
			System.DateTime dateTimeCh = new System.DateTime( dateTimeNow.Year, dateTimeNow.Month, dateTimeNow.Day, 4, 0, 0 ).AddDays( 1 );
			System.TimeSpan dateTimeSt = dateTimeCh - dateTimeNow;
			limitDate.text = string.Format( StaticDataLoader.GetCommonTextByKey( "daily_achieve_finish_time" ), dateTimeSt.Hours, dateTimeSt.Minutes );
		}
	}
	
	//--------------------------------------------------------------------------------
	private void PageShift()
	{
		int startIndex;
		int itemNum;
		// Example: with 45 slots, page 2 gives startIndex 40 and itemNum 5.
		GetPageItemIndex( mCurrentPage, PAGE_ITEM_MAX, mAchievementSlotList.Count, out startIndex, out itemNum );

		// Every slot is visited, so slots of other pages are switched off as well as the new page
		// switched on.
		for( int i = 0; i < mAchievementSlotList.Count; ++i )
		{
			if(     ( startIndex <= i )
			    &&  ( i < startIndex + itemNum ) )
			{
				mAchievementSlotList[ i ].gameObject.SetActive( true );
			}else{
				mAchievementSlotList[ i ].gameObject.SetActive( false );
			}
		}

		// ページ書き換え
		mManager.SetPageNumLabel( mCurrentPage + 1, mPageMax );

		// レイアウト修正
		grid.Reposition();

		// スクロールを一番上に
		scrollBar.value = 0;
	}
	
	//--------------------------------------------------------------------------------
	// 連番をつけ直して表示のためページシフトする。ソート時かリフレッシュ時のみ利用可
	public void RenameAndResetPosition()
	{
		// 連番をつけ直す
		for( int i = 0; i < mAchievementSlotList.Count; ++i )
		{
			// Names are zero-padded indexes in sorted list order, so their string order equals the
			// list order.
			mAchievementSlotList[ i ].name = i.ToString( "D4" );
		}

		// ページシフト
		PageShift();
	}
	
	// ソートした時の表示を反映させる
	private void reflectSortType( eSortType sort_type )
	{
		// The loop starts at 1 to skip the null INVALID entry. Only the marker whose index equals
		// sort_type is shown, so INVALID hides all three.
		for( int i = 1; i < mStrGoSorts.Length; i++ )
		{
			Common.GoSetActive( Common.GoFindChild (this.gameObject, mStrGoSorts [ i ]), i == ( int )sort_type );
		}
	}
	
	//--------------------------------------------------------------------------------
	// ソート
	private void Sort( eSortType sortType )
	{
		// 前回ソートタイプと、一緒の場合は、交替。違う場合はASC
		if( sortType == mCurrentSortType )
		{
			if( mCurrentSortState == eSortState.ASC )
			{
				mCurrentSortState = eSortState.DESC;
			}else{
				mCurrentSortState = eSortState.ASC;
			}
		}else{
			// Every Init call reaches this branch, because Init clears mCurrentSortType just
			// before calling Sort.
			mCurrentSortState = eSortState.ASC;
		}
		
		// ソート
		switch( sortType )
		{
			case eSortType.NUMBER:
			// INVALID and any other value fall back to number order.
			default:
			{
				if( mCurrentSortState == eSortState.ASC )
				{
					mAchievementSlotList.Sort( AchievementSlot.CompareByNumberAsc );
				}else{
					mAchievementSlotList.Sort( AchievementSlot.CompareByNumberDesc );
				}
				break;
			}
			case eSortType.CATEGORY:
			{
				if( mCurrentSortState == eSortState.ASC )
				{
					mAchievementSlotList.Sort( AchievementSlot.CompareByCategoryAsc );
				}else{
					mAchievementSlotList.Sort( AchievementSlot.CompareByCategoryDesc );
				}
				break;
			}
			case eSortType.PERCENTAGE:
			{
				// Percentage swaps the pairing: the ASC state uses the descending comparer and the
				// DESC state uses the ascending one.
				if( mCurrentSortState == eSortState.ASC )
				{
					mAchievementSlotList.Sort( AchievementSlot.CompareByPercentageDesc );	// 高いのが初回
				}else{
					mAchievementSlotList.Sort( AchievementSlot.CompareByPercentageAsc );
				}
				break;
			}
		}
		
		// The type is stored after sorting, so the next call with the same type reverses the
		// direction.
		mCurrentSortType = sortType;
		
		// ユーザデータ書き換え
		globalObject.cacheSave.SetAchieveSortType( mCurrentSortType );
		
		// データ保存
		globalObject.cacheSave.ReqSaveLocal();
		
		// 連番
		RenameAndResetPosition();

		// ソートアイコン変更
		reflectSortType( sortType );
	}
	
	//--------------------------------------------------------------------------------
	// startIndex + itemNum が必要データ数を超えてしまう場合は itemNum は超えずに終端になる。
	public static void GetPageItemIndex( int currPage, int once, int total, out int startIndex, out int itemNum )
	{
		// 本数 319 ページあたりの上限 20 としたら
		int pageCount = total / once; // 15 ページ （319 / 20 = 15）

		// 最終ページに含まれる本数
		int amari = total % once;      // 19 本
		// Full pages get once items each, and only the last page of an uneven total gets the
		// remainder. Example: total 40 with once 20 leaves remainder 0, so both pages hold 20.
		itemNum = once;
		
		if( amari > 0 )
		{
			pageCount++;               // 16 ページ
			// currPage is zero-based, so currPage + 1 is compared with the page count to find the
			// last page.
			if( currPage + 1 == pageCount )
			{
				itemNum = amari;
			}
		}

		// Example: page 2 with once 20 starts at index 40.
		startIndex = currPage * once;  // k * 20 だけ先頭をずらす
	}
	
	//--------------------------------------------------------------------------------
	/** <pre>
	 * タブの表示・非表示
	 * </pre>*/
	public void SetTabActive( bool flag )
	{	
		// Only a tab being shown refreshes its page, which also rewrites the manager's page label
		// for this tab.
		this.gameObject.SetActive( flag );
		if( flag == true )
		{
			// ページ更新
			PageShift();
		}
	}
	
	//================================================================================
	//UIのコールバック
	//================================================================================
	
	//--------------------------------------------------------------------------------
	/** <pre>
	 * ページ送る
	 * </pre>*/
	public void PageLeft()
	{
		mCurrentPage--;
		if( mCurrentPage < 0 )
		{
			// Stepping left from the first page wraps to the last page.
			mCurrentPage = mPageMax - 1;
		}

		PageShift();
	}
	
	//--------------------------------------------------------------------------------
	/** <pre>
	 * ページ送る
	 * </pre>*/
	public void PageRight()
	{
		mCurrentPage++;
		if( mCurrentPage >= mPageMax )
		{
			// Stepping right from the last page wraps back to page 0.
			mCurrentPage = 0;
		}

		PageShift();
	}

    //--------------------------------------------------------------------------------
    /** <pre>
     * クリアしたアチーブメントの数
     * </pre>*/
    public int GetClearAchieveCount()
    {
        // Counts the cleared slots from the last CreateSlotList, not all achievement data.
        return mClearAchieveCount;
    }

    //--------------------------------------------------------------------------------
    /** <pre>
     * アチーブメントの数を数える
     * </pre>*/
    public int GetAchieveCountMax()
    {
        // Number of slots that passed the tab and date filters.
        return mAchieveCountMax;
    }

	//--------------------------------------------------------------------------------
	/** <pre>
	 * 番号ソートボタン
	 * </pre>*/
	public void OnClickNumberSort()
	{
		// Pressing the button of the active sort again reverses its direction through Sort.
		Sort( eSortType.NUMBER );
	}

	//--------------------------------------------------------------------------------
	/** <pre>
	 * カテゴリソートボタン
	 * </pre>*/
	public void OnClickCategorySort()
	{
		Sort( eSortType.CATEGORY );
	}

	//--------------------------------------------------------------------------------
	/** <pre>
	 * 達成度ソートボタン
	 * </pre>*/
	public void OnClickPercentageSort()
	{
		Sort( eSortType.PERCENTAGE );
	}
}
