/*
 * A Unity ScriptableObject listing id rows with lock_text and text strings, and Clone methods that
 * copy every row into a new instance.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

// スプレッドシートのデータを格納するためのクラスです
// DataManagerDatas.csのClone()を忘れずに編集してください

// スプレッドシートのデータを格納するためのクラスです
// DataManagerDatas.csのClone()を忘れずに編集してください

public class s_lunchbox_text : ScriptableObject {
	[Serializable]
	public class Record {
		public int id;	//弁当テキストID
		public string lock_text;	//表示条件
		public string text;	//本文

		public Record Clone() {
			return (Record)this.MemberwiseClone ();
		}
	}

	public List<Record> records;

	public s_lunchbox_text Clone() {
		s_lunchbox_text newInstance = ScriptableObject.CreateInstance<s_lunchbox_text>();
		if (this.records == null) {
			return newInstance;
		}

		newInstance.records = new List<Record>();
		// Rows are cloned, not shared, so editing text on the copy leaves this asset's rows as
		// they were.
		for (int i = 0; i < this.records.Count; i++) {
			newInstance.records.Add (this.records [i].Clone ());
		}
		return newInstance;
	}
}
