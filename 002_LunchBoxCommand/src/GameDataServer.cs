/*
 * Downloads the game's static master data and the player's own data in a single request, then
 * spreads each part of the response into its holder class. ReqGameData builds the parameters; when
 * static-data caching is on, it adds the cached version of each data kind under that kind's id.
 * Its response callback passes each static-data wrapper present in the response to a matching
 * private setter. Each setter applies the fresh list and caches it, or falls back to the cached
 * copy when the list is null. Information, collaboration, event and user data are applied directly
 * and never cached. The shared mWwwGid holds the newest request's handle.
 */
using System.Collections.Generic;
using UnityEngine;

//----------------------------------------------------------------------
// @ 静的データ
//----------------------------------------------------------------------
public class GameDataServer : BaseServer
{
    /// <summary>
    /// Handle of the latest request; each response callback kills its own request and resets this
    /// to 0 only while it still holds that request's handle.
    /// </summary>
    private static uint mWwwGid;

    /// <summary>
    /// Each id is the DataCache key for its data kind, and all except DATA_ID_DOUBLEUP_ROULETTE are
    /// also the parameter names that ReqGameData uses to send cached versions;
    /// DATA_ID_DOUBLEUP_ROULETTE is read only by setDoubleUpData.
    /// </summary>
    private const string DATA_ID_EGG = "dc_egg";
    private const string DATA_ID_RECIPE = "dc_recipe";
    private const string DATA_ID_RECIPE_EGG = "dc_recipe_egg";
    private const string DATA_ID_ROULETTE = "dc_roulette";
    private const string DATA_ID_ITEM = "dc_item";
    private const string DATA_ID_SHOP = "dc_shop";
    private const string DATA_ID_PURCHASE = "dc_purchase";
    private const string DATA_ID_ACHIEVE = "dc_achieve";
    private const string DATA_ID_LUNCHBOX = "dc_lunchbox";
    private const string DATA_ID_PURE_AD = "dc_pure_ad";
    private const string DATA_ID_EVENT = "dc_event";
    private const string DATA_ID_HIDE_SEEK = "dc_hide_seek";
    private const string DATA_ID_FOOD_STUFF = "dc_food_stuff";
    private const string DATA_ID_DIAGNOSTIC = "dc_diagnostic";
    private const string DATA_ID_TRADE = "dc_trade";
	private const string DATA_ID_DOUBLEUP_ROULETTE = "dc_doubleup_roulette";
    /**
     * @class   GameDataServer
     * @brief   コンストラクタ
     */
    public GameDataServer()
    {
    }

    /**
     * @fn      setEggData
     * @brief   EggDataのセットアップ
     * @param   [data_list_data_egg] セットアップ用ListDataEgg
     */
    private static void setEggData(ListDataEgg data_list_data_egg)
    {
        // The branch tests the inner list, not the wrapper, because ReqGameData calls this only
        // when the wrapper exists. An empty list is not null, so it is applied and, with caching
        // on, overwrites the cached entry too. For example, a wrapper with ver 5 and three eggs
        // sets DataEgg to those three and stores the wrapper under "dc_egg" with version 5.
        if (data_list_data_egg.data_egg != null) {
            DataEgg.SetEggData(data_list_data_egg.data_egg);

            // キャッシュに保存する設定の場合、キャッシュに保存
            if (GameCtrl.GetData().mIsCacheStaticData) {
                // The whole wrapper is cached, so its ver travels with the list, and a later
                // fallback gets back exactly this wrapper's list.
                DataCache.EntryCache (DATA_ID_EGG, data_list_data_egg.ver, data_list_data_egg);
            }
        }
        else {
            // キャッシュに保存している場合
            if (GameCtrl.GetData().mIsCacheStaticData) {
                // A null list only restores data when caching is enabled; with caching off,
                // DataEgg keeps whatever it already held.
                ListDataEgg tmp_data_list_data_egg = DataCache.GetCache<ListDataEgg> (DATA_ID_EGG);
                // A cache miss applies nothing, so the earlier DataEgg contents stay in place.
                if (tmp_data_list_data_egg != null) {
                    DataEgg.SetEggData (tmp_data_list_data_egg.data_egg);
                }
            }
        }
    }

    /**
     * @fn      setRecipeData
     * @brief   RecipeDataのセットアップ
     * @param   [data_list_data_recipe] セットアップ用ListDataRecipe
     */
    private static void setRecipeData(ListDataRecipe data_list_data_recipe)
    {
        // Same apply-or-restore pattern as setEggData, keyed by DATA_ID_RECIPE: a non-null list is
        // applied and cached with its ver, and a null list restores the cached copy when caching
        // is on and an entry exists.
        if (data_list_data_recipe.data_recipe != null) {
            DataRecipe.SetRecipeData(data_list_data_recipe.data_recipe);

            // キャッシュに保存する設定の場合、キャッシュに保存
            if (GameCtrl.GetData().mIsCacheStaticData) {
                DataCache.EntryCache (DATA_ID_RECIPE, data_list_data_recipe.ver, data_list_data_recipe);
            }
        }
        else {
            // キャッシュに保存している場合
            if (GameCtrl.GetData().mIsCacheStaticData) {
                ListDataRecipe tmp_data_list_data_recipe = DataCache.GetCache<ListDataRecipe> (DATA_ID_RECIPE);
                if (tmp_data_list_data_recipe != null) {
                    DataRecipe.SetRecipeData (tmp_data_list_data_recipe.data_recipe);
                }
            }
        }
    }

    /**
     * @fn      setRecipeEggData
     * @brief   RecipeEggDataのセットアップ
     * @param   [data_list_data_recipe_egg] セットアップ用ListDataRecipeEgg
     */
    private static void setRecipeEggData(ListDataRecipeEgg data_list_data_recipe_egg)
    {
        // Same apply-or-restore pattern, keyed by DATA_ID_RECIPE_EGG; an empty list replaces both
        // the live data and the cache entry.
        if (data_list_data_recipe_egg.data_recipe_egg != null) {
            DataRecipeEgg.SetRecipeEggData(data_list_data_recipe_egg.data_recipe_egg);

            // キャッシュに保存する設定の場合、キャッシュに保存
            if (GameCtrl.GetData().mIsCacheStaticData) {
                DataCache.EntryCache (DATA_ID_RECIPE_EGG, data_list_data_recipe_egg.ver, data_list_data_recipe_egg);
            }
        }
        else {
            // キャッシュに保存している場合
            if (GameCtrl.GetData().mIsCacheStaticData) {
                ListDataRecipeEgg tmp_data_list_data_recipe_egg = DataCache.GetCache<ListDataRecipeEgg> (DATA_ID_RECIPE_EGG);
                if (tmp_data_list_data_recipe_egg != null) {
                    DataRecipeEgg.SetRecipeEggData (tmp_data_list_data_recipe_egg.data_recipe_egg);
                }
            }
        }
    }

    /**
     * @fn      setRouletteData
     * @brief   RouletteDataのセットアップ
     * @param   [data_list_data_roulette] セットアップ用ListDataRoulette
     */
    private static void setRouletteData(ListDataRoulette data_list_data_roulette)
    {
        // Same apply-or-restore pattern, keyed by DATA_ID_ROULETTE.
        if (data_list_data_roulette.data_roulette != null) {
            DataRoulette.SetRouletteData(data_list_data_roulette.data_roulette);

            // キャッシュに保存する設定の場合、キャッシュに保存
            if (GameCtrl.GetData().mIsCacheStaticData) {
                DataCache.EntryCache (DATA_ID_ROULETTE, data_list_data_roulette.ver, data_list_data_roulette);
            }
        }
        else {
            // キャッシュに保存している場合
            if (GameCtrl.GetData().mIsCacheStaticData) {
                ListDataRoulette tmp_data_list_data_roulette = DataCache.GetCache<ListDataRoulette> (DATA_ID_ROULETTE);
                if (tmp_data_list_data_roulette != null) {
                    DataRoulette.SetRouletteData (tmp_data_list_data_roulette.data_roulette);
                }
            }
        }
    }

    /**
     * @fn      setItemData
     * @brief   ItemDataのセットアップ
     * @param   [data_list_data_item] セットアップ用ListDataItem
     */
    private static void setItemData(ListDataItem data_list_data_item)
    {
        // Same apply-or-restore pattern, keyed by DATA_ID_ITEM; with caching off, a null list
        // leaves DataItem unchanged.
        if (data_list_data_item.data_item != null) {
            DataItem.SetItemData(data_list_data_item.data_item);

            // キャッシュに保存する設定の場合、キャッシュに保存
            if (GameCtrl.GetData().mIsCacheStaticData) {
                DataCache.EntryCache (DATA_ID_ITEM, data_list_data_item.ver, data_list_data_item);
            }
        }
        else {
            // キャッシュに保存している場合
            if (GameCtrl.GetData().mIsCacheStaticData) {
                ListDataItem tmp_data_list_data_item = DataCache.GetCache<ListDataItem> (DATA_ID_ITEM);
                if (tmp_data_list_data_item != null) {
                    DataItem.SetItemData (tmp_data_list_data_item.data_item);
                }
            }
        }
    }

    /**
     * @fn      setShopData
     * @brief   ShopDataのセットアップ
     * @param   [data_list_data_shop] セットアップ用ListDataShop
     */
    private static void setShopData(ListDataShop data_list_data_shop)
    {
        // Same apply-or-restore pattern, keyed by DATA_ID_SHOP.
        if (data_list_data_shop.data_shop != null) {
            DataShop.SetShopData(data_list_data_shop.data_shop);

            // キャッシュに保存する設定の場合、キャッシュに保存
            if (GameCtrl.GetData().mIsCacheStaticData) {
                DataCache.EntryCache (DATA_ID_SHOP, data_list_data_shop.ver, data_list_data_shop);
            }
        }
        else {
            // キャッシュに保存している場合
            if (GameCtrl.GetData().mIsCacheStaticData) {
                ListDataShop tmp_data_list_data_shop = DataCache.GetCache<ListDataShop> (DATA_ID_SHOP);
                if (tmp_data_list_data_shop != null) {
                    DataShop.SetShopData (tmp_data_list_data_shop.data_shop);
                }
            }
        }
    }

    /**
     * @fn      setPurchaseData
     * @brief   PurchaseDataのセットアップ
     * @param   [data_list_data_purchase] セットアップ用ListDataPurchase
     */
    private static void setPurchaseData(ListDataPurchase data_list_data_purchase)
    {
        // Same apply-or-restore pattern, keyed by DATA_ID_PURCHASE.
        if (data_list_data_purchase.data_purchase != null) {
            DataPurchase.SetPurchaseData(data_list_data_purchase.data_purchase);

            // キャッシュに保存する設定の場合、キャッシュに保存
            if (GameCtrl.GetData().mIsCacheStaticData) {
                DataCache.EntryCache (DATA_ID_PURCHASE, data_list_data_purchase.ver, data_list_data_purchase);
            }
        }
        else {
            // キャッシュに保存している場合
            if (GameCtrl.GetData().mIsCacheStaticData) {
                ListDataPurchase tmp_data_list_data_purchase = DataCache.GetCache<ListDataPurchase> (DATA_ID_PURCHASE);
                if (tmp_data_list_data_purchase != null) {
                    DataPurchase.SetPurchaseData (tmp_data_list_data_purchase.data_purchase);
                }
            }
        }
    }

    /**
     * @fn      setAchieveData
     * @brief   AchieveDataのセットアップ
     * @param   [data_list_data_achieve] セットアップ用ListDataAchieve
     */
    private static void setAchieveData(ListDataAchieve data_list_data_achieve)
    {
        // Same apply-or-restore pattern, keyed by DATA_ID_ACHIEVE.
        if (data_list_data_achieve.data_achieve != null) {
            DataAchieve.SetAchieveData(data_list_data_achieve.data_achieve);

            // キャッシュに保存する設定の場合、キャッシュに保存
            if (GameCtrl.GetData().mIsCacheStaticData) {
                DataCache.EntryCache (DATA_ID_ACHIEVE, data_list_data_achieve.ver, data_list_data_achieve);
            }
        }
        else {
            // キャッシュに保存している場合
            if (GameCtrl.GetData().mIsCacheStaticData) {
                ListDataAchieve tmp_data_list_data_achieve = DataCache.GetCache<ListDataAchieve> (DATA_ID_ACHIEVE);
                if (tmp_data_list_data_achieve != null) {
                    DataAchieve.SetAchieveData (tmp_data_list_data_achieve.data_achieve);
                }
            }
        }
    }

    /**
     * @fn      setLunchBoxData
     * @brief   LunchBoxDataのセットアップ
     * @param   [data_list_data_lunchbox] セットアップ用ListDataLunchBox
     */
    private static void setLunchBoxData(ListDataLunchBox data_list_data_lunchbox)
    {
        if (data_list_data_lunchbox.data_lunchbox != null) {
            // Lunch box data goes through SetLunchBoxObjectData, both here and in the cache
            // fallback below, so both paths fill DataLunchBox the same way.
            DataLunchBox.SetLunchBoxObjectData(data_list_data_lunchbox.data_lunchbox);

            // キャッシュに保存する設定の場合、キャッシュに保存
            if (GameCtrl.GetData().mIsCacheStaticData) {
                DataCache.EntryCache (DATA_ID_LUNCHBOX, data_list_data_lunchbox.ver, data_list_data_lunchbox);
            }
        }
        else {
            // キャッシュに保存している場合
            if (GameCtrl.GetData().mIsCacheStaticData) {
                ListDataLunchBox tmp_data_list_data_lunchbox = DataCache.GetCache<ListDataLunchBox> (DATA_ID_LUNCHBOX);
                if (tmp_data_list_data_lunchbox != null) {
                    DataLunchBox.SetLunchBoxObjectData (tmp_data_list_data_lunchbox.data_lunchbox);
                }
            }
        }
    }

    /**
     * @fn      setPureAdData
     * @brief   PureAdDataのセットアップ
     * @param   [data_list_data_pure_ad] セットアップ用ListDataPureAd
     */
    private static void setPureAdData(ListDataPureAd data_list_data_pure_ad)
    {
        // Same apply-or-restore pattern, keyed by DATA_ID_PURE_AD; both paths call
        // SetBannerPureAdData.
        if (data_list_data_pure_ad.data_pure_ad != null) {
            DataPureAd.SetBannerPureAdData(data_list_data_pure_ad.data_pure_ad);

            // キャッシュに保存する設定の場合、キャッシュに保存
            if (GameCtrl.GetData().mIsCacheStaticData) {
                DataCache.EntryCache (DATA_ID_PURE_AD, data_list_data_pure_ad.ver, data_list_data_pure_ad);
            }
        }
        else {
            // キャッシュに保存している場合
            if (GameCtrl.GetData().mIsCacheStaticData) {
                ListDataPureAd tmp_data_list_pure_ad = DataCache.GetCache<ListDataPureAd> (DATA_ID_PURE_AD);
                if (tmp_data_list_pure_ad != null) {
                    DataPureAd.SetBannerPureAdData (tmp_data_list_pure_ad.data_pure_ad);
                }
            }
        }
    }

    /**
     * @fn      setEventData
     * @brief   EventDataのセットアップ
     * @param   [data_list_data_event] セットアップ用ListDataEvent
     */
    private static void setEventData (ListDataEvent data_list_data_event)
    {
        // Only data_events decides between fresh and cached data; data_eventtime_tables is passed
        // along as it is, whatever it holds. A wrapper with events but no time tables is therefore
        // still applied and cached.
        if (data_list_data_event.data_events != null) {
            DataEvent.SetEventData (data_list_data_event.data_events, data_list_data_event.data_eventtime_tables);

            // キャッシュに保存する設定の場合、キャッシュに保存
            if (GameCtrl.GetData().mIsCacheStaticData) {
                DataCache.EntryCache (DATA_ID_EVENT, data_list_data_event.ver, data_list_data_event);
            }
        }
        else {
            // キャッシュに保存している場合
            if (GameCtrl.GetData().mIsCacheStaticData) {
                ListDataEvent tmp_data_list_data_event = DataCache.GetCache<ListDataEvent> (DATA_ID_EVENT);
                if (tmp_data_list_data_event != null) {
                    // The cached wrapper supplies both lists together, so restored events and time
                    // tables always come from the same cached version.
                    DataEvent.SetEventData (tmp_data_list_data_event.data_events, tmp_data_list_data_event.data_eventtime_tables);
                }
            }
        }
    }

    private static void setHideSeekData (ListDataHideSeek data_list_data_hide_seek)
    {
        // Hide-and-seek data is one object rather than a list, but the null test and the cache
        // fallback work as in the list setters.
        if (data_list_data_hide_seek.data_hide_seek != null) {
            DataHideSeek.SetData (data_list_data_hide_seek.data_hide_seek);

            // キャッシュに保存する設定の場合、キャッシュに保存
            if (GameCtrl.GetData().mIsCacheStaticData) {
                DataCache.EntryCache (DATA_ID_HIDE_SEEK, data_list_data_hide_seek.ver, data_list_data_hide_seek);
            }
        }
        else {
            // キャッシュに保存している場合
            if (GameCtrl.GetData().mIsCacheStaticData) {
                ListDataHideSeek tmp_data_list_data_event = DataCache.GetCache<ListDataHideSeek> (DATA_ID_HIDE_SEEK);
                if (tmp_data_list_data_event != null) {
                    DataHideSeek.SetData (tmp_data_list_data_event.data_hide_seek);
                }
            }
        }
    }

    /**
     * @fn      setFoodStuffData
     * @brief   FoodStuffDataのセットアップ
     * @param   [data_list_data_food_stuff] セットアップ用ListDataFoodStuff
     */
    private static void setFoodStuffData (ListDataFoodStuff data_list_data_food_stuff)
    {
        // Same apply-or-restore pattern, keyed by DATA_ID_FOOD_STUFF.
        if (data_list_data_food_stuff.data_food_stuff != null) {
            DataFoodStuff.SetData (data_list_data_food_stuff.data_food_stuff);

            // キャッシュに保存する設定の場合、キャッシュに保存
            if (GameCtrl.GetData().mIsCacheStaticData) {
                DataCache.EntryCache (DATA_ID_FOOD_STUFF, data_list_data_food_stuff.ver, data_list_data_food_stuff);
            }
        }
        else {
            // キャッシュに保存している場合
            if (GameCtrl.GetData().mIsCacheStaticData) {
                ListDataFoodStuff tmp_data_list_data_food_stuff = DataCache.GetCache<ListDataFoodStuff> (DATA_ID_FOOD_STUFF);
                if (tmp_data_list_data_food_stuff != null) {
                    DataFoodStuff.SetData (tmp_data_list_data_food_stuff.data_food_stuff);
                }
            }
        }
    }

    /**
     * @fn      setDiagnosticData
     * @brief   DiagnosticDataのセットアップ
     * @param   [data_list_data_diagnostic] セットアップ用ListDataDiagnostic
     */
    private static void setDiagnosticData (ListDataDiagnostic data_list_data_diagnostic)
    {
        // Same apply-or-restore pattern, keyed by DATA_ID_DIAGNOSTIC.
        if (data_list_data_diagnostic.data_diagnostic != null) {
            DataDiagnostic.SetData (data_list_data_diagnostic.data_diagnostic);

            // キャッシュに保存する設定の場合、キャッシュに保存
            if (GameCtrl.GetData().mIsCacheStaticData) {
                DataCache.EntryCache (DATA_ID_DIAGNOSTIC, data_list_data_diagnostic.ver, data_list_data_diagnostic);
            }
        }
        else {
            // キャッシュに保存している場合
            if (GameCtrl.GetData().mIsCacheStaticData) {
                ListDataDiagnostic tmp_data_list_data_diagnostic = DataCache.GetCache<ListDataDiagnostic> (DATA_ID_DIAGNOSTIC);
                if (tmp_data_list_data_diagnostic != null) {
                    DataDiagnostic.SetData (tmp_data_list_data_diagnostic.data_diagnostic);
                }
            }
        }
    }

    /**
     * @fn      setTradeData
     * @brief   TradeDataのセットアップ
     * @param   [data_list_data_trade] セットアップ用ListDataTrade
     */
    private static void setTradeData (ListDataTrade data_list_data_trade)
    {
        // Same apply-or-restore pattern, keyed by DATA_ID_TRADE.
        if (data_list_data_trade.data_trade != null) {
            DataTrade.SetTradeData (data_list_data_trade.data_trade);

            // キャッシュに保存する設定の場合、キャッシュに保存
            if (GameCtrl.GetData().mIsCacheStaticData) {
                DataCache.EntryCache (DATA_ID_TRADE, data_list_data_trade.ver, data_list_data_trade);
            }
        }
        else {
            // キャッシュに保存している場合
            if (GameCtrl.GetData().mIsCacheStaticData) {
                ListDataTrade tmp_data_list_data_trade = DataCache.GetCache<ListDataTrade> (DATA_ID_TRADE);
                if (tmp_data_list_data_trade != null) {
                    DataTrade.SetTradeData (tmp_data_list_data_trade.data_trade);
                }
            }
        }
    }

    /**
     * @fn      setDoubleUpData
     * @brief   DoubleUpデータのセットアップ
     * @param   [data_list_data_doubleup] セットアップ用DoubleUpデータ
     */
    private static void setDoubleUpData (ListDataDoubleUp data_list_data_doubleup)
    {
        // Same apply-or-restore pattern; the cache key is DATA_ID_DOUBLEUP_ROULETTE, even though
        // the data and holder are named for double-up.
        if (data_list_data_doubleup.data_doubleup != null) {
            DataDoubleup.SetDoubleUpData (data_list_data_doubleup.data_doubleup);
            
            // キャッシュに保存する設定の場合、キャッシュに保存
            if (GameCtrl.GetData().mIsCacheStaticData) {
                DataCache.EntryCache (DATA_ID_DOUBLEUP_ROULETTE, data_list_data_doubleup.ver, data_list_data_doubleup);
            }
        }else {
            // キャッシュに保存している場合
            if (GameCtrl.GetData().mIsCacheStaticData) {
                ListDataDoubleUp tmp_data_list_data_doubleup = DataCache.GetCache<ListDataDoubleUp>(DATA_ID_DOUBLEUP_ROULETTE);
                if (tmp_data_list_data_doubleup != null) {
                    DataDoubleup.SetDoubleUpData (tmp_data_list_data_doubleup.data_doubleup);
                }
            }
        }
    }

    /**
     * @fn      ReqGameData
     * @brief   ゲームデータをリクエストする
     * @param   [guid] ゲストID
     * @param   [on_finished] 終了時関数
     */
    public static void ReqGameData(string guid, OnFinished on_finished = null)
    {
        // The uid parameter comes from the guid argument, while the other servers read
        // g2User.mGuid; a caller can therefore ask for data before that field is set.
        List<CWww.Param> param_list = new List<CWww.Param>();
        param_list.Add(new CWww.Param("uid", guid));

        // キャッシュに保存する設定の場合、キャッシュバージョンをセット
        if (GameCtrl.GetData().mIsCacheStaticData) {
            // Each entry sends the version of the wrapper cached under that id as a string, so the
            // request carries the version the client already holds for each kind.
            param_list.Add(new CWww.Param(DATA_ID_EGG, DataCache.GetVersion<ListDataEgg> (DATA_ID_EGG).ToString()));
            param_list.Add(new CWww.Param(DATA_ID_RECIPE, DataCache.GetVersion<ListDataRecipe> (DATA_ID_RECIPE).ToString()));
            param_list.Add(new CWww.Param(DATA_ID_RECIPE_EGG, DataCache.GetVersion<ListDataRecipeEgg> (DATA_ID_RECIPE_EGG).ToString()));
            param_list.Add(new CWww.Param(DATA_ID_ROULETTE, DataCache.GetVersion<ListDataRoulette> (DATA_ID_ROULETTE).ToString()));
            param_list.Add(new CWww.Param(DATA_ID_ITEM, DataCache.GetVersion<ListDataItem> (DATA_ID_ITEM).ToString()));
            param_list.Add(new CWww.Param(DATA_ID_SHOP, DataCache.GetVersion<ListDataShop> (DATA_ID_SHOP).ToString()));
            param_list.Add(new CWww.Param(DATA_ID_PURCHASE, DataCache.GetVersion<ListDataPurchase> (DATA_ID_PURCHASE).ToString()));
            param_list.Add(new CWww.Param(DATA_ID_ACHIEVE, DataCache.GetVersion<ListDataAchieve> (DATA_ID_ACHIEVE).ToString()));
            param_list.Add(new CWww.Param(DATA_ID_LUNCHBOX, DataCache.GetVersion<ListDataLunchBox> (DATA_ID_LUNCHBOX).ToString()));
            param_list.Add(new CWww.Param(DATA_ID_PURE_AD, DataCache.GetVersion<ListDataPureAd> (DATA_ID_PURE_AD).ToString()));
            param_list.Add(new CWww.Param(DATA_ID_EVENT, DataCache.GetVersion<ListDataEvent> (DATA_ID_EVENT).ToString()));
            param_list.Add(new CWww.Param(DATA_ID_HIDE_SEEK, DataCache.GetVersion<ListDataHideSeek> (DATA_ID_HIDE_SEEK).ToString()));
            param_list.Add(new CWww.Param(DATA_ID_FOOD_STUFF, DataCache.GetVersion<ListDataFoodStuff> (DATA_ID_FOOD_STUFF).ToString()));
            param_list.Add(new CWww.Param(DATA_ID_DIAGNOSTIC, DataCache.GetVersion<ListDataDiagnostic> (DATA_ID_DIAGNOSTIC).ToString()));
            param_list.Add(new CWww.Param(DATA_ID_TRADE, DataCache.GetVersion<ListDataTrade> (DATA_ID_TRADE).ToString()));
        }

        // The callback keeps this local copy of its own handle; by the time it runs, mWwwGid may
        // already hold a newer request's handle.
        uint www_gid = 0;
        mWwwGid = www_gid = CWww.Request(Constants.SERVER_NAME + "user/get_game_data", param_list.ToArray(), delegate (string res_str)
        {
            // On failure, nothing is parsed or applied, and the holders keep their previous data;
            // only on_finished and the release run.
            if (BaseServer.IsSuccess(res_str))
            {
                // Wrappers missing from the response stay null, and the checks below skip them.
                ReceiveData res = MiniJsonWrapper.ToObject<ReceiveData>(res_str);
                // A wrapper that is absent from the response is skipped entirely, so no cache
                // fallback happens for it. The fallback runs only when the wrapper is present with
                // a null inner list.
                if (res.list_data_egg != null) {
                    setEggData(res.list_data_egg);
                }
                if (res.list_data_recipe != null) {
                    setRecipeData(res.list_data_recipe);
                }
                if (res.list_data_recipe_egg != null) {
                    setRecipeEggData(res.list_data_recipe_egg);
                }
                if (res.list_data_roulette != null) {
                    setRouletteData(res.list_data_roulette);
                }
                if (res.list_data_item != null) {
                    setItemData(res.list_data_item);
                }
                if (res.list_data_shop != null) {
                    setShopData(res.list_data_shop);
                }
                if (res.list_data_purchase != null) {
                    setPurchaseData(res.list_data_purchase);
                }
                if (res.list_data_achieve != null) {
                    setAchieveData(res.list_data_achieve);
                }
                if (res.list_data_lunchbox != null) {
                    setLunchBoxData(res.list_data_lunchbox);
                }
                if (res.list_data_pure_ad != null) {
                    setPureAdData(res.list_data_pure_ad);
                }
                if (res.list_data_event != null) {
                    setEventData(res.list_data_event);
                }
                if (res.list_data_hide_seek != null) {
                    setHideSeekData (res.list_data_hide_seek);
                }
                if (res.list_data_food_stuff != null) {
                    setFoodStuffData (res.list_data_food_stuff);
                }
                if (res.list_data_diagnostic != null) {
                    setDiagnosticData (res.list_data_diagnostic);
                }
                if (res.list_data_trade != null) {
                    setTradeData (res.list_data_trade);
                }
                if (res.list_data_doubleup != null) {
                    setDoubleUpData (res.list_data_doubleup);
                }
                // お知らせ.
                if (res.data_information != null) {
                    // Information is set here without DataInformation.InitInformationDatas and
                    // without the read-list pruning in InformationServer.RequestInformationList,
                    // so this path does not clear earlier entries or saved read state first.
                    DataInformation.SetInfoData(res.data_information);
                }
                // コラボ
                if (res.data_collabo != null) {
                    CollaboServer.SetLists (res.data_collabo);
                }
                // EVENT協賛レシピ
                if (res.data_event_target_egg != null) {
                    EventCookingPartyServer.SetLists (res.data_event_target_egg);
                }
                // ユーザタマゴ
                if (res.user_egg != null) {
                    // User data is never cached; each holder is replaced only when its list is
                    // present, and otherwise keeps its earlier contents.
                    UserEgg.SetEggData(res.user_egg);
                }
                // ユーザアイテム
                if (res.user_item != null) {
                    UserItem.SetItemData(res.user_item);
                }
                // ユーザ調理器具
                if (res.user_cookware != null) {
                    UserCookware.SetUserCookWareData(res.user_cookware);
                }
                // ユーザレシピ
                if (res.user_recipe != null) {
                    UserRecipe.SetUserReceipeData(res.user_recipe);
                }
                // ユーザ実績
                if (res.user_achieve != null) {
                    UserAchieve.SetUserAchieveData(res.user_achieve);
                }
                // ユーザプレゼントタマゴ
                if (res.user_presents != null)
                {
                    UserPresent.SetUserPresentData(res.user_presents);
                }
            }

            if (on_finished != null)
            {
                // on_finished gets the raw response string on both success and failure, so callers
                // must check success themselves. On success, every holder has been updated before
                // this call.
                on_finished(res_str);
            }

            // The handle is killed after on_finished, so the callback can still use the request; a
            // request the callback starts itself keeps its own handle.
            ReleaseRequest(ref mWwwGid, www_gid);
        } );
    }

    /// <summary>
    /// 静的データのリスト
    /// </summary>
    public class ListDataEgg
    {
        /// <summary>
        /// Version that setters store with the cache entry; the request later sends it back through
        /// DataCache.GetVersion.
        /// </summary>
        public int ver;
        /// <summary>
        /// The list starts as an empty list, so a null here can only come from what the parser
        /// assigns.
        /// </summary>
        public List<DataEgg.Data> data_egg = new List<DataEgg.Data>();
    }
    public class ListDataRecipe
    {
        public int ver;
        public List<DataRecipe.Data> data_recipe = new List<DataRecipe.Data>();
    }
    public class ListDataRecipeEgg
    {
        public int ver;
        public List<DataRecipeEgg.Data> data_recipe_egg = new List<DataRecipeEgg.Data>();
    }
    public class ListDataRoulette
    {
        public int ver;
        public List<DataRoulette.Data> data_roulette = new List<DataRoulette.Data>();
    }
    public class ListDataItem
    {
        public int ver;
        public List<DataItem.Data> data_item = new List<DataItem.Data>();
    }
    public class ListDataShop
    {
        public int ver;
        public List<DataShop.Data> data_shop = new List<DataShop.Data>();
    }
    public class ListDataPurchase
    {
        public int ver;
        public List<DataPurchase.Data> data_purchase = new List<DataPurchase.Data>();
    }
    public class ListDataAchieve
    {
        public int ver;
        public List<DataAchieve.Data> data_achieve = new List<DataAchieve.Data>();
    }
    public class ListDataLunchBox
    {
        public int ver;
        public List<DataLunchBox.Data> data_lunchbox = new List<DataLunchBox.Data>();
    }
    public class ListDataPureAd
    {
        public int ver;
        public List<DataPureAd.Data> data_pure_ad = new List<DataPureAd.Data>();
    }
    public class ListDataEvent
    {
        public int ver;
        /// <summary>
        /// Events and their time tables travel in one wrapper and share a single ver and cache
        /// entry.
        /// </summary>
        public List<DataEvent.ReceiveData> data_events = new List<DataEvent.ReceiveData>();
        public List<DataEvent.TimeTableData> data_eventtime_tables = new List<DataEvent.TimeTableData>();
    }
    public class ListDataHideSeek
    {
        public int ver;
        /// <summary>
        /// A single object rather than a list, unlike the other wrappers.
        /// </summary>
        public DataHideSeek.Data data_hide_seek = new DataHideSeek.Data();
    }
    public class ListDataFoodStuff
    {
        public int ver;
        public List<DataFoodStuff.Data> data_food_stuff = new List<DataFoodStuff.Data>();
    }
    public class ListDataDiagnostic
    {
        public int ver;
        public List<DataDiagnostic.Data> data_diagnostic = new List<DataDiagnostic.Data>();
    }
    private class ListDataTrade
    {
        public int ver;
        public List<DataTrade.Data> data_trade = new List<DataTrade.Data>();
    }
    private class ListDataDoubleUp
    {
        public int ver;
        public List <DataDoubleup.Data> data_doubleup = new List<DataDoubleup.Data>();
    }
    /// <summary>
    /// Mirrors the JSON response; any part the response omits stays null and is skipped by the
    /// callback.
    /// </summary>
    private class ReceiveData
    {
        public ListDataEgg list_data_egg;
        public ListDataRecipe list_data_recipe;
        public ListDataRecipeEgg list_data_recipe_egg;
        public ListDataRoulette list_data_roulette;
        public ListDataItem list_data_item;
        public ListDataShop list_data_shop;
        public ListDataPurchase list_data_purchase;
        public ListDataAchieve list_data_achieve;
        public ListDataLunchBox list_data_lunchbox;
        public ListDataPureAd list_data_pure_ad;
        public ListDataEvent list_data_event;
        public ListDataHideSeek list_data_hide_seek;
        public ListDataFoodStuff list_data_food_stuff;
        public ListDataDiagnostic list_data_diagnostic;
        public ListDataTrade list_data_trade;
        public ListDataDoubleUp list_data_doubleup;
        public List<DataInformation.Data> data_information;
        public List<CollaboServer.ReceiveCollaboData> data_collabo;
        public List<EventCookingPartyServer.ReceiveTargetEggData> data_event_target_egg;
        
        public List<UserEgg.Data> user_egg;
        public List<UserItem.Data> user_item;
        public List<UserCookware.Data> user_cookware;
        public List<UserAchieve.Data> user_achieve;
        public List<UserRecipe.Data> user_recipe;
        public List<UserPresent.Data> user_presents;
        /// <summary>
        /// Starts as ServerDefine.FAILED before any parsed value is assigned.
        /// </summary>
        public string result = ServerDefine.FAILED;
    }
}
