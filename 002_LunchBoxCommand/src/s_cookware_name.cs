/*
 * A Unity ScriptableObject listing cooking_place_id and Text rows, with Clone methods that copy
 * the rows into a new instance.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

// スプレッドシートのデータを格納するためのクラスです
// DataManagerDatas.csのClone()を忘れずに編集してください

// スプレッドシートのデータを格納するためのクラスです
// DataManagerDatas.csのClone()を忘れずに編集してください

public class s_cookware_name : ScriptableObject {
	[Serializable]
	public class Record {
		public int cooking_place_id;	//調理器具ID
		public string Text;	//名前

		public Record Clone() {
			return (Record)this.MemberwiseClone ();
		}
	}

	public List<Record> records;

	public s_cookware_name Clone() {
		s_cookware_name newInstance = ScriptableObject.CreateInstance<s_cookware_name>();
		if (this.records == null) {
			return newInstance;
		}

		newInstance.records = new List<Record>();
		// Each row is cloned rather than shared, so renaming an entry in the copy does not change
		// the source.
		for (int i = 0; i < this.records.Count; i++) {
			newInstance.records.Add (this.records [i].Clone ());
		}
		return newInstance;
	}
}
