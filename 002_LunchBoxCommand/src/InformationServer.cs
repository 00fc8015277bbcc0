/*
 * Fetches the notice list, replaces the stored notices with it, and then prunes saved read-flags
 * down to the notices that still exist. RequestInformationList clears the notices only after a
 * successful response, and calls AdjustSaveData once the new list is in place. AdjustSaveData can
 * also be called alone, and then works on whatever notices are held at that moment.
 */
using System.Collections.Generic;
using UnityEngine;

//----------------------------------------------------------------------
// @ お知らせ
//----------------------------------------------------------------------
public class InformationServer : BaseServer
{
    private static uint mWwwGid;

    /**
     * @fn      RequestInformationList
     * @brief   お知らせ一覧をリクエストする
     * @param   [on_finished] 終了時関数
     */
    public static void RequestInformationList(OnFinished on_finished = null)
    {
        CWww.Param[] param_list = new CWww.Param[] { new CWww.Param("uid", g2User.mGuid) };

        uint gid = 0;
        gid = mWwwGid = CWww.Request(Constants.SERVER_NAME + "information/get_lists", param_list, delegate(string res_str)
        {
            if ( BaseServer.IsSuccess(res_str) )
            {
                // Clearing comes before parsing, so a successful response without data_information
                // leaves the notice list empty, and the pruning that follows then drops every
                // saved read-flag.
                DataInformation.InitInformationDatas();

                ReceiveData res = MiniJsonWrapper.ToObject<ReceiveData>(res_str);
                if ( res.data_information != null )
                {
                    DataInformation.SetInfoData(res.data_information);
                }

                // お知らせ確認済みリストの整理のために呼び出し
                AdjustSaveData();
            }

            if (on_finished != null)
            {
                on_finished(res_str);
            }

            ReleaseRequest(ref mWwwGid, gid);
        } );
    }

    /**
     * @fn      AdjustSaveData
     * @brief   お知らせ一覧に存在しないID分の既読情報を削除して
     *          セーブするだけのメソッド
     */
    public static void AdjustSaveData()
    {
        // The ids of the notices currently held are the only ones whose read state is kept.
        List<DataInformation.Data> info_datas = DataInformation.GetInformationDatas();

        // 情報を入れ替える
        List<int> ids = new List<int>();
        foreach(DataInformation.Data data in info_datas)
        {
            ids.Add(data.mId);
        }

        // Without a CacheSave instance, nothing is pruned or saved.
        if(CacheSave.Instance != null)
        {
            // 削除して保存する
            if(CacheSave.Instance.AdjustNewInfoRead(ids))
            {
                // A local save happens only when AdjustNewInfoRead returns true, which avoids a
                // write when nothing changed.
                CacheSave.Instance.ReqSaveLocal();
            }
        }
    }
    
    private class ReceiveData
    {
        public List<DataInformation.Data> data_information;
        public string result = ServerDefine.FAILED;
    }
}
