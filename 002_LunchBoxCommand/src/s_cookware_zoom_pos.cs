/*
 * A Unity ScriptableObject holding integer rows of cookware_id, x, y and scale, and Clone methods
 * that duplicate them into a separate instance.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

// スプレッドシートのデータを格納するためのクラスです
// DataManagerDatas.csのClone()を忘れずに編集してください

// スプレッドシートのデータを格納するためのクラスです
// DataManagerDatas.csのClone()を忘れずに編集してください

public class s_cookware_zoom_pos : ScriptableObject {
	[Serializable]
	public class Record {
		public int cookware_id;	//料理器具ID
		public int x;	//X座標（ピクセル指定）
		public int y;	//Y座標（ピクセル指定）
		public int scale;	//拡大率（倍率）

		public Record Clone() {
			// All four fields are ints, so MemberwiseClone alone yields an independent row;
			// setting x on the copy keeps the source's x as it was.
			return (Record)this.MemberwiseClone ();
		}
	}

	public List<Record> records;

	public s_cookware_zoom_pos Clone() {
		s_cookware_zoom_pos newInstance = ScriptableObject.CreateInstance<s_cookware_zoom_pos>();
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
