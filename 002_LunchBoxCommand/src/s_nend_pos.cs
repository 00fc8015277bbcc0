/*
 * A Unity ScriptableObject storing pos_id and pos_y_rate rows, with Clone methods that copy the
 * rows into a new instance.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

// スプレッドシートのデータを格納するためのクラスです
// DataManagerDatas.csのClone()を忘れずに編集してください

// スプレッドシートのデータを格納するためのクラスです
// DataManagerDatas.csのClone()を忘れずに編集してください

public class s_nend_pos : ScriptableObject {
	[Serializable]
	public class Record {
		public int pos_id;	//位置ID
		public string pos_y_rate;	//Y座標割合

		public Record Clone() {
			return (Record)this.MemberwiseClone ();
		}
	}

	public List<Record> records;

	public s_nend_pos Clone() {
		s_nend_pos newInstance = ScriptableObject.CreateInstance<s_nend_pos>();
		// A null list returns the new instance without a list; otherwise rows are cloned one by
		// one, in order.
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
