/*
 * A Unity ScriptableObject holding rows of prefab_name with voice_id, normal_rate and event_rate
 * ints, plus Clone methods that copy the rows to a new instance.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

// スプレッドシートのデータを格納するためのクラスです
// DataManagerDatas.csのClone()を忘れずに編集してください

// スプレッドシートのデータを格納するためのクラスです
// DataManagerDatas.csのClone()を忘れずに編集してください

public class s_voice_soy_sauce_drop : ScriptableObject {
	[Serializable]
	public class Record {
		public string prefab_name;	//プレファブ
		public int voice_id;	//ボイスID
		public int normal_rate;	//【通常】抽出率
		public int event_rate;	//【イベント】抽出率

		public Record Clone() {
			return (Record)this.MemberwiseClone ();
		}
	}

	public List<Record> records;

	public s_voice_soy_sauce_drop Clone() {
		s_voice_soy_sauce_drop newInstance = ScriptableObject.CreateInstance<s_voice_soy_sauce_drop>();
		if (this.records == null) {
			return newInstance;
		}

		newInstance.records = new List<Record>();
		for (int i = 0; i < this.records.Count; i++) {
			// Rows are cloned in order, so three source rows give three new rows with the same
			// voice_id and rates.
			newInstance.records.Add (this.records [i].Clone ());
		}
		return newInstance;
	}
}
