/*
 * A Unity ScriptableObject storing egg_id and scale integer pairs, with Clone methods that copy
 * every pair into a new instance.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

// スプレッドシートのデータを格納するためのクラスです
// DataManagerDatas.csのClone()を忘れずに編集してください

// スプレッドシートのデータを格納するためのクラスです
// DataManagerDatas.csのClone()を忘れずに編集してください

public class s_select_gudetama_menu_scale : ScriptableObject {
	[Serializable]
	public class Record {
		public int egg_id;	//タマゴID
		public int scale;	//スケール

		public Record Clone() {
			// Both fields are ints, so this copy shares nothing with the source row; setting scale
			// on it leaves the original unchanged.
			return (Record)this.MemberwiseClone ();
		}
	}

	public List<Record> records;

	public s_select_gudetama_menu_scale Clone() {
		s_select_gudetama_menu_scale newInstance = ScriptableObject.CreateInstance<s_select_gudetama_menu_scale>();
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
