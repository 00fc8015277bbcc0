/*
 * A Unity ScriptableObject storing id and Text rows, with Clone methods that copy the whole list
 * into a new instance.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

// スプレッドシートのデータを格納するためのクラスです
// DataManagerDatas.csのClone()を忘れずに編集してください

// スプレッドシートのデータを格納するためのクラスです
// DataManagerDatas.csのClone()を忘れずに編集してください

public class s_egg_category_name : ScriptableObject {
	[Serializable]
	public class Record {
		public int id;	//ID
		public string Text;	//名称

		public Record Clone() {
			return (Record)this.MemberwiseClone ();
		}
	}

	public List<Record> records;

	public s_egg_category_name Clone() {
		s_egg_category_name newInstance = ScriptableObject.CreateInstance<s_egg_category_name>();
		if (this.records == null) {
			return newInstance;
		}

		newInstance.records = new List<Record>();
		for (int i = 0; i < this.records.Count; i++) {
			// The new list receives clones, not the same Record objects, so field changes to one
			// asset's rows do not reach the other.
			newInstance.records.Add (this.records [i].Clone ());
		}
		return newInstance;
	}
}
