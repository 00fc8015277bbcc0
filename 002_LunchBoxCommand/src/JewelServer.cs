/*
 * Handles two payment requests for the current user, reading the jewel holdings and exchanging
 * silver eggs for gold eggs. Both store their handle in the same mWwwGid, so a newer request of
 * either kind replaces the stored handle. The exchange also records how many gold eggs it granted
 * in a static counter, which callers read through GetExchangeGoldEggCount after the request
 * finishes.
 */
using System.Collections.Generic;
using UnityEngine;

//----------------------------------------------------------------------
// @ 所持ジュエル
//----------------------------------------------------------------------
public class JewelServer : BaseServer
{
    /// <summary>
    /// Gold eggs granted by the last exchange; it is reset to 0 when each exchange request starts.
    /// </summary>
    private static int mExchangeGoldEggCount;
    /**
     * @fn      RequestUserJewel
     * @brief   ジュエル所持状況をリクエストする
     * @param   [on_finished] 終了時関数
     */
    private static uint mWwwGid = 0;
    public static void RequestUserJewel(OnFinished on_finished = null)
    {
        CWww.Param[] param_list = new CWww.Param[] { new CWww.Param("uid", g2User.mGuid) };

        uint gid = 0;
        gid = mWwwGid = CWww.Request(Constants.SERVER_NAME + "payment/get_user_jewel", param_list, delegate(string res_str)
        {
            if ( BaseServer.IsSuccess(res_str) )
            {
                ReceiveData res = MiniJsonWrapper.ToObject<ReceiveData>(res_str);
				if ( res.user_jewel != null )
				{
					// Set only when the response includes user_jewel; otherwise the earlier
					// holdings stay.
					UserJewel.SetUserJewel(res.user_jewel);
				}
            }
            if (on_finished != null)
            {
                on_finished(res_str);
            }
            ReleaseRequest(ref mWwwGid, gid);
        } );
    }

    /// <summary>
    /// 交換で獲得したゴールドエッグの数.
    /// </summary>
    /// <returns></returns>
    public static int GetExchangeGoldEggCount ()
    {
        // Gives 0 while an exchange is pending, after a failed exchange, or when the server
        // reported no positive count.
        return mExchangeGoldEggCount;
    }

    /**
     * @fn      RequestShilverEggExchange
     * @brief   シルバーエッグからゴールドエッグへの交換
     * @param   [on_finished] 終了時関数
     */
    public static void RequestShilverEggExchange (OnFinished on_finished = null)
    {
        // The reset comes before the request, so a stale count from a previous exchange can never
        // be read while this one is pending.
        mExchangeGoldEggCount = 0;
        CWww.Param[] param_list = new CWww.Param[] { new CWww.Param("uid", g2User.mGuid) };

        uint gid = 0;
        gid = mWwwGid = CWww.Request (Constants.SERVER_NAME + "payment/exchange_silver_egg", param_list, delegate (string res_str)
        {   
            if (BaseServer.IsSuccess (res_str))
            {   
                ReceiveExchangeSilverEggData res = MiniJsonWrapper.ToObject<ReceiveExchangeSilverEggData>(res_str);
                if(res.user_data != null)
                {
                    g2User.SetUserData (res.user_data, false);
                }
                // Zero or negative counts are ignored, which leaves the counter at the 0 set at
                // request start; for example, recieve_gold_egg 3 sets it to 3, and 0 keeps it at
                // 0.
                if(res.recieve_gold_egg > 0)
                {
                    mExchangeGoldEggCount = res.recieve_gold_egg;
                }
            }   

            if (on_finished != null)
            {   
                on_finished (res_str);
            }   

            // The exchange's own handle is passed, so if RequestUserJewel has since replaced
            // mWwwGid, that newer handle is left in place.
            ReleaseRequest(ref mWwwGid, gid);
        } );  
    }  

    private class ReceiveData
    {
        public List<UserJewel.Data> user_jewel;
        public string result = ServerDefine.FAILED;
    }

    private class ReceiveExchangeSilverEggData
    {
        public g2User.Data user_data;
        public int recieve_gold_egg;
        public string result = ServerDefine.FAILED;
    }
}
