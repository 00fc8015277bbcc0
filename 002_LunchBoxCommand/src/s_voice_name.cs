/*
 * A Unity ScriptableObject holding rows of disp_id, id and Text, with Clone methods that copy each
 * row into a new instance.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

// スプレッドシートのデータを格納するためのクラスです
// DataManagerDatas.csのClone()を忘れずに編集してください

// スプレッドシートのデータを格納するためのクラスです
// DataManagerDatas.csのClone()を忘れずに編集してください

public class s_voice_name : ScriptableObject {
	[Serializable]
	public class Record {
		public int disp_id;	//ボイス番号
		public int id;	//ボイスID
		public string Text;	//声優名

		public Record Clone() {
			// Two ints and an immutable string are copied, giving a row independent of the source.
			return (Record)this.MemberwiseClone ();
		}
	}

	public List<Record> records;

	public s_voice_name Clone() {
		s_voice_name newInstance = ScriptableObject.CreateInstance<s_voice_name>();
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
