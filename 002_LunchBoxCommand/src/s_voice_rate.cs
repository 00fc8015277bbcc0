/*
 * A Unity ScriptableObject storing id and rate integer pairs, with Clone methods that duplicate
 * the pairs into a new instance.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

// スプレッドシートのデータを格納するためのクラスです
// DataManagerDatas.csのClone()を忘れずに編集してください

// スプレッドシートのデータを格納するためのクラスです
// DataManagerDatas.csのClone()を忘れずに編集してください

public class s_voice_rate : ScriptableObject {
	[Serializable]
	public class Record {
		public int id;	//ボイスID
		public int rate;	//重ね補正値（0.01倍する）

		public Record Clone() {
			// rate is copied as the stored integer, e.g. 150 stays 150; nothing here scales it.
			return (Record)this.MemberwiseClone ();
		}
	}

	public List<Record> records;

	public s_voice_rate Clone() {
		s_voice_rate newInstance = ScriptableObject.CreateInstance<s_voice_rate>();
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
