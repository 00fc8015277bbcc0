/*
 * A Unity ScriptableObject storing time and num integer pairs, with Clone methods that duplicate
 * the pairs into a new instance.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

// スプレッドシートのデータを格納するためのクラスです
// DataManagerDatas.csのClone()を忘れずに編集してください

// スプレッドシートのデータを格納するためのクラスです
// DataManagerDatas.csのClone()を忘れずに編集してください

public class s_smoke_voice_time : ScriptableObject {
	[Serializable]
	public class Record {
		public int time;	//時間
		public int num;	//ボイス番号

		public Record Clone() {
			return (Record)this.MemberwiseClone ();
		}
	}

	public List<Record> records;

	public s_smoke_voice_time Clone() {
		s_smoke_voice_time newInstance = ScriptableObject.CreateInstance<s_smoke_voice_time>();
		if (this.records == null) {
			return newInstance;
		}

		newInstance.records = new List<Record>();
		for (int i = 0; i < this.records.Count; i++) {
			// Pairs are copied in order, so four source rows become four new rows in the same
			// sequence.
			newInstance.records.Add (this.records [i].Clone ());
		}
		return newInstance;
	}
}
