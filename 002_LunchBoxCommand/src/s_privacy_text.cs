/*
 * A Unity ScriptableObject storing a list of single Text rows, with Clone methods that give a new
 * instance its own copy of that list.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

// スプレッドシートのデータを格納するためのクラスです
// DataManagerDatas.csのClone()を忘れずに編集してください

// スプレッドシートのデータを格納するためのクラスです
// DataManagerDatas.csのClone()を忘れずに編集してください

public class s_privacy_text : ScriptableObject {
	[Serializable]
	public class Record {
		public string Text;

		public Record Clone() {
			return (Record)this.MemberwiseClone ();
		}
	}

	public List<Record> records;

	public s_privacy_text Clone() {
		s_privacy_text newInstance = ScriptableObject.CreateInstance<s_privacy_text>();
		// With no list there is nothing to copy, so the new instance is returned as created.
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
