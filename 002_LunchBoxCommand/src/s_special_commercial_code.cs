/*
 * A Unity ScriptableObject storing rows of a single Text string, with Clone methods that copy the
 * list into a new instance.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

// スプレッドシートのデータを格納するためのクラスです
// DataManagerDatas.csのClone()を忘れずに編集してください

// スプレッドシートのデータを格納するためのクラスです
// DataManagerDatas.csのClone()を忘れずに編集してください

public class s_special_commercial_code : ScriptableObject {
	[Serializable]
	public class Record {
		public string Text;

		public Record Clone() {
			return (Record)this.MemberwiseClone ();
		}
	}

	public List<Record> records;

	public s_special_commercial_code Clone() {
		s_special_commercial_code newInstance = ScriptableObject.CreateInstance<s_special_commercial_code>();
		if (this.records == null) {
			return newInstance;
		}

		newInstance.records = new List<Record>();
		// Every row gets its own Record in the new list, so the copy can be edited freely.
		for (int i = 0; i < this.records.Count; i++) {
			newInstance.records.Add (this.records [i].Clone ());
		}
		return newInstance;
	}
}
