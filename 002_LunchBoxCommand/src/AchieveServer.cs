/*
 * Sends achievement requests to the server and copies what comes back into the client-side user,
 * achievement and present stores. Each public method builds its parameter list, starts a request
 * through CWww and stores the request id in the shared mWwwGid. The callback parses the reply only
 * when its result is SUCCESS and applies each non-null section. It then always hands the raw reply
 * to on_finished and releases the request. Neither method checks mWwwGid before starting, so both
 * can be in flight at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchieveServer : BaseServer {

    class ReceiveData
    {
        public string result = BaseServer.FAILED;
        public g2User.Data user_data = null;
        public List<UserAchieve.Data> user_achieve = null;
        public List<UserPresent.Data> user_presents = null;
    }

    /// <summary>
    /// Holds the id of the most recently started request. Each callback releases its own request
    /// and clears this id only when it still refers to that request.
    /// </summary>
    private static uint mWwwGid = 0;
    /// <summary>
    /// クライアント上限を解放する告知を受信する処理
    /// </summary>
    public static void RequestClientAchieveClear(BaseServer.OnFinished on_finished = null)
    {
        CWww.Param[] prms = new CWww.Param[]
        {
            new CWww.Param("uid", g2User.mGuid),
            new CWww.Param("json_gp_data", CacheSave.GetPlayLogInJson()),
        };

        // The lambda captures this local variable, not its current value. When the callback runs,
        // it reads the id stored by the assignment below and uses it to release exactly this
        // request.
        uint wwwGid = 0;
        wwwGid = mWwwGid = CWww.Request(Constants.SERVER_NAME+"achievement/clear_client_achieve", prms,
            (string res_str)=>{
                // Only a SUCCESS reply is parsed. On any other result nothing is applied, and the
                // cached play log is kept for a later send.
                if (IsSuccess(res_str)) {
                    ReceiveData receive_data = MiniJsonWrapper.ToObject<ReceiveData>(res_str);
                    //開放に成功したらクラアントログを消去
                    CacheSave.ClearPlayLog();

                    // Each section of the reply is optional; a missing one leaves the matching
                    // local data as it was.
                    if (receive_data.user_data != null)
                    {
                        g2User.SetUserData(receive_data.user_data, true);
                    }

                    if (receive_data.user_achieve != null)
                    {
                        UserAchieve.SetUserAchieveData(receive_data.user_achieve);
                    }

                    if (receive_data.user_presents != null)
                    {
                        UserPresent.SetUserPresentData(receive_data.user_presents);
                    }
                }
                
                // on_finished gets the raw reply whether or not it succeeded, so callers must
                // check it themselves, for example with IsSuccess. It runs before the request is
                // released.
                if (on_finished != null) { on_finished(res_str); }

                ReleaseRequest(ref mWwwGid, wwwGid);
            }
        );
    }

    /// <summary>
    /// ユーザーに紐づく達成情報を取得する
    /// </summary>
    public static void RequestUserAchieveDatas(BaseServer.OnFinished on_finished = null)
    {
        CWww.Param[] prms = new CWww.Param[]
        {
            new CWww.Param("uid", g2User.mGuid),
        };

        uint wwwGid = 0;
        wwwGid = mWwwGid = CWww.Request(Constants.SERVER_NAME + "achievement/get_user_achievement_datas", prms,
            (string res_str) =>
            {
                if (IsSuccess(res_str))
                {
                    // Only the achievement list is read from this reply; user data and presents
                    // are ignored here.
                    ReceiveData receive_data = MiniJsonWrapper.ToObject<ReceiveData>(res_str);

                    if (receive_data.user_achieve != null)
                    {
                        UserAchieve.SetUserAchieveData(receive_data.user_achieve);
                    }
                }

                if (on_finished != null) { on_finished(res_str); }

                ReleaseRequest(ref mWwwGid, wwwGid);
            }
        );
    }

}
