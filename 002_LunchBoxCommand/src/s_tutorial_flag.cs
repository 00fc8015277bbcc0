/*
 * A Unity ScriptableObject storing id and flag_name rows, with Clone methods that give a new
 * instance its own copy of every row.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

// スプレッドシートのデータを格納するためのクラスです
// DataManagerDatas.csのClone()を忘れずに編集してください

// スプレッドシートのデータを格納するためのクラスです
// DataManagerDatas.csのClone()を忘れずに編集してください

public class s_tutorial_flag : ScriptableObject {
	[Serializable]
	public class Record {
		public int id;	//フラグID
		public string flag_name;	//フラグ名

		public Record Clone() {
			return (Record)this.MemberwiseClone ();
		}
	}

	public List<Record> records;

	public s_tutorial_flag Clone() {
		s_tutorial_flag newInstance = ScriptableObject.CreateInstance<s_tutorial_flag>();
		if (this.records == null) {
			return newInstance;
		}

		newInstance.records = new List<Record>();
		for (int i = 0; i < this.records.Count; i++) {
			// The list is new and each row is cloned, so neither asset sees field edits made to
			// the other.
			newInstance.records.Add (this.records [i].Clone ());
		}
		return newInstance;
	}
}
