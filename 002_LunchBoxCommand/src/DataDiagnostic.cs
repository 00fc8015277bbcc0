/*
 * Holds the diagnosis table in a static list that SetData replaces and GetDiagnosticLists returns
 * as it is.
 */
using System.Collections.Generic;

public class DataDiagnostic
{
    public class Data
    {
        public int mId;
        public int mDiagnosticationId;              //診断者の種類ID
        public int mEggId;                          //卵ID
        public int mVoiceId;                        //台詞ID

        public Data() { }
    }
    private static List<Data> mDataLists = new List<Data>();
    
    public static void SetData(List<Data> data_lists)
    {
        if(data_lists == null)
        {
            mDataLists = new List<Data>();
            return;
        }
        // The caller's list is stored by reference, and the getter returns that same list, so any
        // changes made by either side are seen by both.
        mDataLists = data_lists;
    }

    /// <summary>
    /// データの取得
    /// </summary>
    /// <returns>診断データリスト</returns>
    public static List<Data> GetDiagnosticLists()
    {
        return mDataLists;
    }
}
