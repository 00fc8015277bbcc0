/*
 * A Unity ScriptableObject listing recipe rows of id, lock_text and text, with Clone methods that
 * copy each row into a new instance.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

// スプレッドシートのデータを格納するためのクラスです
// DataManagerDatas.csのClone()を忘れずに編集してください

// スプレッドシートのデータを格納するためのクラスです
// DataManagerDatas.csのClone()を忘れずに編集してください

public class s_recipe_text : ScriptableObject {
	[Serializable]
	public class Record {
		public int id;	//レシピID
		public string lock_text;	//開放条件
		public string text;	//レシピ説明文

		public Record Clone() {
			return (Record)this.MemberwiseClone ();
		}
	}

	public List<Record> records;

	public s_recipe_text Clone() {
		s_recipe_text newInstance = ScriptableObject.CreateInstance<s_recipe_text>();
		if (this.records == null) {
			return newInstance;
		}

		newInstance.records = new List<Record>();
		for (int i = 0; i < this.records.Count; i++) {
			// Appending clones in index order keeps row i of the copy equal to row i of the
			// source.
			newInstance.records.Add (this.records [i].Clone ());
		}
		return newInstance;
	}
}
