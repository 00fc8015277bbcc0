/*
 * Wraps the Tapjoy SDK behind static state for video zones and offer-wall placements. Init hooks
 * the SDK events once. After a successful connect, each zone and placement string gets a
 * TJPlacement that requests content. The OnContentReady handler keeps playableZoneList in step
 * with what can be shown. Play and OfferWallPlay look the placement up there, store one finish
 * callback and one pause callback shared by both kinds, and show the content. The dismiss handler
 * fires the finish callback once, drops the entry and requests fresh content. Tracking calls are
 * skipped without error until the connect succeeds.
 */
using System;
using System.Collections.Generic;
using TapjoyUnity;
using UnityEngine;

public class TapJoyHelper
{
    /// <summary>
    /// Values 0, 1 and 2 index placements in order, so the enum and the array must stay aligned.
    /// </summary>
    public enum eOFFER_WALL_PLACE
    {
        BUY_RECIPE,
        GACHA,
        PURCHASE_POP
    };


    private static string[] placements = new string[]
    {
        "wall_recipe_buy",
        "wall_gacha",
        "wall_purchase"
    };

    /// <summary>
    /// Indices 0 to 2 are the zoneNo values that Play and IsAdPlayable accept; any other value
    /// throws IndexOutOfRangeException.
    /// </summary>
    private static string[] zones = new string[]
    {
        "gacha",
        "roulette",
        "tv"
    };

    public delegate void OnAdFinishDelegate( TJPlacement placement );
    public delegate void OnAdPauseDelegate( bool isPaused );

    private static bool IsConnected = false;
    private static bool mIsSendUserId = false;
    /// <summary>
    /// Holds both zones and offer-wall placements, since both share one OnContentReady handler. It
    /// is keyed by GetName(), which lookups compare against the zone and placement strings.
    /// </summary>
    private static Dictionary<string, TJPlacement> playableZoneList = new Dictionary<string, TJPlacement>();
    private static bool initialized = false;
    /// <summary>
    /// Maps each created placement back to the string it was created from.
    /// </summary>
    private static Dictionary<TJPlacement, string> placementSave = new Dictionary<TJPlacement, string>();
    /// <summary>
    /// Only one finish callback and one pause callback exist at a time; a new Play or OfferWallPlay
    /// replaces any earlier pair.
    /// </summary>
    public static OnAdFinishDelegate adFinishCallback = null;
    public static OnAdPauseDelegate adPauseCallback = null;

    /// <summary>
    /// place_no is an eOFFER_WALL_PLACE value cast to int; out-of-range values throw.
    /// </summary>
    private static String GetPlacementID(int place_no)
    {
        return placements[place_no];
    }

    private static String GetZoneID(int zoneNo)
    {
        return zones[zoneNo];
    }

    public static bool IsInitialized()
    {
        return initialized;
    }

    public static void Init()
    {
        // This guard makes Init idempotent, so the event handlers are attached only once.
        if (initialized)
        {
            return;
        }

        // Connect Success/Failure 用のデリゲートを設定する
        Tapjoy.OnConnectSuccess += HandleConnectSuccess;
        Tapjoy.OnConnectFailure += HandleConnectFailure;

        TJPlacement.OnContentDismiss += OnAdFinished;

        // プレースメントのコンテンツが準備できた段階でコールバック
        TJPlacement.OnContentReady += (placement) =>
        {
            // Both checks must pass. Content that is available but not yet ready counts as
            // unplayable and removes any earlier entry.
            bool isReady = placement.IsContentAvailable() && placement.IsContentReady();
            string id = placement.GetName();

            if (isReady)
            {
                // 再生可能ゾーンの更新
                if (!playableZoneList.ContainsKey(id))
                {
                    playableZoneList.Add(id, placement);
                }
            }
            else
            {
                // 再生不能ゾーンの削除
                if (playableZoneList.ContainsKey(id))
                {
                    playableZoneList.Remove(id);
                }
            }
        };

        initialized = true;
    }

    //ディスリゲート
    private static void HandleConnectSuccess()
    {
        // This is set first so the SetUserId call below is not skipped by its connection guard.
        IsConnected = true;

        if (!string.IsNullOrEmpty(g2User.mGuid))
        {
            // ユーザー guid をトラッキングする（int型で値が大きいため、文字列に変換して送信する）
            SetUserId(g2User.mGuid);
        }

        foreach (var item in zones)
        {
            // ゾーンのインスタンスを生成
            TJPlacement placement01 = TJPlacement.CreatePlacement(item);
            // A null placement is skipped and never requests content.
            if (placement01 != null)
            {
                // コンテンツを要求
                placement01.RequestContent();
                placementSave.Add(placement01, item);
            }
        }
        foreach (var item in placements)
        {
            // プレイスメントのインスタンスを生成
            TJPlacement placement01 = TJPlacement.CreatePlacement(item);
            if (placement01 != null)
            {
                // コンテンツを要求
                placement01.RequestContent();
                placementSave.Add(placement01, item);
            }
        }

    }


    //ディスリゲート
    private static void HandleConnectFailure()
    {
    }



    public static void SetUserId(string userId)
    {
        // The ID is sent only once per run, so later calls are ignored even with a different ID.
        // Calls before connect leave mIsSendUserId false, so a retry can still succeed.
        if (!IsConnected) { return; }
        if (mIsSendUserId) { return; }
        Tapjoy.SetUserID(userId);
        mIsSendUserId = true;
    }

    /// <summary>
    /// Like the other tracking calls, this is dropped without error before connect.
    /// </summary>
    public static void SetUserLevel(int userLevel)
    {
        if (!IsConnected) { return; }
        Tapjoy.SetUserLevel(userLevel);
    }

    public static void SetUserFriendCount(int friendCount)
    {
        if (!IsConnected) { return; }
        Tapjoy.SetUserFriendCount(friendCount);
    }

    public static void setUserCohortVariable(int variableIndex, string value)
    {
        if (!IsConnected) { return; }
        Tapjoy.SetUserCohortVariable(variableIndex, value);
    }

    public static void TrackPurchase(string productIdentifier, string currencyCode, double price, string campaignId = null)
    {
        if (!IsConnected) { return; }
        Tapjoy.TrackPurchase(productIdentifier, currencyCode, price, campaignId);
    }

    public static void TrackEvent(string category, string name, string parameter1, string parameter2)
    {
        if (!IsConnected) { return; }
        // Unused value slots are passed as 0 here, and as null names with 0 values in the
        // overloads below.
        Tapjoy.TrackEvent(category,
                          name,
                          parameter1,
                          parameter2,
                          0);
    }

    public static void TrackEvent(string category, string name, string parameter1, string parameter2,
                                             string value1Name, long value1)
    {
        if (!IsConnected) { return; }
        Tapjoy.TrackEvent(category,
                          name,
                          parameter1,
                          parameter2,
                          value1Name,
                          value1,
                          null,
                          0,
                          null,
                          0);
    }

    public static void TrackEvent(string category, string name, string parameter1, string parameter2,
                                             string value1Name, long value1, string value2Name, long value2)
    {
        if (!IsConnected) { return; }
        Tapjoy.TrackEvent(category,
                          name,
                          parameter1,
                          parameter2,
                          value1Name,
                          value1,
                          value2Name,
                          value2,
                          null,
                          0);
    }

    public static void TrackEvent(string category, string name, string parameter1, string parameter2,
                                             string value1Name, long value1, string value2Name,
                                             long value2, string value3Name, long value3)
    {
        if (!IsConnected) { return; }
        Tapjoy.TrackEvent(category,
                          name,
                          parameter1,
                          parameter2,
                          value1Name,
                          value1,
                          value2Name,
                          value2,
                          value3Name,
                          value3);
    }


    /// <summary>
    /// Example: zoneNo 1 checks for the key roulette, which exists only after its content reported
    /// ready and until it is next dismissed.
    /// </summary>
    public static bool IsAdPlayable(int zoneNo)
    {
        // TapjoyUnityが初期化されていなかったら、再生できない
        if (!initialized) { return false; }

        // 再生可能なリストに再生したいゾーンが存在するか調べる
        return playableZoneList.ContainsKey(GetZoneID(zoneNo));
    }

    public static bool Play(int zoneNo, OnAdFinishDelegate finishFunc = null,
                            OnAdPauseDelegate pauseFunc = null)
    {
        // TapjoyUnityが初期化されていなかったら、再生できない
        if (!initialized) { return false; }
        // 再生可能なリストに再生したいゾーンが存在しない場合
        if (!IsAdPlayable(zoneNo)) { return false; }

        // コールバックを保存しておく
        adFinishCallback = finishFunc;
        adPauseCallback = pauseFunc;

        // 動画の再生
        try
        {
            // Any exception from ShowContent is caught and reported as false; the callbacks stored
            // above stay in place.
            playableZoneList[GetZoneID(zoneNo)].ShowContent();
        }
        catch (Exception)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// The pause callback reports each pause after a Play, and is cleared once it has reported
    /// the resume.
    /// </summary>
    public static void OnApplicationPause(bool pauseStatus)
    {
        if (!initialized) { return; }

        if (adPauseCallback != null)
        {
            adPauseCallback(pauseStatus);
            if (!pauseStatus)
            {
                adPauseCallback = null;
            }
        }
    }

    private static void OnAdFinished(TJPlacement placement)
    {
        // The callback is cleared after its one call, so later dismisses without a new Play do not
        // repeat it.
        if (adFinishCallback != null)
        {
            adFinishCallback(placement);
            adFinishCallback = null;
        }
        // Removing the entry makes IsAdPlayable false until the new request below triggers
        // OnContentReady again.
        playableZoneList.Remove(placement.GetName());
        // 再度Offerの要求を行う（次の動画を読み込む）
        placement.RequestContent();
    }

    /// <summary>
    /// オファーウォールが再生可能かどうかを返します。
    /// </summary>
    /// <param name="place_no">遊べる所</param>
    /// <returns>再生可能かどうか</returns>
    public static bool IsOfferWallReady(int place_no)
    {
        // TapjoyUnityが初期化されていなかったら、再生できない
        if (!initialized) { return false; }

        // 再生可能なリストに再生したいゾーンが存在するか調べる
        if (!playableZoneList.ContainsKey(GetPlacementID(place_no))) { return false; }

        // コンテンツが準備できているか問い合わせる
        if (!playableZoneList[GetPlacementID(place_no)].IsContentReady()) { return false; }

        // Even when content is ready, a check made before the user ID is sent returns false. It
        // tries to send the ID so that a later check can return true.
        if (!mIsSendUserId)
        {
            if (!string.IsNullOrEmpty(g2User.mGuid))
            {
                // ユーザー guid をトラッキングする（int型で値が大きいため、文字列に変換して送信する）
                SetUserId(g2User.mGuid);
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// オファーウォールを再生します。
    /// </summary>
    /// <param name="place_no">遊べる所</param>
    /// <param name="finishFunc">終了時に呼ばれるコールバック</param>
    /// <param name="pauseFunc">アプリの一時停止・再開時に呼ばれるコールバック。第一引数は一時停止状態が入る。</param>
    /// <returns>再生が始まったかどうか</returns>
    public static bool OfferWallPlay(int place_no, OnAdFinishDelegate finishFunc = null,
                            OnAdPauseDelegate pauseFunc = null)
    {
        // TapjoyUnityが初期化されていなかったら、再生できない
        if (!initialized) { return false; }

        // 再生可能なリストに再生したいゾーンが存在するか調べる
        if (!playableZoneList.ContainsKey(GetPlacementID(place_no))) { return false; }

        // ユーザIDが送信されていない場合はオファーウォールを起動しない。
        if (!mIsSendUserId)
        {
            return false;
        }

        // コールバックを保存しておく
        adFinishCallback = finishFunc;
        adPauseCallback = pauseFunc;

        // 広告の再生
        try
        {
            // The WallOpen event, carrying the placement string, is tracked only after ShowContent
            // returns without throwing.
            playableZoneList[GetPlacementID(place_no)].ShowContent();
        }
        catch (Exception)
        {
            return false;
        }

        //オファーウォール起動送信。
        TrackEvent("OfferWall", "WallOpen", GetPlacementID(place_no), string.Empty);

        return true;
    }
}
