/*
 * A Unity ScriptableObject keeping id and text rows, with Clone methods that build a new instance
 * holding a copy of each row.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

// スプレッドシートのデータを格納するためのクラスです
// DataManagerDatas.csのClone()を忘れずに編集してください

// スプレッドシートのデータを格納するためのクラスです
// DataManagerDatas.csのClone()を忘れずに編集してください

public class s_diagnostication_text : ScriptableObject {
	[Serializable]
	public class Record {
		public int id;	//診断ID
		public string text;	//本文

		public Record Clone() {
			return (Record)this.MemberwiseClone ();
		}
	}

	public List<Record> records;

	public s_diagnostication_text Clone() {
		s_diagnostication_text newInstance = ScriptableObject.CreateInstance<s_diagnostication_text>();
		// A missing list returns early; otherwise the loop visits indexes 0 to Count-1 and appends
		// one clone per row.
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
