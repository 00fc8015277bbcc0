/*
 * Asset table pairing an ab_file number with a voice_id in each record, plus a Clone that builds a
 * new instance holding copies of every record.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON; //Json文字列をdictionary等の業界標準の形に整形する

public class s_ab_voices : ScriptableObject
{
	[Serializable]
	public class Record
	{
		public int ab_file;
		public int voice_id;

		public Record()
		{
		}

		/// <summary>
		/// 参照の切れたデータを新しく作成し複製する
		/// </summary>
		/// <returns>The clone.</returns>
		public Record Clone ()
		{
			return (Record)this.MemberwiseClone ();
		}
	}

	public List<Record> records;

	/// <summary>
	/// 参照の切れたデータを新しく作成し複製する
	/// </summary>
	/// <returns>The clone.</returns>
	public s_ab_voices Clone ()
	{
		// Each record is duplicated with MemberwiseClone, so the clone's records can be edited
		// without touching the source. A null source list leaves the clone's records unassigned.
		s_ab_voices clone_data = ScriptableObject.CreateInstance<s_ab_voices>();
		if (this.records == null)
			return clone_data;

		clone_data.records = new List<Record>();

		for (int i = 0; i < this.records.Count; i++)
			clone_data.records.Add (this.records[i].Clone ());

		return clone_data;
	}
}
