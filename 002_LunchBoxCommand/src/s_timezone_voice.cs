/*
 * A Unity ScriptableObject holding integer rows of timezone_voice_id, morning, day and night, with
 * Clone methods that copy the rows into a new instance.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

// スプレッドシートのデータを格納するためのクラスです
// DataManagerDatas.csのClone()を忘れずに編集してください

// スプレッドシートのデータを格納するためのクラスです
// DataManagerDatas.csのClone()を忘れずに編集してください

public class s_timezone_voice : ScriptableObject {
	[Serializable]
	public class Record {
		public int timezone_voice_id;	//時間帯ボイスID
		public int morning;	//朝ボイスID
		public int day;	//昼ボイスID
		public int night;	//夜ボイスID

		public Record Clone() {
			return (Record)this.MemberwiseClone ();
		}
	}

	public List<Record> records;

	public s_timezone_voice Clone() {
		s_timezone_voice newInstance = ScriptableObject.CreateInstance<s_timezone_voice>();
		if (this.records == null) {
			return newInstance;
		}

		newInstance.records = new List<Record>();
		// Row clones go into a new list in the same order, so the copy's list and rows are both
		// separate from the source's.
		for (int i = 0; i < this.records.Count; i++) {
			newInstance.records.Add (this.records [i].Clone ());
		}
		return newInstance;
	}
}
