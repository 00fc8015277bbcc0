/*
 * A Unity ScriptableObject holding tutorial step rows of ints such as id, next and the arrow
 * settings plus a text string, with Clone methods that copy each row into a new instance.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

// スプレッドシートのデータを格納するためのクラスです
// DataManagerDatas.csのClone()を忘れずに編集してください

// スプレッドシートのデータを格納するためのクラスです
// DataManagerDatas.csのClone()を忘れずに編集してください

public class s_tutorial : ScriptableObject {
	[Serializable]
	public class Record {
		public int id;	//ID
		public int check_flag_id;	//チェックフラグID
		public int save_flag_id;	//保存フラグID
		public string text;	//テキスト
		public int union_int;
		public int next;	//次のシーケンスID
		public int deley_time;	//リプレイスボタンの出現時間
		public int arrow_enable;	//矢印の表示設定
		public int arrow_pos_x;	//矢印の矢印の初期座標X
		public int arrow_pos_y;	//矢印の矢印の初期座標Y
		public int arrow_rot;	//矢印の角度

		public Record Clone() {
			// Ten ints and one immutable string are copied, so a cloned step is independent of its
			// source.
			return (Record)this.MemberwiseClone ();
		}
	}

	public List<Record> records;

	public s_tutorial Clone() {
		s_tutorial newInstance = ScriptableObject.CreateInstance<s_tutorial>();
		if (this.records == null) {
			return newInstance;
		}

		newInstance.records = new List<Record>();
		// Order is kept, so index i in the copy holds the clone of index i here.
		for (int i = 0; i < this.records.Count; i++) {
			newInstance.records.Add (this.records [i].Clone ());
		}
		return newInstance;
	}
}
