/*
 * A Unity ScriptableObject holding a list of rows, each with id, api_key, spot_id and union_int,
 * plus Clone methods that copy the list row by row.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

// スプレッドシートのデータを格納するためのクラスです
// DataManagerDatas.csのClone()を忘れずに編集してください

// スプレッドシートのデータを格納するためのクラスです
// DataManagerDatas.csのClone()を忘れずに編集してください

public class s_ad_nend_data : ScriptableObject {
	[Serializable]
	public class Record {
		public int id;	//広告ID
		public string api_key;	//認証用APIキー
		public int spot_id;	//ネットワーク広告スポットのID
		public int union_int;	//予備

		public Record Clone() {
			// MemberwiseClone copies the three ints and the string reference; strings are
			// immutable, so the copy shares nothing changeable.
			return (Record)this.MemberwiseClone ();
		}
	}

	public List<Record> records;

	public s_ad_nend_data Clone() {
		s_ad_nend_data newInstance = ScriptableObject.CreateInstance<s_ad_nend_data>();
		if (this.records == null) {
			return newInstance;
		}

		newInstance.records = new List<Record>();
		for (int i = 0; i < this.records.Count; i++) {
			newInstance.records.Add (this.records [i].Clone ());
		}
		return newInstance;
	}
}
