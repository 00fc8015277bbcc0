/*
 * Debug screen that steps through the distinct reform object ids from static data, showing one id
 * at a time. The left and right buttons wrap around at the ends.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ホームリフォームのテストようのスクリプト
/// </summary>
public class DebugHomeReformTest : GMonoBehaviour
{
	/// <summary>
	/// テスト用のテキスト
	/// </summary>
	UILabel labelReformId;
	
	//表示するリフォームのリスト
	private List<int> mReformIdList;
	private int mCurrIndex;
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	public void Start()
	{
		mReformIdList = new List<int>();
		//idのリストを生成(重複防止)
		foreach(s_reform_objects.Record record in StaticDataLoader.s_ReformObjects.records)
		{
			// Records can share an id, so only the first one is kept, and ids stay in the order
			// they first appear.
			if(mReformIdList.Contains(record.id))
			{
				continue;
			}
			mReformIdList.Add(record.id);
		}
		//初期化処理
		labelReformId = this.transform.FindChild("LabelReformID").GetComponent<UILabel>();
		// With no ids the index is never set, and the arrow buttons return early.
		if(mReformIdList.Count <= 0)
		{
			//リフォームのデータが無いよ
			labelReformId.text = "ないよ";
		}else{
			mCurrIndex = 0;
			labelReformId.text = mReformIdList[mCurrIndex].ToString();
		}
	}
	
	/// <summary>
	/// 左ボタンを押した時の処理
	/// </summary>
	public void OnClickLeft()
	{
		if(mReformIdList.Count <= 0)
		{
			//リフォームが無い
			return;
		}
		
		mCurrIndex -= 1;
		// Wraps from the first id to the last: with 3 ids, index 0 goes to 2.
		if( mCurrIndex < 0 )
		{
			//左端処理
			mCurrIndex = mReformIdList.Count - 1;
		}
		
		labelReformId.text = mReformIdList[mCurrIndex].ToString();
	}
	
	/// <summary>
	/// 右ボタンを押した時の処理
	/// </summary>
	public void OnClickRight()
	{
		if(mReformIdList.Count <= 0)
		{
			//リフォームが無い
			return;
		}
		
		mCurrIndex += 1;
		// Wraps from the last id back to the first.
		if( mCurrIndex >= mReformIdList.Count )
		{
			//右端処理
			mCurrIndex = 0;
		}
		
		labelReformId.text = mReformIdList[mCurrIndex].ToString();
	}
	
	/// <summary>
	/// 決定ボタンを押した時の処理
	/// </summary>
	public void OnClickSubmit()
	{
		//デバッグ画面を閉じる
		Destroy(this.gameObject);
	}
	
	/// <summary>
	/// キャンセルボタンが押された時の処理
	/// </summary>
	public void OnClickCancel()
	{
		Destroy(this.gameObject);
	}
}
