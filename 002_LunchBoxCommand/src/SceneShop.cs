/*
 * Boots the shop scene. Start clears the back-button stack so back returns home, and shows the
 * header and footer. Update waits for the global object to initialize, then sets IsLoaded once;
 * this sends the AnnounceLoaded and OnSceneLoaded messages to this GameObject. OnSceneLoaded
 * reopens the shop or item-trade tutorial when its completion flag is unset, then initializes the
 * shop manager.
 */
using UnityEngine;

public class SceneShop : GMonoBehaviour {

  /// <summary>
  /// Path under this transform used by the lazy shopManager lookup.
  /// </summary>
  const string PATH_SHOP_MANAGER = "Camera(00)Main/2DOpacity/Panel(00)back/ShopManager";

  enum eState {
    LOAD = 0,
    FINISHED_LOAD,      // 終了。Finishを送信しよう。
    STANDBY,            // 待機
  }

  private eState state;

  private ShopManager mShopManager;
  private ShopManager shopManager {
    get {
      if (mShopManager == null) {
        mShopManager = transform.FindChild(PATH_SHOP_MANAGER).GetComponent<ShopManager>();
      }
      return mShopManager;
    }
  }

  private bool isLoaded;

  /// <summary>
  /// Setting true sends the two messages through Unity's SendMessage to this GameObject's
  /// components, which reaches OnSceneLoaded below; setting false only stores the value.
  /// </summary>
  public bool IsLoaded {
    get {
      return isLoaded;
    }
    set {
      if (value) {
        // AnnounceLoaded送信
        SendMessage("AnnounceLoaded");
        SendMessage("OnSceneLoaded");
      }
      isLoaded = value;
    }
  }

  void Start() {
    // 戻るボタンのクリア
    BackButtonDispatcher.Clear();
    // Clearing the stack first leaves returning home as the only back action.
    BackButtonDispatcher.Add(SceneHome.Boot, false);

    // ヘッダー表示
    HeaderAccessor.headerObject.SetActive(true);
    HeaderAccessor.footerObject.SetActive(true);
    HeaderAccessor.footerObject_ReloadHomeButton.SetActive(false);
    // ヘッダー更新
    HeaderAccessor.panelObject.GetComponent<Header>().Init();
  }

  void Update() {

    switch (state) {
    case eState.LOAD: {
      if (globalObject.IsInitialized()) {
        // FINISHED_LOAD lasts one frame before moving to STANDBY, so IsLoaded is set true only
        // once.
        state = eState.FINISHED_LOAD;
      }
      break;
    }

    case eState.FINISHED_LOAD: {
      state = eState.STANDBY;
      IsLoaded = true;
      break;
    }

    case eState.STANDBY: {
      break;
    }

    default: {
      Debug.LogError("ありえないステート");
      break;
    }
    }
  }

  /*
   *  @brief シーンが切り替わった時に呼ばれる
   */
  void OnSceneChanged() {
    globalObject.blinderPanel.inputStealer.SetActive(false);
  }

  /*
   *  @brief シーンがロードされたら呼ばれる
   */
  void OnSceneLoaded() {
    // ヘッダー更新
    HeaderAccessor.panelObject.GetComponent<Header>().Init();

    var isTutorial = false;
    // If the shop tutorial flag is not 1, a player without the dictionary-open item gets the shop
    // tutorial; otherwise the flag is set and saved locally.
    if (globalObject.cacheSave.GetFlagValue(StaticDataLoader.GetTutorialFlagNameById((int)TSceneIds.eFlagID.TUTORIAL_SHOP_END)) != 1) {
      // ショップが開かれていない状態でチュートリアル終了(強制終了)なら
      // ショップをチュートリアルで開き直す
      var item = DataItem.GetItemDataByEffType((int)DataItem.eEFF_TYPE.DICTIONARY_OPEN);
      if (!UserItem.IsHave(item.mId)) {
        isTutorial = true;
        SceneManager.Search().OpenTScene("TSceneShop");
      } else {
        // ショップ開いたことにする。
        globalObject.cacheSave.SetFlagValue(StaticDataLoader.GetTutorialFlagNameById((int)TSceneIds.eFlagID.TUTORIAL_SHOP_END), 1);
        globalObject.cacheSave.ReqSaveLocal();
      }
    }

    // The item-trade tutorial opens only if no shop tutorial opened, its flag is not 1 and the
    // player owns the item that opens trading.
    if (!isTutorial && globalObject.cacheSave.GetFlagValue(StaticDataLoader.GetTutorialFlagNameById((int)TSceneIds.eFlagID.TUTORIAL_ITEM_TRADE_END)) != 1) {
      // 交換屋が開かれていない状態でチュートリアル終了(強制終了)なら
      // 交換屋をチュートリアルで開き直す
      var itemData = DataItem.GetItemDataByEffType( (int)DataItem.eEFF_TYPE.OPEN_ITEM_TRADE );
      if( itemData != null && UserItem.IsHave(itemData.mId)) {
        SceneManager.Search().OpenTScene("TSceneItemTrade");
      }
    }
    // ロード完了
    shopManager.Init();
  }
}
