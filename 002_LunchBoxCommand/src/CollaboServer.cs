/*
 * Fetches the user's collaboration list from the server, keeps it in a static list and answers
 * period and id lookups from it. RequestGetLists parses a SUCCESS reply and passes its entries to
 * SetLists. SetLists rebuilds mCollaboInfos, turning the string fields of each ReceiveCollaboData
 * into a CollaboInfo. GetEnableInfos and GetInfo only read that list, so they see an empty list
 * until a request succeeds.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CollaboServer : BaseServer
{
    public class CollaboInfo
    {
        public int mEventId = 0;
        public int mCollaboId = 0;
        public int mChallengeId = 0;
        public string mTitle = string.Empty;
        public string mDesc = string.Empty;
        public System.DateTime mFromDate = System.DateTime.MinValue;
        public System.DateTime mToDate = System.DateTime.MinValue;
        public bool mIsCleard = false;
        public string mSerialCode = string.Empty;
        public bool mIsNewIssue = false;
        public bool mIsFinished = false;

        /// <summary>
        /// An empty from_date leaves the start at DateTime.MinValue, and an empty to_date sets the
        /// end to DateTime.MaxValue, so a missing bound leaves that side of the period open.
        /// </summary>
        public CollaboInfo(int event_id, int collabo_id, int challenge_id, string title, string desc, string from_date, string to_date, bool is_cleared, string serial_code, int is_new_issue, bool is_finished)
        {
            this.mEventId = event_id;
            this.mCollaboId = collabo_id;
            this.mChallengeId = challenge_id;
            this.mTitle = title;
            this.mDesc = desc;
			this.mFromDate = System.DateTime.MinValue;
			if (string.IsNullOrEmpty(from_date) == false){
				// Hyphens become slashes before GDUtillity.ExchangeStr2DateTime parses the text.
				this.mFromDate = GDUtillity.ExchangeStr2DateTime( from_date.Replace("-", "/") );
			}
			// Replaces the MinValue field default, so a missing end date never closes the period.
			this.mToDate = System.DateTime.MaxValue;
			if (string.IsNullOrEmpty(to_date) == false){
				this.mToDate = GDUtillity.ExchangeStr2DateTime( to_date.Replace("-", "/") );
			}
            this.mIsCleard = is_cleared;
            this.mSerialCode = serial_code;
            // Only 1 counts as new. Unlike the cleared and finished flags, where any non-zero
            // value is true, 2 here gives false.
            this.mIsNewIssue = is_new_issue == 1;
            this.mIsFinished = is_finished;
        }
    }

    /// <summary>
    /// Mirrors the reply JSON. The id and union fields are numeric strings that SetLists parses
    /// with int.Parse, which throws on text that is not an integer.
    /// </summary>
    public class ReceiveCollaboData
    {
        public string id = "0";
        public string title = string.Empty;
        public string union_int = "0";
        public string union_param1 = "0";
        public string union_param2 = "0";
        public string description = string.Empty;
        public string from_date = string.Empty;
        public string to_date = string.Empty;
        public int is_cleard = 0;
        public string serial_code = string.Empty;
        public int is_new_issue = 0;
        public int is_finished = 0;
    }

    class receiveData
    {
        public string result = "FAILED";
        public List<ReceiveCollaboData> collabos = new List<ReceiveCollaboData>();
    }

    private static uint mWwwGid = 0;

    private static List<CollaboInfo> mCollaboInfos = new List<CollaboInfo>();
    public static void RequestGetLists(BaseServer.OnFinished on_finished = null)
    {
        CWww.Param[] prms = new CWww.Param[]{
            new CWww.Param ("uid", g2User.mGuid)
        };

        // This id is not checked before requesting, so overlapping calls are possible. Each
        // callback kills its own request and clears the stored id only while it still holds that
        // request's id.
        uint gid = 0;
        gid = mWwwGid = CWww.Request(Constants.SERVER_NAME + "event/get_collabo_datas", prms,
            (string res_str) =>
            {
                if (BaseServer.IsSuccess(res_str))
                {
                    receiveData receive_data = MiniJsonWrapper.ToObject<receiveData>(res_str);

                    // A SUCCESS reply that cannot be parsed is passed to on_finished as DATA_ERROR
                    // instead of the raw text.
                    if (receive_data != null)
                    {
                        SetLists(receive_data.collabos);
                    }
                    else
                    {
                        res_str = RES_STR_DEFAULT_DATA_ERROR;
                    }
                }

                if (on_finished != null) { on_finished(res_str); }

                ReleaseRequest(ref mWwwGid, gid);
            }
        );
    }

    /// <summary>
    /// A null list keeps the current data, while an empty list replaces it with an empty one. Each
    /// entry maps id to the event id, union_int to the collabo id and union_param1 to the challenge
    /// id.
    /// </summary>
    public static void SetLists(List<ReceiveCollaboData> receive_collabo_data)
    {
        if (receive_collabo_data == null) { return; }

        mCollaboInfos = new List<CollaboInfo>();

        if (receive_collabo_data.Count > 0)
        {
            foreach (ReceiveCollaboData data in receive_collabo_data)
			{
				CollaboInfo info = new CollaboInfo(
					int.Parse( data.id ),
					int.Parse( data.union_int ),
					int.Parse( data.union_param1 ),
					data.title,
					data.description,
					data.from_date,
					data.to_date,
					(0 == data.is_cleard) == false,	// 0 ではなければ.
					data.serial_code,
                    data.is_new_issue,
                    (0 == data.is_finished) == false    // 0 ではなければ
					);
				
				mCollaboInfos.Add( info );
			}
        }
    }

    /// <summary>
    /// Both ends are inclusive and use GameCtrl's current time. Because the constructor leaves
    /// missing bounds open, an entry without dates is always in its period.
    /// </summary>
    private static bool isWithinPeriod(CollaboInfo collabo_info)
    {
        if (collabo_info == null)
        {
            return false;
        }

        DateTime now_date = GameCtrl.GetNowDateTime();
        if ( now_date >= collabo_info.mFromDate && now_date <= collabo_info.mToDate)
        {
            return true;
        }

        return false;

    }

    /// <summary>
    /// Builds a new list on each call, so callers can change it without touching the stored list.
    /// Entries keep the server's order.
    /// </summary>
    public static List<CollaboInfo> GetEnableInfos()
	{
		List<CollaboInfo> collabo_infos = new List<CollaboInfo> ();
		mCollaboInfos.ForEach (
			( CollaboInfo collabo_info ) =>
		{
			if( isWithinPeriod(collabo_info) )
			{
				collabo_infos.Add( collabo_info );
			}
		}
			);
		return collabo_infos;
	}

    /// <summary>
    /// Returns the first entry with that collabo id, or null when none matches.
    /// </summary>
    public static CollaboInfo GetInfo(int collabo_id)
    {
        return mCollaboInfos.Find(( CollaboInfo collabo_info) =>
        {
            return collabo_info.mCollaboId == collabo_id;
        });
    }
}
