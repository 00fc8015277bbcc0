/*
 * Sends ad-related requests: claiming the reward after a video ad, logging video ad choices,
 * fetching pure-ad interstitial data and logging pure-ad events. Each request kind has its own id
 * field, and a call returns at once while that field is non-zero. A second call of the same kind
 * during a request is therefore dropped without calling on_finished. Each callback passes the raw
 * reply to on_finished, then kills the request and sets its field back to zero, which lets the
 * next call of that kind through.
 */
using UnityEngine;
using System.Collections.Generic;

public class AdServer :  BaseServer
{
    /// <summary>
    /// Sent to the server as its int value: UNKNOWN is 0, SELECT_YES 1, SELECT_NO 2.
    /// </summary>
    public enum eSELECT_STATE
    {
        UNKNOWN,
        SELECT_YES,
        SELECT_NO
    }

    public enum eLOG_STATE
    {
        DISABLE,
        ENABLE_YES,
        ENABLE_YES_NO,
    }


    /// <summary>
    /// Sent as its int value, so reordering these members changes what the server receives;
    /// ROOM_PRESENT is 1 and TV is 4.
    /// </summary>
    public enum eMOVIE_PALCE
    {
        UNKNOWN,
        ROOM_PRESENT,
        ROULETTE,
        GACHA,
        TV
    }

	/// <summary>
	/// Every section is optional; the reward callback applies only the non-null ones.
	/// </summary>
	class AdRewardReceiveData
    {
        public string result = BaseServer.FAILED;
		public UserPresent.Data user_present = null;
		public g2User.Data user_data;
		public List<UserItem.Data> user_item = null;
		public GameCtrl.Data game_ctrl = null;
	}

    class PureAdReceiveData
    {
        public string result = BaseServer.FAILED;
        public DataPureAd.Data pure_ad_data = null;
    }

    private static uint mWwwGid = 0;
    /// <summary>
    /// 動画再生ボタンを押したとたき報酬を取得する処理
    /// </summary>
    /// <param name="movie_rest_count">再生した際の残り回数</param>
    /// <param name="is_play_failed">広告の再生に失敗した場合</param>
    /// <param name="on_finished"></param>
    public static void AdRewardRequest(int movie_rest_count, bool is_play_failed, OnFinished on_finished = null)
    {
        // While a reward request is pending, this call does nothing, so a repeated tap cannot ask
        // for the reward a second time.
        if (0 != mWwwGid) { return; }
		CWww.Param[]	prms	= new CWww.Param[]{
			new CWww.Param("uid", g2User.mGuid),
            new CWww.Param("movie_rest_count", movie_rest_count.ToString()),
            new CWww.Param("is_play_failed", is_play_failed ? "1" : "0")
		};
		mWwwGid = CWww.Request( Constants.SERVER_NAME + "ad/ad_reward_receive", prms,
			(string res_str)=>
			{
				if(IsSuccess(res_str))
				{
					AdRewardReceiveData	receive_data	= MiniJsonWrapper.ToObject<AdRewardReceiveData>( res_str );

                    if (receive_data.user_present != null)
                    {
                        UserPresent.SetReceivePresentData(receive_data.user_present);
                    }

					if(receive_data.user_data != null)
					{
						g2User.SetUserData(receive_data.user_data, true);
					}
					
					if(receive_data.user_item != null)
					{
						UserItem.SetItemData(receive_data.user_item);
						
					}

					if( receive_data.game_ctrl != null ){
						GameCtrl.SetGameCtrlData(receive_data.game_ctrl);
					}
				}

                if (on_finished != null) { on_finished(res_str); }

                // Kills by the field's current value. No other request of this kind can start
                // while the field is non-zero, so that value is this request's id.
                CWww.Kill(mWwwGid);
				mWwwGid	= 0;
			}
		);
	}

    private static uint mWwwMovieLogGid = 0;
    /// <summary>
    /// 動画広告の視聴ログを送信する
    /// </summary>
    /// <param name="place">再生場所</param>
    /// <param name="state">選択状態</param>
    /// <param name="on_finished"></param>
    public static void MovieLogRequest(eMOVIE_PALCE place, eSELECT_STATE state, OnFinished on_finished = null)
    {
        // As with the reward, a log sent while another is pending is dropped and its on_finished
        // never runs.
        if (0 != mWwwMovieLogGid) { return; }
        CWww.Param[] prms = new CWww.Param[]{
            new CWww.Param("uid", g2User.mGuid),
            new CWww.Param("place", ((int)place).ToString()),
            new CWww.Param("state", ((int)state).ToString())
        };

        mWwwMovieLogGid = CWww.Request(Constants.SERVER_NAME + "ad/movie_ad_log_datas", prms,
            (string res_str) =>
            {
                // The reply is not checked or parsed; apart from on_finished, nothing reacts to
                // it.
                if (on_finished != null) { on_finished(res_str); }

                CWww.Kill(mWwwMovieLogGid);
                mWwwMovieLogGid = 0;
            }
        );
    }

    private static uint mWwwPureAdGid = 0;
    public static void RequestPureAdInterStital(BaseServer.OnFinished on_finished = null)
    {
        if (0 != mWwwPureAdGid) { return; }
        CWww.Param[] prms = new CWww.Param[]{
            new CWww.Param("uid", g2User.mGuid),
        };

        mWwwPureAdGid = CWww.Request(Constants.SERVER_NAME + "ad/get_pure_advertisement", prms,
            (string res_str) =>
            {
                if (IsSuccess(res_str))
                {
                    PureAdReceiveData receive_data = MiniJsonWrapper.ToObject<PureAdReceiveData>(res_str);

                    // A reply without an ad clears the last one.
                    DataPureAd.SetPureAdInterStitialData(receive_data.pure_ad_data);
                }

                if (on_finished != null) { on_finished(res_str); }

                CWww.Kill(mWwwPureAdGid);
                mWwwPureAdGid = 0;
            }
        );
    }

    private static uint mWwwPureBannerAdGid = 0;
    /// <summary>
    /// Sends the ad id and the int value of the ad type; the reply is not parsed.
    /// </summary>
    public static void RequestAdLog( int ad_id, DataPureAd.eAD_TYPE type, BaseServer.OnFinished on_finished = null)
    {
        if (0 != mWwwPureBannerAdGid) { return; }
        CWww.Param[] prms = new CWww.Param[]{
            new CWww.Param("uid", g2User.mGuid),
            new CWww.Param("ad_id", ad_id.ToString() ),
            new CWww.Param("ad_type", ((int)type).ToString() ),
        };

        mWwwPureBannerAdGid = CWww.Request(Constants.SERVER_NAME + "ad/pure_ad_log", prms,
            (string res_str) =>
            {

                if (on_finished != null) { on_finished(res_str); }

                CWww.Kill(mWwwPureBannerAdGid);
                mWwwPureBannerAdGid = 0;
            }
        );
    }

}
