/*
 * A Unity ScriptableObject holding rows of an id and three strings, morning, daytime and night,
 * with Clone methods that duplicate the rows.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

// スプレッドシートのデータを格納するためのクラスです
// DataManagerDatas.csのClone()を忘れずに編集してください

// スプレッドシートのデータを格納するためのクラスです
// DataManagerDatas.csのClone()を忘れずに編集してください

public class s_event_bgm : ScriptableObject {
	[Serializable]
	public class Record {
		public int id;	//ID
		public string morning;	//02.朝
		public string daytime;	//03.昼
		public string night;	//04.夜

		public Record Clone() {
			return (Record)this.MemberwiseClone ();
		}
	}

	public List<Record> records;

	public s_event_bgm Clone() {
		s_event_bgm newInstance = ScriptableObject.CreateInstance<s_event_bgm>();
		if (this.records == null) {
			return newInstance;
		}

		// A fresh list is created even when the source list is empty, so an empty source gives an
		// empty, non-null copy.
		newInstance.records = new List<Record>();
		for (int i = 0; i < this.records.Count; i++) {
			newInstance.records.Add (this.records [i].Clone ());
		}
		return newInstance;
	}
}
