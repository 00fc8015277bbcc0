/*
 * A Unity ScriptableObject storing rows of an id and three strings, parent, prefab and pack, with
 * Clone methods that copy the rows to a new instance.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

// スプレッドシートのデータを格納するためのクラスです
// DataManagerDatas.csのClone()を忘れずに編集してください

// スプレッドシートのデータを格納するためのクラスです
// DataManagerDatas.csのClone()を忘れずに編集してください

public class s_reform_objects : ScriptableObject {
	[Serializable]
	public class Record {
		public int id;
		public string parent;
		public string prefab;
		public string pack;

		public Record Clone() {
			// Copying field values is enough: id is an int and the three strings are immutable.
			return (Record)this.MemberwiseClone ();
		}
	}

	public List<Record> records;

	public s_reform_objects Clone() {
		s_reform_objects newInstance = ScriptableObject.CreateInstance<s_reform_objects>();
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
