/*
 * A Unity ScriptableObject holding id and Text rows, with Clone methods that rebuild the list of
 * rows inside a new instance.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

// スプレッドシートのデータを格納するためのクラスです
// DataManagerDatas.csのClone()を忘れずに編集してください

// スプレッドシートのデータを格納するためのクラスです
// DataManagerDatas.csのClone()を忘れずに編集してください

public class s_scroll_text : ScriptableObject {
	[Serializable]
	public class Record {
		public int id;

		public string Text;

		public Record Clone() {
			return (Record)this.MemberwiseClone ();
		}
	}

	public List<Record> records;

	public s_scroll_text Clone() {
		s_scroll_text newInstance = ScriptableObject.CreateInstance<s_scroll_text>();
		if (this.records == null) {
			return newInstance;
		}

		newInstance.records = new List<Record>();
		for (int i = 0; i < this.records.Count; i++) {
			// Each Record is cloned, so the two instances hold distinct row objects with equal
			// fields.
			newInstance.records.Add (this.records [i].Clone ());
		}
		return newInstance;
	}
}
