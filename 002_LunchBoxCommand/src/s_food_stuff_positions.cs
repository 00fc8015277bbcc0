/*
 * A Unity ScriptableObject storing integer rows of place_id, x, y and depth, with Clone methods
 * that give a new instance its own row copies.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

// スプレッドシートのデータを格納するためのクラスです
// DataManagerDatas.csのClone()を忘れずに編集してください

// スプレッドシートのデータを格納するためのクラスです
// DataManagerDatas.csのClone()を忘れずに編集してください

public class s_food_stuff_positions : ScriptableObject {
	[Serializable]
	public class Record {
		public int place_id;	//場所のID
		public int x;	//X座標（ピクセル指定）
		public int y;	//Y座標（ピクセル指定）
		public int depth;	//深度

		public Record Clone() {
			return (Record)this.MemberwiseClone ();
		}
	}

	public List<Record> records;

	public s_food_stuff_positions Clone() {
		s_food_stuff_positions newInstance = ScriptableObject.CreateInstance<s_food_stuff_positions>();
		if (this.records == null) {
			return newInstance;
		}

		newInstance.records = new List<Record>();
		// Order is kept, so with rows for places 1, 2 and 3 the copy holds clones in that same
		// sequence.
		for (int i = 0; i < this.records.Count; i++) {
			newInstance.records.Add (this.records [i].Clone ());
		}
		return newInstance;
	}
}
