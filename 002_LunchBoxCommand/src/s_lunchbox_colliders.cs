/*
 * A Unity ScriptableObject holding integer rows of id, x, y, w, h, r and rot, with Clone methods
 * that duplicate them in a separate instance.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

// スプレッドシートのデータを格納するためのクラスです
// DataManagerDatas.csのClone()を忘れずに編集してください

// スプレッドシートのデータを格納するためのクラスです
// DataManagerDatas.csのClone()を忘れずに編集してください

public class s_lunchbox_colliders : ScriptableObject {
	[Serializable]
	public class Record {
		public int id;
		public int x;
		public int y;
		public int w;
		public int h;
		public int r;
		public int rot;

		public Record Clone() {
			// All seven fields are ints, so MemberwiseClone gives a row that shares no state with
			// its source.
			return (Record)this.MemberwiseClone ();
		}
	}

	public List<Record> records;

	public s_lunchbox_colliders Clone() {
		s_lunchbox_colliders newInstance = ScriptableObject.CreateInstance<s_lunchbox_colliders>();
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
