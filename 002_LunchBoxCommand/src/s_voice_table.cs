using System;
using UnityEngine;
using System.Collections.Generic;

// スプレッドシートのデータを格納するためのクラスです
// DataManagerDatas.csのClone()を忘れずに編集してください

public class s_voice_table : ScriptableObject {
	[Serializable]
	public class Record {
		public int voice_table_id;	//ボイステーブルID（s_timezone_voiceの朝・昼・夜）
		public int voice_id;	//ボイスID

		public Record Clone() {
			return (Record)this.MemberwiseClone ();
		}
	}

	public List<Record> records;

	public s_voice_table Clone() {
		s_voice_table newInstance = ScriptableObject.CreateInstance<s_voice_table>();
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
