/*
 * A Unity ScriptableObject with rows of three ints, announce_category, announce_text and union,
 * and Clone methods producing a separate copy of the rows.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

// スプレッドシートのデータを格納するためのクラスです
// DataManagerDatas.csのClone()を忘れずに編集してください

// スプレッドシートのデータを格納するためのクラスです
// DataManagerDatas.csのClone()を忘れずに編集してください

public class s_announce : ScriptableObject {
	[Serializable]
	public class Record {
		public int announce_category;	//カテゴリ
		public int announce_text;	//本文
		public int union;	//日付

		public Record Clone() {
			return (Record)this.MemberwiseClone ();
		}
	}

	public List<Record> records;

	public s_announce Clone() {
		s_announce newInstance = ScriptableObject.CreateInstance<s_announce>();
		if (this.records == null) {
			return newInstance;
		}

		newInstance.records = new List<Record>();
		// Rows are cloned in list order, so an index into the copy reaches the matching row of the
		// original.
		for (int i = 0; i < this.records.Count; i++) {
			newInstance.records.Add (this.records [i].Clone ());
		}
		return newInstance;
	}
}
