/*
 * A Unity ScriptableObject storing id and value integer pairs, with Clone methods that give a new
 * instance its own copies of every pair.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

// スプレッドシートのデータを格納するためのクラスです
// DataManagerDatas.csのClone()を忘れずに編集してください

// スプレッドシートのデータを格納するためのクラスです
// DataManagerDatas.csのClone()を忘れずに編集してください

public class s_constants : ScriptableObject {
	[Serializable]
	public class Record {
		public int id;	//定数ID
		public int value;	//値

		public Record Clone() {
			return (Record)this.MemberwiseClone ();
		}
	}

	public List<Record> records;

	public s_constants Clone() {
		s_constants newInstance = ScriptableObject.CreateInstance<s_constants>();
		// When records is null the method assigns no list, so the copy's records stays as
		// CreateInstance left it.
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
