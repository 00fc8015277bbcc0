/*
 * Shows one item trade offer. Init fills the labels, icons, time-limit notice and explanation from
 * the trade and item data, and enables the buy button only when the player holds enough of the
 * paid item. A buy press sets the state to REQ. The next Run sends the trade request; on success
 * it plays the result animation, and on failure it shows an error and closes. The success OK
 * button records the trade or refreshes the shop, then closes through the back-button stack.
 * DestroySelf then returns the shop manager to idle and may open follow-up popups; tutorial mode
 * closes directly instead of using the back-button stack.
 */
using UnityEngine;
using System.Collections.Generic;

/////////////////////////////////////////////////////////////
//! 通常ポップアップ(UIを編集したいのでUIを外部から）
/////////////////////////////////////////////////////////////
public class PopupItemTrade : PopupController {

  /// <summary>
  /// Optional callbacks set by EntryOnBuyStart and EntryOnBuySuccess. The start callback fires when
  /// a buy press is accepted; the success callback fires after the result is confirmed with OK.
  /// </summary>
  public delegate void OnBuyStart();
  public delegate void OnBuySuccess();

  /// <summary>
  /// Init resets only the success callback to null, so a start callback registered before Init
  /// stays in place.
  /// </summary>
  private OnBuySuccess mOnBuySuccess;
  private OnBuyStart mOnBuyStart;
  ///////////////////////////////////////////////////////////////
  //! ステート
  ///////////////////////////////////////////////////////////////
  private eState m_eState;
  /// <summary>
  /// Run uses this state to drive the trade request. OnClickBuyButton and OnClickSuccessOK act only
  /// in IDLE, so any other value blocks those presses while a request is in flight.
  /// </summary>
  private enum eState {
    IDLE = 0,
    REQ,
    SERVER_WAIT,
    BUY_SUCCESS_CLOSE,
    BUY_SUCCESS_EFFECT
  }

  ///////////////////////////////////////////////////////////////
  //! メンバー
  ///////////////////////////////////////////////////////////////
  private UnityEngine.GameObject mStatePurchasedObject;
  /// <summary>
  /// Finds the child by a path relative to this popup's transform on first access and caches it;
  /// the sprite, label and attention properties below follow the same pattern.
  /// </summary>
  private UnityEngine.GameObject statePurchasedObject {
    get {
      if (mStatePurchasedObject == null) {
        mStatePurchasedObject = transform.FindChild("TransformObject/Purchased").gameObject;
      }
      return mStatePurchasedObject;
    }
  }

  UISprite mAfterItemSprite;
  UISprite afterItemSprite {
    get {
      if (mAfterItemSprite == null) {
        mAfterItemSprite = Common.ComponentFindChild<UISprite>(gameObject, "TransformObject/ItemAfter");
      }
      return mAfterItemSprite;
    }
  }

  UISprite mBeforeItemSprite;
  UISprite beforeItemSprite {
    get {
      if (mBeforeItemSprite == null) {
        mBeforeItemSprite = Common.ComponentFindChild<UISprite>(gameObject, "TransformObject/ItemBefore");
      }
      return mBeforeItemSprite;
    }
  }

  private UILabel mLabelTitle;
  private UILabel labeltitle {
    get {
      if (mLabelTitle == null) {
        mLabelTitle = transform.FindChild("TransformObject/LabelName").GetComponent<UILabel>(); 
      }
      return mLabelTitle;
    }
  }

  private UISprite mAttention;
  protected UISprite attention {
    get {
      if (mAttention == null) {
        mAttention = transform.FindChild("TransformObject/Attention").GetComponent<UISprite>();
      }
      return mAttention;
    }
  }

  ///////////////////////////////////////////////////////////////
  //! ショップマネージャー
  ///////////////////////////////////////////////////////////////
  private ShopManager mShopManager;
  /// <summary>
  /// Looks up the scene object named ShopManager only when nothing is cached; Init normally sets
  /// the field directly from its argument.
  /// </summary>
  private ShopManager shopManager {
    get {
      if (!mShopManager) {
        mShopManager = GameObject.Find("ShopManager").GetComponent<ShopManager>();
      }
      return mShopManager;
    }
  }

  /// <summary>
  /// Set by Init. Its id is sent with the trade request, and its uniqueness decides how
  /// OnClickSuccessOK updates the shop.
  /// </summary>
  private DataTrade.Data mTradeData;       //!< 交換対象データ

  /// <summary>
  /// Zero means no follow-up popup; DestroySelf opens the reform popup for a nonzero id and then
  /// resets it to zero.
  /// </summary>
  private int mRequestOpenPopupToReformItemId;  //!< 相棒になる食材交換ポップアップを開きたい食材ID

  /// <summary>
  /// When true, Purchasable disables the buy button and shows the Already marker, whatever the held
  /// count is.
  /// </summary>
  private bool mIsUniqueAndAlready;        //!< ユニーク扱いのアイテムで対象アイテムを持っているか

  /// <summary>
  /// Stays null when Init is called without a button, which is the default argument.
  /// </summary>
  private ButtonItemTrade mParentButtonItemTrade; //!< このポップアップを開いたボタン

  /// <summary>
  /// Loaded once on first access from the gacha item asset-bundle atlas names, then reused by
  /// SetItemSprite's gacha sprite lookup.
  /// </summary>
  public List<UIAtlas> gachaItemAtlases {
    get {
      if (mGachaItemAtlases == null) {
        mGachaItemAtlases = Atlases.LoadAtlases(StaticDataLoader.GetABAtlasNamesById(Atlases.eAssetBundleAtlas.AB_ATLAS_ID_GACHA_ITEM));
      }
      return mGachaItemAtlases;
    }
  }
  private List<UIAtlas> mGachaItemAtlases;

  /// <summary>
  /// mBeforeItem is the item paid (from mPayContent) and mAfterItem is the item received (from
  /// mImageId).
  /// </summary>
  DataItem.Data mBeforeItem;
  DataItem.Data mAfterItem;

  ///////////////////////////////////////////////////////////////
  //! 外部から命令するのはコレ。
  ///////////////////////////////////////////////////////////////
  public void Init( ShopManager _manager, DataTrade.Data tradeData, ButtonItemTrade _parentButtonItemTrade = null, bool is_unique_and_already = false ) {

    // Must run before the buy and OK handlers or Run are used, since they read the trade data,
    // manager and items bound here.
    mTradeData = tradeData;
    mShopManager = _manager;

    mRequestOpenPopupToReformItemId = 0;    // 特に必要なアイテムはなし

    // ユニークかつ交換済みのアイテムか
    mIsUniqueAndAlready = is_unique_and_already;

    // ボタンを押して開いたのであれば代入
    mParentButtonItemTrade = _parentButtonItemTrade;

    mOnBuySuccess = null;

    mAfterItem = DataItem.GetItemDataById(tradeData.mImageId);
    mBeforeItem = DataItem.GetItemDataById(tradeData.mPayContent);

    // The held count of the paid item is both displayed and compared against the pay value to
    // decide whether buying is possible.
    int before_have_count = UserItem.GetItemHaveCountById( mBeforeItem.mId );
    int beforeValue = mTradeData.mPayValue;
    // Expects at least one content entry; only the first entry's count is shown as the received
    // amount.
    int afterValue = mTradeData.mContentData[0].mContentNum;

    Common.GoSetLabelText( Common.GoFindChild( gameObject, "TransformObject/ItemBefore/ValueBefore/LabelValue" ), beforeValue.ToString() );
    Common.GoSetLabelText( Common.GoFindChild( gameObject, "TransformObject/ItemAfter/ValueAfter/LabelValue" ), afterValue.ToString() );
    Common.GoSetLabelText( Common.GoFindChild( gameObject, "TransformObject/ItemBefore/Name/Label" ), mBeforeItem.mName );
    Common.GoSetLabelText( Common.GoFindChild( gameObject, "TransformObject/ItemAfter/Name/Label" ), mAfterItem.mName );

    // ラベルの設定
    if( tradeData.mToDate > 0 ) {
      // Remaining time until the trade's end date, measured against the game's current time.
      System.DateTime backTime = Common.GetDateTime( tradeData.mToDate );
      System.DateTime nowTime = GameCtrl.GetNowDateTime();
      System.TimeSpan subTime = ( backTime - nowTime );

      string layoutText = string.Empty;
      int dayCount = (int)subTime.TotalDays;
      int hourCount = (int)subTime.TotalHours;
      int minCount = (int)subTime.TotalMinutes;
      int secCount = (int)subTime.TotalSeconds;
      // The integer casts truncate, and the label uses the largest unit that is at least one. For
      // example, 3 days 5 hours shows 3 days; 2 h 30 min gives 0 days and 2 hours, so it shows
      // hours; 45 s gives 0 minutes, which is raised to 1; zero or negative seconds shows the
      // ended text.
      if ( secCount <= 0 ) {
        layoutText = "終了しています。";
      }
      else if ( dayCount <= 0 && hourCount <= 0 ) {
        if ( minCount <= 0 && (int)subTime.TotalSeconds > 0 ) {
          minCount = 1; 
        }
        layoutText = "期間限定！あと" + minCount.ToString() + "分！";
      }
      else if ( dayCount <= 0 ) {
        layoutText = "期間限定！あと" + hourCount.ToString() + "時間！";
      }
      else {
        layoutText = "期間限定！あと" + dayCount.ToString() + "日！";
      }
      Common.GoSetLabelText( Common.GoFindChild( gameObject, "TransformObject/LabelDate" ), layoutText );
      Common.GoSetActive( Common.GoFindChild( gameObject, "TransformObject/LabelDate" ), true );
    }
    else {
      // A trade with no positive end date hides the date label entirely.
      Common.GoSetActive( Common.GoFindChild( gameObject, "TransformObject/LabelDate" ), false );
    }

    // ラベルの設定
    string explainText    = StaticDataLoader.GetCommonTextByKey("item_trade_text");
    string explainContent1 = string.Empty;
    string explainContent2 = string.Empty;
    string explainSignText    = StaticDataLoader.GetCommonTextByKey("item_trade_num_text");

    string beforeName = string.Empty;
    string afterName = string.Empty;

    s_item_text.Record beforeItemInfo = StaticDataLoader.GetItemTextDataById( mBeforeItem.mId );
    s_item_text.Record afterItemInfo = StaticDataLoader.GetItemTextDataById( mAfterItem.mId );
    // Prefers the gacha display name from the item text table and falls back to the item's
    // ordinary name when that name is empty.
    if( !string.IsNullOrEmpty( beforeItemInfo.gacha_name ) ) {
      beforeName = beforeItemInfo.gacha_name;
    }
    else {
      beforeName = mBeforeItem.mName;
    }

    if( !string.IsNullOrEmpty( afterItemInfo.gacha_name ) ) {
      afterName = afterItemInfo.gacha_name;
    }
    else {
      afterName = mAfterItem.mName;
    }

    // For a non-unique item the name is combined with its count through the count format; for
    // example, a pay value of 3 passes the name and "3" to string.Format. A unique item, or a
    // missing format text, uses the bare name.
    if( mBeforeItem.mIsUnique || string.IsNullOrEmpty( explainSignText ) ) {
      // ユニークな場合は個数表示しない
      explainContent1 = beforeName;
    }
    else {
      // ユニークじゃない場合は個数表示
      explainContent1 = string.Format( explainSignText, beforeName, beforeValue.ToString() );
    }

    if( mAfterItem.mIsUnique || string.IsNullOrEmpty( explainSignText ) ) {
      // ユニークな場合は個数表示しない
      explainContent2 = afterName;
    }
    else {
      // ユニークじゃない場合は個数表示
      explainContent2 = string.Format( explainSignText, afterName, afterValue.ToString() );
    }

    // Fills the paid and received descriptions into the text in that order and wraps the result in
    // an NGUI colour tag; if the text key yields nothing, the label keeps its existing text.
    if( !string.IsNullOrEmpty( explainText ) ) {
      explainText = string.Format( explainText, explainContent1, explainContent2 );
      explainText = "[3F1D0CFF]" + explainText + "[-]";
      Common.GoSetLabelText( Common.GoFindChild( gameObject, "TransformObject/LabelExplain" ), explainText );
    }

    // ラベルの設定
    explainText = StaticDataLoader.GetCommonTextByKey( "item_trade_success_text" );

    // The same two descriptions are reused for the result window shown after a successful trade.
    if( !string.IsNullOrEmpty( explainText ) ) {
      explainText = string.Format( explainText, explainContent1, explainContent2 );
      explainText = "[3F1D0CFF]" + explainText + "[-]";
      Common.GoSetLabelText( Common.GoFindChild( gameObject, "TransformObject/TradeSuccess/Result/ResultWindow/BG/Label" ), explainText );
    }

    Common.GoSetLabelText( Common.GoFindChild( gameObject, "TransformObject/ItemBefore/ValueHave/LabelValue" ), before_have_count.ToString() );
    SetIconSprite( Common.GoFindChild( gameObject, "TransformObject/ItemBefore/ItemImage" ), mBeforeItem );
    SetIconSprite( Common.GoFindChild( gameObject, "TransformObject/ItemAfter/ItemImage" ), mAfterItem );

    // 名前をセット
    labeltitle.text = mTradeData.mTitle;

    // ボタンを押せる/押せないを切り替えるために、残数が足りているかを渡す
    Purchasable( ( before_have_count >= beforeValue ) );
    Refresh();

    // Outside tutorial mode the back button routes to OnClose. In tutorial mode the close button's
    // collider is disabled and no back-button entry is added.
    if( !SceneManager.Search().IsTutorialMode() ) {
      BackButtonDispatcher.Add( OnClose, false );
    }
    else {
      Common.ComponentFindChild<Collider>( this.gameObject, "TransformObject/Close" ).enabled = false;
    }
  }

  // @breif アイコン画像をセット。
  void SetIconSprite( GameObject parent, DataItem.Data item_data ) {

    // Activates exactly one of the bento, item and character icons according to the item category,
    // then tints the shared icon background. An egg item draws its icon from the recipe egg linked
    // to the item id.
    if( item_data.mCategory == (int)DataItem.eITEM_CATEGORY.ITEM_GUDETAMA ) {
      // 卵だったら

      UISprite eggSprite = Common.ComponentFindChild<UISprite>( parent, "Icons/CharaIcon" );
      Common.GoSetActive( Common.GoFindChild( parent, "Icons/BentoIcon" ), false );
      Common.GoSetActive( Common.GoFindChild( parent, "Icons/ItemIcon" ), false );
      Common.GoSetActive( Common.GoFindChild( parent, "Icons/CharaIcon" ), true );

      // 卵データを取得
      DataRecipeEgg.Data recipeEggData = DataRecipeEgg.GetRecipeEggDataByItemId( item_data.mId );

      // 卵アイコン画像をセット
      if( recipeEggData != null && eggSprite != null ) {
        // The icon is left unset when no recipe egg or sprite is found.
        globalObject.atlases.SetSpriteByEggId( eggSprite, recipeEggData.mEggId, Atlases.eCharaSpriteType.ICON );
      }


      UISprite backSprite = Common.ComponentFindChild<UISprite>( parent, "Icons/IconBack/Back" );
      if( backSprite != null ) {
        backSprite.color = new Color32( 233, 165, 63, 255 );
      }

    } else if( item_data.mCategory == (int)DataItem.eITEM_CATEGORY.ITEM_LUNCHBOX || item_data.mCategory == (int)DataItem.eITEM_CATEGORY.ITEM_LUNCHBOX_GUDETAMA ) {
      // 料理だったら

      UISprite bentoSptite = Common.ComponentFindChild<UISprite>( parent, "Icons/BentoIcon" );
      Common.GoSetActive( Common.GoFindChild( parent, "Icons/BentoIcon" ), true );
      Common.GoSetActive( Common.GoFindChild( parent, "Icons/ItemIcon" ), false );
      Common.GoSetActive( Common.GoFindChild( parent, "Icons/CharaIcon" ), false);

      // お弁当データを取得
      DataLunchBox.Data lunchboxData = DataLunchBox.GetLunchBoxObjectByOpenId( item_data.mId, (int)DataLunchBox.eOPEN_TYPE.HAVE_ITEM );

      // お弁当のアイコン画像をセット
      if( lunchboxData != null && bentoSptite != null ) {
        globalObject.atlases.SetLunchboxSprite( bentoSptite, Atlases.eLunchBoxAtlasType.ICON, lunchboxData.mSpData.mIconName );
      }

      UISprite backSprite = Common.ComponentFindChild<UISprite>( parent, "Icons/IconBack/Back" );
      if( backSprite != null ) {
        // Lunchbox items of the gudetama category share the egg background colour; other
        // lunchboxes get their own colour.
        if( item_data.mCategory == (int)DataItem.eITEM_CATEGORY.ITEM_LUNCHBOX_GUDETAMA ) {
          backSprite.color = new Color32( 233, 165, 63, 255 );
        }
        else {
          backSprite.color = new Color32( 239, 159, 132, 255 );
        }
      }

    }
    else {
      UISprite itemSprite = Common.ComponentFindChild<UISprite>( parent, "Icons/ItemIcon" );
      Common.GoSetActive( Common.GoFindChild( parent, "Icons/BentoIcon" ), false );
      Common.GoSetActive( Common.GoFindChild( parent, "Icons/ItemIcon" ), true );
      Common.GoSetActive( Common.GoFindChild( parent, "Icons/CharaIcon" ), false);

      // 通常アイテムだったら

      // 通常アイテムデータのアイコン画像をセット
      if( itemSprite != null ) {
        // Ordinary items draw their icon directly by item id.
        globalObject.atlases.SetItemIconSprite( itemSprite, item_data.mId );
      }


      UISprite backSprite = Common.ComponentFindChild<UISprite>( parent, "Icons/IconBack/Back" );
      if( backSprite != null ) {
        backSprite.color = new Color32( 242, 219, 64, 255 );
      }
    }
  }

  // @breif アイテム画像をセット。
  void SetItemSprite( GameObject parent, DataItem.Data itemData ) {

    // Fills the large images in the result animation. The branch by category chooses the container
    // to activate and the sprite source; this method activates children but does not hide the
    // other containers.
    UISprite itemSprite = null;
    UISprite itemSpriteBack = null;
    if( itemData.mCategory == (int)DataItem.eITEM_CATEGORY.ITEM_GUDETAMA ) {
      Common.GoSetActive( Common.GoFindChild( parent, "Items/ScaleItem" ), true );
      itemSprite = Common.ComponentFindChild<UISprite>( parent, "Items/ScaleItem/Sprite" );
      DataRecipeEgg.Data recipeData = DataRecipeEgg.GetRecipeEggDataByItemId( itemData.mId );
      // An egg item shows the first food sprite of the lunchbox opened by cooking with the egg id
      // from its recipe.
      DataLunchBox.Data lunchboxData = DataLunchBox.GetLunchBoxObjectByOpenId( recipeData.mEggId, (int)DataLunchBox.eOPEN_TYPE.GUDETAMA_COOKING );
      globalObject.atlases.SetLunchboxSprite( itemSprite, Atlases.eLunchBoxAtlasType.FOOD, lunchboxData.mSpData.mSpriteName1 );
    }
    else if( itemData.mCategory == (int)DataItem.eITEM_CATEGORY.ITEM_LUNCHBOX || itemData.mCategory == (int)DataItem.eITEM_CATEGORY.ITEM_LUNCHBOX_GUDETAMA ) {
      Common.GoSetActive( Common.GoFindChild( parent, "Items/ScaleItem" ), true );

      itemSprite = Common.ComponentFindChild<UISprite>( parent, "Items/ScaleItem/Sprite" );
      itemSpriteBack = Common.ComponentFindChild<UISprite>( parent, "Items/ScaleItem/SpriteBack" );
      DataLunchBox.Data lunchboxData = DataLunchBox.GetLunchBoxObjectByOpenId( itemData.mId, (int)DataLunchBox.eOPEN_TYPE.HAVE_ITEM );

      // mSpriteName2 goes to the front Sprite and mSpriteName1 to SpriteBack; each is set and
      // shown only when its name is non-empty.
      if( !string.IsNullOrEmpty( lunchboxData.mSpData.mSpriteName2 ) ) {
        globalObject.atlases.SetLunchboxSprite( itemSprite, Atlases.eLunchBoxAtlasType.FOOD, lunchboxData.mSpData.mSpriteName2 );
        itemSprite.gameObject.SetActive( true );
      }

      if( !string.IsNullOrEmpty( lunchboxData.mSpData.mSpriteName1 ) ) {
        globalObject.atlases.SetLunchboxSprite( itemSpriteBack, Atlases.eLunchBoxAtlasType.FOOD, lunchboxData.mSpData.mSpriteName1 );
        itemSpriteBack.gameObject.SetActive( true );
      }
    }
    else {
      Common.GoSetActive( Common.GoFindChild( parent, "Items/NormalItem" ), true );
      itemSprite = Common.ComponentFindChild<UISprite>( parent, "Items/NormalItem/Sprite" );

      // ガチャアイテム通常アイテムだった場合このアイテムパスになる
      string itemSprites = "ItemGacha" + itemData.mId.ToString("D4");
      UIAtlas itemAtlas = Atlases.GetAtlasBySpriteName(
          itemSprites, gachaItemAtlases);
      itemSprite.atlas = itemAtlas;
      itemSprite.spriteName = itemSprites;
    }

    // Resizes whichever sprite the branch chose to its native pixel size.
    itemSprite.MakePixelPerfect();
  }

  ///////////////////////////////////////////////////////////////
  //! 毎フレーム
  ///////////////////////////////////////////////////////////////
  protected override void Run() {

    // 親クラスを更新
    base.Run();

    // Called every frame. Only REQ does work, and it moves the state on so the request is issued
    // once.
    switch( m_eState ) {
    case eState.IDLE: {
      break;
    }

    case eState.REQ: {
        // 通信開始
        ConnectionPanel.PlayRequest();
        // State becomes SERVER_WAIT right after this call, so the following frames wait instead of
        // sending the request again.
        TradeServer.RequestExecutionTrade( mTradeData.mId, delegate( string res_str ) {
          ConnectionPanel.PlayFinish();
          // On success the result images are filled, the result object is shown and animated and
          // the sound plays. The state returns to IDLE so the OK press is accepted.
          if( BaseServer.IsSuccess( res_str ) ) {

            // 結果演出
            SetItemSprite( Common.GoFindChild( gameObject, "TransformObject/TradeSuccess/BeforeItem/Pivot_Egg" ), mBeforeItem );
            SetItemSprite( Common.GoFindChild( gameObject, "TransformObject/TradeSuccess/AfterItem/Pivot_Egg" ), mAfterItem );

            Common.GoSetActive( Common.GoFindChild( gameObject, "TransformObject/TradeSuccess" ), true );

            Common.ComponentFindChild<Animator>( gameObject, "TransformObject/TradeSuccess" ).Play( "TradeSuccess" );

            globalObject.soundManager.PlaySE( "exchange", false );

            m_eState = eState.IDLE;

          } else {
            // On failure, dismissing the error refreshes the shop list, resets the state and
            // closes the popup, through the back-button stack or directly in tutorial mode.
            PopupConnectionError.Open(
              PopupConnectionError.eType.OK,
              res_str,
              delegate( PopupConnectionError.eResult a, PopupConnectionError b ) {
                mShopManager.RefreshList();
                m_eState = eState.IDLE;
                if( !SceneManager.Search().IsTutorialMode() ) {
                  BackButtonDispatcher.PopAndExecute();   // 閉じる
                } else {
                  OnClose();                // 閉じる
                }
              }
            , true );
          }
        } );
      // 終了待ち
      m_eState = eState.SERVER_WAIT;
      break;
    }

    case eState.SERVER_WAIT: {
      break;
    }

    // Run does nothing in these two states.
    case eState.BUY_SUCCESS_EFFECT:       // 来ない
    {
      break;
    }

    case eState.BUY_SUCCESS_CLOSE:       // 来ない
    {
      break;
    }

    default: {
      Debug.LogWarning( "予期せぬステートが来ました = " + m_eState );
      break;
    }
    }
  }

  ///////////////////////////////////////////////////////////////
  //! リフレッシュ
  ///////////////////////////////////////////////////////////////
  public override void Refresh() {
    // Only forwards to the base refresh.
    base.Refresh();

  }

  ///////////////////////////////////////////////////////////////
  /**
  *  @brief ボタンの購入可能の状態を切り替える
  *  @param flag ボタンを押せるか押せないか
  */
  ///////////////////////////////////////////////////////////////
  void Purchasable( bool flag ) {
    // 見た目状態更新
    // 購入ボタンの背景を取る
    UISprite purchaseSprite = Common.ComponentFindChild<UISprite>( gameObject, "TransformObject/Purchaseable/ButtonPurchase" );
    // The buy button's collider decides whether it can be pressed at all.
    Collider collider = purchaseSprite.GetComponent<Collider>();
    UISprite hiddenItemBack = Common.ComponentFindChild<UISprite>( gameObject, "TransformObject/ItemBefore/ValueHave/Back" );
    UILabel hiddenItemHaveCount = Common.ComponentFindChild<UILabel>( gameObject, "TransformObject/ItemBefore/ValueHave/LabelValue" );

    // The Already marker is visible only for a unique item that was already traded, and that case
    // takes precedence over flag.
    Common.GoSetActive( Common.GoFindChild( gameObject, "TransformObject/Already" ), mIsUniqueAndAlready );
    if( mIsUniqueAndAlready ) {
      // 購入可能でなくする
      purchaseSprite.color = Color.gray;
      attention.gameObject.SetActive(false);
      collider.enabled = false;
      hiddenItemBack.color = Color.white;
      hiddenItemHaveCount.color = Color.black;
    } else if( flag ) {
      // 購入可能のまま

      purchaseSprite.color = Color.white;
      attention.gameObject.SetActive(false);
      collider.enabled = true;
      hiddenItemBack.color = Color.white;
      hiddenItemHaveCount.color = Color.black;
    } else {
      // 購入不能
      purchaseSprite.color = Color.gray;
      attention.gameObject.SetActive(true);
      collider.enabled = false;
      // When the player cannot afford the trade, the held-count background is tinted, the count
      // turns red and the attention sprite is shown.
      hiddenItemBack.color = new Color(1.0f, 0.7137255f, 0.7137255f);
      hiddenItemHaveCount.color = Color.red;
    }
    return;
  }

  /**
  *  @breif Yesボタンを押した時の実際の処理
  *  @attention 外部公開
  */
  public void OnClickBuyButton() {

    // Ignores presses while a request or result is pending or while the popup is closing, so a
    // double tap sends only one request.
    if (m_eState != eState.IDLE 
      || popupState == ePopupState.CLOSE) {
      return;
    }
    if (mOnBuyStart != null) {
      mOnBuyStart();
    }
    // The request itself is sent on the next Run, not here.
    m_eState = eState.REQ;
  }

  /**
  *  @breif 購入成功演出確認ボタンを押した時の実際の処理
  *  @attention 外部公開
  */
  public void OnClickSuccessOK() {
    if (m_eState != eState.IDLE 
      || popupState == ePopupState.CLOSE) {
      return;
    }

    // Unique trades are recorded on the opening button, which then updates its mask; this path
    // dereferences the button passed to Init.
    if( mTradeData.mIsUnique ) {
      // 交換履歴に登録
      mParentButtonItemTrade.TradeUniqueItem();
      // 交換済みマスクを表示
      mParentButtonItemTrade.UpdateButtonMask();
    }

    // 汎用ショップから開かれていた場合はリロードする
    if( mTradeData.mIsUnique == false ) {
      // Non-unique trades refresh the shop manager's list instead.
      mShopManager.RefreshList();
    }

    if( !SceneManager.Search().IsTutorialMode() ) {
      BackButtonDispatcher.PopAndExecute();
    }
    if (mOnBuySuccess != null) {
      mOnBuySuccess();
    }
  }

  /**
  *  @brief ✕.ボタンを押した時の実際の処理
  *  @attention 外部公開
  */
  public void OnButtonClose() {
    // In tutorial mode Init registered no back-button entry, so the popup closes directly;
    // otherwise popping the entry runs OnClose.
    if( SceneManager.Search().IsTutorialMode() ) {
      Close();

    } else {

      BackButtonDispatcher.PopAndExecute();
    }
  }

  /**
  *  @breif 演出途中だったらこのポップアップを閉じられないようにしている。
  */
  public void OnClose() {
    // While the state is not IDLE, the close is refused and this handler is registered again, so a
    // later back press still reaches it.
    if (m_eState != eState.IDLE) {
      BackButtonDispatcher.Add(OnClose, false);
    }
    else {
      // Leaving IDLE makes buy and OK presses ignored during the close.
      m_eState = eState.BUY_SUCCESS_CLOSE; // 一応

      Close();
    }
  }

  /**
  *  @breif 閉じる。
  */
  public override void Close() {
    base.Close();
  }

  /**
  *  @breif 退場完了時の処理
  */
  public override void DestroySelf() {
    // After the base teardown, returns any ShopManager in the scene to IDLE. Outside tutorial mode
    // it then checks new-item icons when an announcement is pending and opens a requested reform
    // popup.
    base.DestroySelf();

    var manager = GameObject.Find("ShopManager");
    if (manager != null) {
      ShopManager shop_manager = manager.GetComponent<ShopManager>();
      shop_manager.SetState(ShopManager.eState.IDLE);
      if( !SceneManager.Search().IsTutorialMode() ) {
        if( globalObject.userAnnounce.CheckPopupAnnounce( UserAnnounce.eAnnouncePlace.SHOP ) ) {
          shop_manager.CheckNewIcon();
        }
        
        // ショップから弁当交換をする時に卵交換が必要みたいな時に卵交換ポップアップを開く
        if( mRequestOpenPopupToReformItemId != 0 ) {
          shop_manager.RequestOpenPopupToReform( mRequestOpenPopupToReformItemId );
          mRequestOpenPopupToReformItemId = 0;
        }
      }
    } else {
      // When there is no shop manager, announcements are refreshed only if a Home object exists.
      if( GameObject.Find( "Home" ) ) {
        // ホームならお知らせ更新
        globalObject.userAnnounce.CheckPopupAnnounce( UserAnnounce.eAnnouncePlace.HOME );
      }
    }
  }

  /// <summary>
  /// Replaces any callback registered earlier; each kind holds only one callback.
  /// </summary>
  public void EntryOnBuyStart(OnBuyStart on_buy_start) {
    mOnBuyStart = on_buy_start;
  }

  public void EntryOnBuySuccess(OnBuySuccess on_buy_success) {
    mOnBuySuccess = on_buy_success;
  }
}
