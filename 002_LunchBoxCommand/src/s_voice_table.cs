/*
 * A serialized asset listing rows that pair a voice table id with a voice id.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

// スプレッドシートのデータを格納するためのクラスです

public class s_voice_table : ScriptableObject {
	[Serializable]
	public class Record {
		public int voice_table_id;	//ボイステーブルID（s_timezone_voiceの朝・昼・夜）
		public int voice_id;	//ボイスID
	}

	public List<Record> records;
}
