/*
 * Sends an item-use request for the current user and, on success, applies the user data and item
 * list returned by the server. Each part is applied only when the response contains it, and
 * on_finished always gets the raw response string afterwards.
 */
using System.Collections.Generic;
using UnityEngine;

//----------------------------------------------------------------------
// @ アイテム
//----------------------------------------------------------------------
public class ItemServer : BaseServer
{
    private static uint mWwwGid;

    /**
     * @fn      RequestUseItem
     * @brief   アイテムを使用する
     * @param   [item_id] アイテムID
     * @param   [on_finished] 終了時関数
     */
    public static void RequestUseItem(int item_id, OnFinished on_finished = null)
    {
        CWww.Param[] param_list = new CWww.Param[] {
            new CWww.Param("uid", g2User.mGuid),
            new CWww.Param("item_id", item_id.ToString())
        };

        uint gid = 0;
        gid = mWwwGid = CWww.Request(Constants.SERVER_NAME + "item/use_item", param_list, delegate (string res_str)
        {
            if (BaseServer.IsSuccess(res_str))
            {
                ReceiveData res = MiniJsonWrapper.ToObject<ReceiveData>(res_str);

                // The server's user data replaces the local copy; nothing is changed locally
                // before the response arrives.
                if ( res.user_data != null )
                {
                    g2User.SetUserData(res.user_data, true);
                }
                if ( res.user_items != null )
                {
                    // The returned item list replaces UserItem's data wholesale.
                    UserItem.SetItemData(res.user_items);
                }
            }

            // This runs on both success and failure, after any updates have been applied.
            if (on_finished != null)
            {
                on_finished(res_str);
            }

            ReleaseRequest(ref mWwwGid, gid);
        } );
    }
    
    private class ReceiveData
    {
        public g2User.Data user_data;
        public List<UserItem.Data> user_items;
        public string result = ServerDefine.FAILED;
    }
}
