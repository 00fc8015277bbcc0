/*
 * A Unity ScriptableObject holding rows of notification_id, notification_type and place ints with
 * Text and sound strings, plus Clone methods that duplicate the rows.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

// スプレッドシートのデータを格納するためのクラスです
// DataManagerDatas.csのClone()を忘れずに編集してください

// スプレッドシートのデータを格納するためのクラスです
// DataManagerDatas.csのClone()を忘れずに編集してください

public class s_notification_text : ScriptableObject {
	[Serializable]
	public class Record {
		public int notification_id;	//通知ID
		public int notification_type;	//名称
		public int place;	//場所
		public string Text;	//本文
		public string sound;	//音

		public Record Clone() {
			// Three ints and two immutable string references are copied, so the clone can be
			// edited without touching the source row.
			return (Record)this.MemberwiseClone ();
		}
	}

	public List<Record> records;

	public s_notification_text Clone() {
		s_notification_text newInstance = ScriptableObject.CreateInstance<s_notification_text>();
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
