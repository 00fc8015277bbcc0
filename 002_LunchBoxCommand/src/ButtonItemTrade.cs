/*
 * Builds one trade entry in the shop list from a DataTrade.Data record and opens the trade popup
 * when it is tapped. Init copies the record, the manager and the already-traded flag into fields.
 * It then fills the name, item image, price icon and labels, and calls UpdateButtonMask to choose
 * which price label and mask show. SetIconSprite serves both the item image and the price icon and
 * picks one of three icon children by item category. OnClick needs the ShopManager in IDLE with no
 * popup open; it moves the manager to OPEN_POP and hands this button to PopupItemTrade, which can
 * later call UpdateButtonMask or TradeUniqueItem on it.
 */
using UnityEngine;

public class ButtonItemTrade:GMonoBehaviour
{
    private GameObject mNewIcon;
    private ShopManager mShopManager;
    private DataTrade.Data mTradeData;
    private bool mIsUniqueAndAlready;
    /// <summary>
    /// Finds the NewIcon child on first use and caches it, so later reads skip the search.
    /// </summary>
    protected GameObject newIcon
    {
        get
        {
            if(mNewIcon == null)
            {
                mNewIcon = transform.FindChild("NewIcon").gameObject;
            }
            return mNewIcon;
        }
    }

    public void Init(DataTrade.Data trade_data,ShopManager manager,bool is_unique_and_already = false)
    {
        mTradeData = trade_data;
        mShopManager = manager;
        mIsUniqueAndAlready = is_unique_and_already;
        // Each number is zero-padded to four digits so the names sort as text in the same order as
        // the numbers. For example, priority 12 and id 345 give "0012_0345".
        gameObject.name = mTradeData.mPriority.ToString("D4") + "_" + mTradeData.mId.ToString("D4");
        Common.GoSetLabelText(Common.GoFindChild(gameObject,"Name"),mTradeData.mTitle);
        SetIconSprite(Common.GoFindChild(gameObject,"ItemImage"),DataItem.GetItemDataById(trade_data.mImageId));
        SetIconSprite(Common.GoFindChild(gameObject,"Price"),DataItem.GetItemDataById(trade_data.mPayContent));
        // Both price labels get the same text. UpdateButtonMask shows at most one of them,
        // depending on how many of the pay item the player holds.
        Common.GoSetLabelText(Common.GoFindChild(gameObject,"LabelPrice"), GDUtillity.IntToCommaString(mTradeData.mPayValue) );
        Common.GoSetLabelText(Common.GoFindChild(gameObject,"LabelPriceShortage"), GDUtillity.IntToCommaString(mTradeData.mPayValue) );
        Common.GoSetActive(Common.GoFindChild(gameObject,"Already"),mIsUniqueAndAlready);
        // A positive end date marks the trade as time-limited. Zero or less hides the Limited
        // badge.
        Common.GoSetActive(Common.GoFindChild(gameObject,"Limited"),trade_data.mToDate > 0);
        UpdateButtonMask();
    }

    /// <summary>
    /// Exactly one of BentoIcon, ItemIcon and CharaIcon under parent is left active, and the same
    /// branch picks the IconBack tint. A sprite is set only when both the looked-up data and the
    /// sprite component exist; otherwise the sprite is left unchanged.
    /// </summary>
    private void SetIconSprite(GameObject parent,DataItem.Data item_data)
    {
        // アイコンの切り替え.
        if( item_data.mCategory == (int)DataItem.eITEM_CATEGORY.ITEM_GUDETAMA )
        {
            UISprite sprite_chara_icon = Common.ComponentFindChild<UISprite>( parent, "Icons/CharaIcon" );

            Common.GoSetActive( Common.GoFindChild(parent, "Icons/BentoIcon" ), false );
            Common.GoSetActive( Common.GoFindChild(parent, "Icons/ItemIcon" ), false );
            Common.GoSetActive( Common.GoFindChild(parent, "Icons/CharaIcon" ), true );

            // A character item is drawn from the egg recipe whose item id matches. If there is no
            // recipe, the sprite is not changed.
            DataRecipeEgg.Data data = DataRecipeEgg.GetRecipeEggDataByItemId( item_data.mId );

            if( data != null && sprite_chara_icon != null )
            {
                globalObject.atlases.SetSpriteByEggId( sprite_chara_icon, data.mEggId, Atlases.eCharaSpriteType.ICON );
            }

            UISprite icon_back = Common.ComponentFindChild<UISprite>( parent, "Icons/IconBack/Back" );
            if( icon_back != null )
            {
                icon_back.color = new Color32( 233,165,63,255 );
            }
        }
        else if( item_data.mCategory == (int)DataItem.eITEM_CATEGORY.ITEM_LUNCHBOX ||
                 item_data.mCategory == (int)DataItem.eITEM_CATEGORY.ITEM_LUNCHBOX_GUDETAMA )
        {
            UISprite sprite_lunch_box = Common.ComponentFindChild<UISprite>( parent, "Icons/BentoIcon" );

            Common.GoSetActive( Common.GoFindChild(parent, "Icons/BentoIcon" ), true );
            Common.GoSetActive( Common.GoFindChild(parent, "Icons/ItemIcon" ), false );
            Common.GoSetActive( Common.GoFindChild(parent, "Icons/CharaIcon" ), false );

            // Looks up the lunch box that owning this item opens (open type HAVE_ITEM) to get its
            // icon name.
            DataLunchBox.Data data = DataLunchBox.GetLunchBoxObjectByOpenId( item_data.mId, (int)DataLunchBox.eOPEN_TYPE.HAVE_ITEM );

            if( data != null && sprite_lunch_box != null )
            {
                globalObject.atlases.SetLunchboxSprite( sprite_lunch_box, Atlases.eLunchBoxAtlasType.ICON, data.mSpData.mIconName );
            }

            UISprite icon_back = Common.ComponentFindChild<UISprite>( parent, "Icons/IconBack/Back" );
            if( icon_back != null )
            {
                // The lunch-box-character category shares the character back colour, and plain
                // lunch boxes get their own colour.
                if( item_data.mCategory == (int)DataItem.eITEM_CATEGORY.ITEM_LUNCHBOX_GUDETAMA)
                {
                    icon_back.color = new Color32( 233,165,63,255 );
                }
                else
                {
                    icon_back.color = new Color32( 239,159,132,255 );
                }
            }
        }
        else
        {
            UISprite sprite_item = Common.ComponentFindChild<UISprite>( parent, "Icons/ItemIcon" );

            Common.GoSetActive( Common.GoFindChild(parent, "Icons/BentoIcon" ), false );
            Common.GoSetActive( Common.GoFindChild(parent, "Icons/ItemIcon" ), true );
            Common.GoSetActive( Common.GoFindChild(parent, "Icons/CharaIcon" ), false );

            if( sprite_item != null )
            {
                globalObject.atlases.SetItemIconSprite( sprite_item, item_data.mId );
            }

            UISprite icon_back = Common.ComponentFindChild<UISprite>( parent, "Icons/IconBack/Back" );
            if( icon_back != null )
            {
                icon_back.color = new Color32( 242,219,64,255 );
            }
        }
    }

    /**
        ボタン押下.
    */
    public virtual void OnClick()
    {
        // Ignores taps while the shop is in any state other than IDLE, such as the OPEN_POP state
        // set below.
        if( mShopManager.GetStete() != ShopManager.eState.IDLE )
        {
            return;
        }

        if( SceneManager.Search().sceneRoot.IsOpenPopup() )
        {
            // ポップアップ表示中なのでボタンを押せなくする.
            return;
        }

        // ポップアップ表示中にする.
        mShopManager.SetState( ShopManager.eState.OPEN_POP );

        // NEWオブジェクトが表示中の場合は消す処理を行う.
        PushNewIcon();

        // The state is already OPEN_POP before the popup opens, so the check above rejects a
        // second tap until something sets IDLE again.
        GameObject go_popup = Resources.Load<PopupController>("Panels/PopupItemTrade").OpenByChildAndGetInstance();
        PopupItemTrade popup = go_popup.GetComponent<PopupItemTrade>();
        popup.Init( mShopManager, mTradeData, this, mIsUniqueAndAlready );

        mShopManager.mPopupItemTrade = popup;
    }

    /**
        ボタンの見た目の更新.
    */
    public void UpdateButtonMask()
    {
        // Mask and LabelPriceShortage show when the entry is not already traded and the held count
        // of the pay item is below the price; LabelPrice shows in the opposite case. Example: with
        // a price of 500, holding 300 shows Mask and LabelPriceShortage, and holding 500 shows
        // LabelPrice. When the entry is already traded, only LabelPriceAlready shows. The count is
        // read each time, so calling this after a trade refreshes the button.
        Common.GoSetActive(Common.GoFindChild(gameObject, "Mask"),
                           !mIsUniqueAndAlready && UserItem.GetItemHaveCountById(mTradeData.mPayContent) < mTradeData.mPayValue );

        Common.GoSetActive(Common.GoFindChild(gameObject, "LabelPriceAlready"),
                           mIsUniqueAndAlready );

        Common.GoSetActive(Common.GoFindChild(gameObject, "LabelPriceShortage"),
                           !mIsUniqueAndAlready && UserItem.GetItemHaveCountById(mTradeData.mPayContent) < mTradeData.mPayValue );

        Common.GoSetActive(Common.GoFindChild(gameObject, "LabelPrice"),
                           !mIsUniqueAndAlready && UserItem.GetItemHaveCountById(mTradeData.mPayContent) >= mTradeData.mPayValue );
    }

    public void SetIconColor()
    {
        return;
    }

    /**
        交換対象が「一つ」申請で「すでに交換済み」状態か、リアルタイムで更新を行う.
    */
    public void TradeUniqueItem()
    {
        // Marks the entry as already traded without a new Init. The price labels and mask stay as
        // they are until UpdateButtonMask runs.
        mIsUniqueAndAlready = true;

        Common.GoSetActive( Common.GoFindChild(gameObject, "Already"), mIsUniqueAndAlready );

        // 交換済み表示アニメーション実行
        Animator child_anim = Common.ComponentFindChild<Animator>( gameObject, "Already/Icon" );
        // The animation is skipped when the Already/Icon child has no Animator.
        if( child_anim != null )
        {
            child_anim.Play("PurchasedIcon");
        }
    }

    /**
        NEWアイコンの状態を更新するためのチェック.
    */
    private bool isNewDispCategory()
    {
        return false;
    }

    /**
        NEWオブジェクトの表示状態を更新.
    */
    public void SetNewIcon()
    {
        bool is_new_disp = isNewDispCategory();
        
        newIcon.SetActive(is_new_disp);
    }

    /**
        初めてページを開いたタイミングでNEWオブジェクトを非表示にする.
    */
    protected void PushNewIcon()
    {
        bool is_new_disp = isNewDispCategory();
        if (is_new_disp == true)
        {
            newIcon.SetActive(false);

            RefreshNewIcon();
        }
    }

    /**
        「ページを開いた」ことでNEWが消えた場合のハンドリングを行う箇所.
    */
    protected virtual void RefreshNewIcon()
    {
        // RefreshNewIcon is virtual, so a subclass can handle a cleared NEW mark another way. By
        // default it asks the shop manager to recheck its NEW marks.
        mShopManager.CheckNewIcon();
    }
}
