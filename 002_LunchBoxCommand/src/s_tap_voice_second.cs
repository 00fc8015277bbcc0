/*
 * A Unity ScriptableObject storing min and max integer pairs, with Clone methods that duplicate
 * the pairs into a new instance.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

// スプレッドシートのデータを格納するためのクラスです
// DataManagerDatas.csのClone()を忘れずに編集してください

// スプレッドシートのデータを格納するためのクラスです
// DataManagerDatas.csのClone()を忘れずに編集してください

public class s_tap_voice_second : ScriptableObject {
	[Serializable]
	public class Record {
		public int min;	//最小秒数
		public int max;	//最大秒数

		public Record Clone() {
			// The values are copied as stored, e.g. min 3 and max 8 stay 3 and 8, with no check of
			// their order.
			return (Record)this.MemberwiseClone ();
		}
	}

	public List<Record> records;

	public s_tap_voice_second Clone() {
		s_tap_voice_second newInstance = ScriptableObject.CreateInstance<s_tap_voice_second>();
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
