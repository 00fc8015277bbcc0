/*
 * A Unity ScriptableObject holding rows keyed by item_id with gacha_name, lock_text and text
 * strings, and Clone methods that copy each row to a new instance.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

// スプレッドシートのデータを格納するためのクラスです
// DataManagerDatas.csのClone()を忘れずに編集してください

// スプレッドシートのデータを格納するためのクラスです
// DataManagerDatas.csのClone()を忘れずに編集してください

public class s_item_text : ScriptableObject {
	[Serializable]
	public class Record {
		public int item_id;	//アイテムID
		public string gacha_name;	//ガチャ名
		public string lock_text;	//表示条件
		public string text;	//本文

		public Record Clone() {
			// A shallow copy suffices, as a row holds only one int and three immutable strings.
			return (Record)this.MemberwiseClone ();
		}
	}

	public List<Record> records;

	public s_item_text Clone() {
		s_item_text newInstance = ScriptableObject.CreateInstance<s_item_text>();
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
