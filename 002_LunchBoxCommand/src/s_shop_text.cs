/*
 * A Unity ScriptableObject holding shop rows of id, lock_text and text, with Clone methods that
 * copy each row into a new instance.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

// スプレッドシートのデータを格納するためのクラスです
// DataManagerDatas.csのClone()を忘れずに編集してください

// スプレッドシートのデータを格納するためのクラスです
// DataManagerDatas.csのClone()を忘れずに編集してください

public class s_shop_text : ScriptableObject {
	[Serializable]
	public class Record {
		public int id;	//ショップテキストID
		public string lock_text;	//表示条件
		public string text;	//本文

		public Record Clone() {
			// One int and two immutable strings make this shallow copy a full, independent row.
			return (Record)this.MemberwiseClone ();
		}
	}

	public List<Record> records;

	public s_shop_text Clone() {
		s_shop_text newInstance = ScriptableObject.CreateInstance<s_shop_text>();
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
