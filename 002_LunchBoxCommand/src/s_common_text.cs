/*
 * A Unity ScriptableObject holding key and Text string pairs in a list, with Clone methods that
 * rebuild the list in a new instance.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

// スプレッドシートのデータを格納するためのクラスです
// DataManagerDatas.csのClone()を忘れずに編集してください

// スプレッドシートのデータを格納するためのクラスです
// DataManagerDatas.csのClone()を忘れずに編集してください

public class s_common_text : ScriptableObject {
	[Serializable]
	public class Record {
		public string key;
		public string Text;

		public Record Clone() {
			return (Record)this.MemberwiseClone ();
		}
	}

	public List<Record> records;

	public s_common_text Clone() {
		s_common_text newInstance = ScriptableObject.CreateInstance<s_common_text>();
		if (this.records == null) {
			return newInstance;
		}

		newInstance.records = new List<Record>();
		// Two rows in give two new Record objects out, in the same order and with equal fields.
		for (int i = 0; i < this.records.Count; i++) {
			newInstance.records.Add (this.records [i].Clone ());
		}
		return newInstance;
	}
}
