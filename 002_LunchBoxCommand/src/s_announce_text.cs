/*
 * A Unity ScriptableObject keeping rows keyed by announce_id with title, sub_title and text
 * strings, and Clone methods that copy every row into a new instance.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

// スプレッドシートのデータを格納するためのクラスです
// DataManagerDatas.csのClone()を忘れずに編集してください

// スプレッドシートのデータを格納するためのクラスです
// DataManagerDatas.csのClone()を忘れずに編集してください

public class s_announce_text : ScriptableObject {
	[Serializable]
	public class Record {
		public int announce_id;	//お知らせID
		public string title;	//タイトル
		public string sub_title;	//サブタイトル
		public string text;	//本文

		public Record Clone() {
			// A field-by-field shallow copy is enough here, since a row holds one int and three
			// immutable strings.
			return (Record)this.MemberwiseClone ();
		}
	}

	public List<Record> records;

	public s_announce_text Clone() {
		s_announce_text newInstance = ScriptableObject.CreateInstance<s_announce_text>();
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
