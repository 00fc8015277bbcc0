/*
 * Shows the purchase popup: a scrolling grid with one ButtonPurchaseItem per DataPurchase record,
 * a first-purchase banner, an optional gold-egg event banner and an offer-wall button. Init sets
 * up the panel and registers OnClose with BackButtonDispatcher. Reflesh rebuilds only the list and
 * the event banner. While the event banner is shown, Run checks once a second whether the event
 * has ended and hides the banner if so. Close returns the ShopManager to IDLE, refreshes its
 * category list and then runs the optional close event.
 */
using System.Collections.Generic;
using UnityEngine;

public class PopupPurchase : PopupController
{
    private const string PREFAB_NAME_PURCHASE_ITEM = "Scenes/Shop/ButtonPurchaseItem";

    // ------------------------------------------------------------
    // Private Member Variable.

    private ShopManager mShopManager;
    /// <summary>
    /// Optional callback executed at the very end of Close, after the shop manager has been reset.
    /// </summary>
    private EventDelegate mCloseEvent;
    /// <summary>
    /// True while the gold-egg event banner is shown. Run polls only while this is set.
    /// </summary>
    private bool mIsValidEvent;
    /// <summary>
    /// Seconds since the last event poll. Both reflectEvent and each poll reset it to zero.
    /// </summary>
    private float mCheckEventPassedSec;
    private UIGrid mGrid;


    //! ポップアップタイトルラベル
    private UILabel titleLabel
    {
        get
        {
            return Common.ComponentFindChild<UILabel>(gameObject, "TransformObject/LabelTitle");
        }
    }
    private UIGrid grid
    {
        get
        {
            if (null == mGrid)
            {
                mGrid = Common.ComponentFindChild<UIGrid>(gameObject, "TransformObject/ScrollView/Grid");
            }
            return mGrid;
        }
    }
    
    
    // ------------------------------------------------------------
    // Function Member.

    /** 初期化処理
    */
    public void Init( ShopManager _shopManager, EventDelegate _closeEvent = null )
    {
        mShopManager = null;
        if (_shopManager != null)
        {
            mShopManager = _shopManager;
        }

        mCloseEvent = null;
        if (_closeEvent != null)
        {
            mCloseEvent = _closeEvent;
        }

        titleLabel.text = StaticDataLoader.GetCommonTextByKey("purchase_pop_title");

        // ScrollViewのパネルのデプスを変更.
        UIPanel pnl = transform.FindChild("TransformObject/ScrollView").GetComponent<UIPanel>();
        // The scroll view's panel is placed one depth above the popup's own panel so the list
        // draws over the popup background.
        pnl.depth = GetComponent<UIPanel>().depth + 1;

        // 購入可能アイテムのリストを生成.
        createList();

        // イベント画像の反映.
        reflectEvent();

        // OfferWallボタンの作成
        ButtonTapjoyOfferWall btn = Common.ComponentFindChild<ButtonTapjoyOfferWall>(gameObject, "TransformObject/ScrollView/ButtonTapjoyOfferWall");
        btn.Init(btn.gameObject, null, TapJoyHelper.eOFFER_WALL_PLACE.PURCHASE_POP, null, null);
        // When the offer-wall button is not enabled, the grid is moved to y = -25 to take up the
        // space the button would have used.
        if (!btn.EnableTapjoyOfferWall(true, 2))
        {
            // オファーウォールボタンが表示されないのでGridの中に入っていたものを調整
            grid.transform.localPosition = new Vector3(grid.transform.localPosition.x, -25, 0);
        }

        // The panel is refreshed and the scroll view reset only after the grid is filled and
        // moved, so the list starts at its first item.
        pnl.Refresh();
        pnl.GetComponent<UIScrollView>().ResetPosition();

        // OnClose is the top back-button entry while the popup is open, and OnClickClose pops and
        // runs it.
        BackButtonDispatcher.Add(OnClose, false);
    }

    /** 表示状態のリフレッシュ
    */
    public void Reflesh()
    {
        // リスト作成.
        createList();

        // イベント画像の反映.
        reflectEvent();
    }

    /** 購入可能アイテムのリスト生成
    */
    private void createList()
    {
        // 子オブジェクトの削除.
        Common.GoKillChild(grid.gameObject);

        List<DataPurchase.Data> purchase_datas = DataPurchase.GetPurchaseDatas();

        // With no purchasable items, the NotBuy notice is shown and the grid stays empty. The
        // First banner is left as it was.
        if (purchase_datas.Count == 0)
        {
            Common.GoSetLabelText(Common.GoFindChild(gameObject, "TransformObject/NotBuy/LabelDescription"), StaticDataLoader.GetSystemTextByKey("error_nothing_payment_item_text"));
            Common.GoSetActive(Common.GoFindChild(gameObject, "TransformObject/NotBuy"), true);
            return;
        }

        // The First banner shows only while the user's first-purchase flag is 0.
        bool is_first_purchase = 0 != g2User.GetUserData().mIsFirstPurchase;
        Common.GoSetActive(Common.GoFindChild(gameObject, "TransformObject/First"), !is_first_purchase);
        GameObject prefab_item = Resources.Load<GameObject>( PREFAB_NAME_PURCHASE_ITEM );

        foreach (DataPurchase.Data purchase_data in purchase_datas)
        {
            GameObject go_item = (GameObject)Instantiate(prefab_item);
            go_item.transform.parent = grid.transform;
            // Scale is set back to one after the item is reparented under the grid.
            go_item.transform.localScale = Vector3.one;

            go_item.GetComponent<ButtonPurchaseItem>().Init(this, purchase_data);
        }

        grid.Reposition();
    }

    /** イベント画像の反映
    */
    private void reflectEvent()
    {
        // Looks for a currently enabled event of the INCREASE_GOLD_EGG category; null means there
        // is none.
        DataEvent.Data data = DataEvent.GetEnableData( DataEvent.eEVENT_CATEGORY.INCREASE_GOLD_EGG );

        mIsValidEvent = ( data != null );
        mCheckEventPassedSec = 0;

        // オブジェクトの切り替え.
        Common.GoSetActive( Common.GoFindChild(gameObject, "TransformObject/Event"), mIsValidEvent );

        if( data != null )
        {
            // The Day and Time labels both format the event end date, using format strings taken
            // from the common text table.
            Common.GoSetLabelText( Common.GoFindChild(gameObject, "TransformObject/Event/Limit/Day"), data.mToDate.ToString(StaticDataLoader.GetCommonTextByKey("gold_egg_up_event_date")) );
            Common.GoSetLabelText( Common.GoFindChild(gameObject, "TransformObject/Event/Limit/Time"), data.mToDate.ToString(StaticDataLoader.GetCommonTextByKey("gold_egg_up_event_time")) );
        }
    }

    /** 閉じるボタン押下.
    */
    public void OnClickClose()
    {
        BackButtonDispatcher.PopAndExecute();    // OnCloseコール
    }
    /** バックボタンの押下通知
    */
    public void OnClose()
    {
        // If the popup is not IDLE yet, the back-button entry that was just popped is put back, so
        // a later back press can still close the popup.
        if( popupState != ePopupState.IDLE )
        {
            BackButtonDispatcher.Add(OnClose, false);
            return;
        }

        Close();
    }

    /** 更新
    */
    protected override void Run()
    {
        base.Run();

        // 表示中にイベント情報が切り替わる事は無くは無いのでチェック.
        if( mIsValidEvent )
        {
            mCheckEventPassedSec += Time.deltaTime;
            // Polls about once a second instead of every frame; at 60 frames per second the
            // counter passes 1.0 after roughly 60 frames. When the event is no longer enabled,
            // reflectEvent hides the banner and clears mIsValidEvent, which stops the polling.
            if( mCheckEventPassedSec >= 1.0f )
            {
                mCheckEventPassedSec = 0;

                DataEvent.Data data = DataEvent.GetEnableData( DataEvent.eEVENT_CATEGORY.INCREASE_GOLD_EGG );
                if( data == null )
                {
                    reflectEvent();
                }
            }
        }
    }

    /** 閉じる
    */
    public override void Close()
    {
        // The shop manager goes back to IDLE after the base close, so shop buttons that check for
        // IDLE respond again.
        base.Close();

        if( mShopManager != null )
        {
            mShopManager.SetState( ShopManager.eState.IDLE );
            mShopManager.ChangeCategoryList();
        }

        // イベントの実行
        if( mCloseEvent != null )
        {
            mCloseEvent.Execute();
        }
    }
}
