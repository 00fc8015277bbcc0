/*
 * A Unity ScriptableObject listing egg_explain_id rows with Text and lock_text strings, plus Clone
 * methods that copy the rows to a new instance.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

// スプレッドシートのデータを格納するためのクラスです
// DataManagerDatas.csのClone()を忘れずに編集してください

// スプレッドシートのデータを格納するためのクラスです
// DataManagerDatas.csのClone()を忘れずに編集してください

public class s_egg_explain : ScriptableObject {
	[Serializable]
	public class Record {
		public int egg_explain_id;	//タマゴ補足ID
		public string Text;	//本文
		public string lock_text;	//表示条件

		public Record Clone() {
			// One int and two string references are copied; since strings cannot change, the clone
			// and source stay independent.
			return (Record)this.MemberwiseClone ();
		}
	}

	public List<Record> records;

	public s_egg_explain Clone() {
		s_egg_explain newInstance = ScriptableObject.CreateInstance<s_egg_explain>();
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
