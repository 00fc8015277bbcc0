/*
 * A Unity ScriptableObject storing a list of single-field rows, each a Text string, with Clone
 * methods that duplicate the list.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

// スプレッドシートのデータを格納するためのクラスです
// DataManagerDatas.csのClone()を忘れずに編集してください

// スプレッドシートのデータを格納するためのクラスです
// DataManagerDatas.csのClone()を忘れずに編集してください

public class s_agreement : ScriptableObject {
	[Serializable]
	public class Record {
		public string Text;	//本文

		public Record Clone() {
			return (Record)this.MemberwiseClone ();
		}
	}

	public List<Record> records;

	public s_agreement Clone() {
		s_agreement newInstance = ScriptableObject.CreateInstance<s_agreement>();
		// A null list returns the fresh instance untouched; otherwise each row is copied, so
		// editing the copy leaves this asset unchanged.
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
