/*
 * A Unity ScriptableObject keeping a list of Text strings in single-field rows, with Clone methods
 * that copy the list to a new instance.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

// スプレッドシートのデータを格納するためのクラスです
// DataManagerDatas.csのClone()を忘れずに編集してください

// スプレッドシートのデータを格納するためのクラスです
// DataManagerDatas.csのClone()を忘れずに編集してください

public class s_licence_text : ScriptableObject {
	[Serializable]
	public class Record {
		public string Text;

		public Record Clone() {
			return (Record)this.MemberwiseClone ();
		}
	}

	public List<Record> records;

	public s_licence_text Clone() {
		s_licence_text newInstance = ScriptableObject.CreateInstance<s_licence_text>();
		if (this.records == null) {
			return newInstance;
		}

		newInstance.records = new List<Record>();
		// Five rows in the source produce five new Record objects, in the same order.
		for (int i = 0; i < this.records.Count; i++) {
			newInstance.records.Add (this.records [i].Clone ());
		}
		return newInstance;
	}
}
