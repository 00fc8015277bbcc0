/*
 * A Unity ScriptableObject listing integer rows of index, pos_x, pos_y and scale, and Clone
 * methods that give a new instance its own row copies.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

// スプレッドシートのデータを格納するためのクラスです
// DataManagerDatas.csのClone()を忘れずに編集してください

// スプレッドシートのデータを格納するためのクラスです
// DataManagerDatas.csのClone()を忘れずに編集してください

public class s_select_recipe_menu_pos : ScriptableObject {
	[Serializable]
	public class Record {
		public int index;	//indexNo
		public int pos_x;	//X座標
		public int pos_y;	//Y座標
		public int scale;	//倍率

		public Record Clone() {
			return (Record)this.MemberwiseClone ();
		}
	}

	public List<Record> records;

	public s_select_recipe_menu_pos Clone() {
		s_select_recipe_menu_pos newInstance = ScriptableObject.CreateInstance<s_select_recipe_menu_pos>();
		// A null list skips the copy loop; an empty list still gets a new, empty list in the copy.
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
