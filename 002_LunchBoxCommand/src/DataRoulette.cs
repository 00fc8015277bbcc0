/*
 * Stores roulette settings in a static list set by SetRouletteData. GetRouletteDataById scans that
 * list and returns a clone of the first entry with the id, or null when the list is unset or has
 * no match.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// ルーレットデータ
/// </summary>
public class DataRoulette
{
	/// <summary>
	/// ルーレットデータ
	/// </summary>
	public class Data
	{
		public int mId = 0;
		public int mSpeed = 0;
		public int mMaxSpdSecond = 0;
		public int mHappeningRate = 0;
		public int mFailureRate = 0;
		/// <summary>
		/// データを複製
		/// </summary>
		public Data Clone()
		{
			// All fields are ints, so the clone is fully independent of the stored entry.
			return (Data)MemberwiseClone();
		}
	}
	
	private static List<Data> mRoulleteDatas = null;

	/// <summary>
	/// ルーレットデータをIDで取得
	/// </summary>
	public static Data GetRouletteDataById( int id )
	{
		if( mRoulleteDatas == null )
		{
			return null;
		}
		foreach( Data data in mRoulleteDatas )
		{
			if( data.mId != id ) continue;
			return data.Clone();
		}
		return null;
	}
	
	/// <summary>
	/// ルーレットデータを設定
	/// </summary>
	public static void SetRouletteData( List<Data> roulette_datas )
	{
		if( roulette_datas.Count < 0 )
		{
			mRoulleteDatas = new List<Data>();
			return;
		}
		mRoulleteDatas = roulette_datas;
	}
}
