/*
 * A Unity ScriptableObject holding rows of prefab_name with is_heaven, weight, normal_rate and
 * event_rate ints, plus Clone methods that copy the rows.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

// スプレッドシートのデータを格納するためのクラスです
// DataManagerDatas.csのClone()を忘れずに編集してください

// スプレッドシートのデータを格納するためのクラスです
// DataManagerDatas.csのClone()を忘れずに編集してください

public class s_soy_sauce_drop : ScriptableObject {
	[Serializable]
	public class Record {
		public string prefab_name;	//プレファブ
		public int is_heaven;	//お空に飛んでいくかどうか
		public int weight;	//重さ
		public int normal_rate;	//【通常】抽出率
		public int event_rate;	//【イベント】抽出率

		public Record Clone() {
			// Four ints and one immutable string are copied, so changing normal_rate on the clone
			// leaves the source row's rate as it was.
			return (Record)this.MemberwiseClone ();
		}
	}

	public List<Record> records;

	public s_soy_sauce_drop Clone() {
		s_soy_sauce_drop newInstance = ScriptableObject.CreateInstance<s_soy_sauce_drop>();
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
