/*
 * Stores the item master table as a static list and answers lookups by id, effect type and
 * category, each returning shallow clones. GetHaveItemDatas further keeps only displayable items
 * for which UserItem has a record. The ITEM_ID_* constants name fixed ids, and the enums give the
 * meanings of mCategory, mUseType and mEffect.mEffId values.
 */
using System.Collections.Generic;

public class DataItem
{
	#region 特別な意味を持つItemData（ゲーム内報酬のID変更に対応するため要保守）

	public static readonly int ITEM_ID_GP			= 1;
	public static readonly int ITEM_ID_GOLD_EGG		= 2;
	public static readonly int ITEM_ID_SILVER_EGG	= 3;
	public static readonly int ITEM_ID_GOLD_KIRAKIRA= 4;
	public static readonly int ITEM_ID_ROT_AVOVIDANCE= 161;	// 生卵とり消し券

	#endregion

	#region 列挙体

	public enum eEFF_TYPE
	{
		UNKNOWN					= 0,
		COOK_TIME				= 1,	// 料理時間短縮
		SUCCESS_UP				= 2,	// 料理成功確率UP
		HAPPENING_UP			= 3,	// 企画発生確率UP
		FORCING_SUCCESS			= 4,	// 料理強制成功
		FORCING_HAPPENING		= 5,	// 企画強制発生
		SLOWER_ROULETTE			= 6,	// ルーレットの速度
		GACHA_TICKET			= 7,	// ガシャチケット　※ 未使用
		RARE_VOICE_RATE_UP		= 8,	// レアボイス確率UP
		TAP_GP_RATE_UP			= 9,	// タップでGP獲得量増加
		HIDE_SEEK_RATE_UP		= 10,	// かくれんぼイベントで隠れている確率UP
		SOY_SAUCE_HEAVEN_UP		= 11,	// ショウユ天変異率UP
		PANEL_FLIP_PLAY			= 12,	// パネルひっくり返しゲーム開催無料
		LUNCH_BOX_OPEN			= 100,	// お弁当・おかず・スタンプ開封
		DICTIONARY_OPEN			= 101,	// 図鑑開放
		GACHA					= 102,	// ガチャ
		ROULETTE_STOP			= 103,	// ルーレット停止
		DICTIONARY_TABLE_SET	= 104,	// 図鑑参照テーブル格納
		RARE_UNIQUE_SERIF_OPEN	= 105,	// レア特殊台詞開放
		COOKWARE_ADD			= 106,	// 調理器具追加　※ 未使用
		ITEM_ADD				= 107,	// アイテム追加
		COOK_ITEM_ROULETTE_SLOW	= 108,	// 料理アイテムルーレットの速度
		SMOKE_COUNT_UP			= 109,	// ヤニヤニ天変異率UP	※未使用予定になった
		COOKWARE_GRADEUP		= 110,	// 調理器具の強化	※未使用
		LUNCHBOX_SAVE_SLOT_OPEN	= 111,	// 弁当のセーブスロットの解放	
		LUNCHBOX_LIMIT_OPEN		= 112,	// 陳列数上限上昇
		OPEN_LEVEL				= 113,	// Lv解放
		OPEN_ITEM_TRADE			= 114,	// アイテム交換所開放
		EVENT_POINT_UP			= 115,	// 各種イベントの交換所で使われるイベントポイントの入手数UP
	}

	public enum eUSE_TYPE
	{
		UNAVAILABLE		= 0,	// 使用不可
		AVAILABLE		= 1,	// 使用可能
		MOVE_AFTER_USE	= 2,	// 遷移
	}

	public enum eITEM_CATEGORY
	{
		UNKNOWN				= 0,	// 未定義
		USEFUL				= 1,	// 便利アイテム
		COOK_ITEM			= 2,	// 料理アイテム
		COOKWARE_GRADEUP	= 3,	// 調理器具強化素材（昇段玉等）
		REFORM				= 4,	// 改造アイテム
		TICKET				= 5,	// ガチャチケット
		ROT_AVOVIDANCE		= 6,	// 生卵とり消し券
		PANEL_FLIP_TICKET	= 7,	// ひっくり返しゲームチケット
		ITEM_GUDETAMA		= 10,	// ゲタマグッズ
		ITEM_LUNCHBOX		= 11,	// 完成した弁当
		ITEM_LUNCHBOX_GUDETAMA = 12,// 限定お弁当？
		LUNCHBOX_SAVE_SLOT	= 21,	// 弁当のセーブスロットを拡張する券
		LUNCHBOX_LIMIT_OPEN	= 22,	// 陳列数上限上昇
		OPEN_LINK_ITEM		= 30,	// 機能解放系デバッグ用アイテム
		CURRENCY			= 100,	// 通貨（特別な役割を持つゲーム内通貨の為、要保守）
	}

	// アイテムボックスで使うアイテムの効果（eEFF_TYPE と重ならない番号）
	public enum eITEM_EFFECT
	{
		EFFECT_LP				= 201,	// RP回復
		EFFECT_HP				= 202,	// HP回復
		EFFECT_LM				= 203,	// 時間回復
		EFFECT_HM				= 204,	// 時間回復(ハート)
		EFFECT_OPEN_GUDETAMA	= 205,	// ぐでたま開放
	}

	#endregion

	#region	データ

	public class Data
	{
		public int			mId;
		/// <summary>
		/// Holds an eITEM_CATEGORY value as an int; the category queries compare it with the cast
		/// enum.
		/// </summary>
		public int			mCategory;
		public int			mUseType;
		public string		mName				= string.Empty;
		public bool			mDispFlag;
		public bool			mIsUnique			= false;

		public Effect		mEffect				= new Effect();

		/// <summary>
		/// MemberwiseClone copies references, so a clone shares its mEffect object with the stored
		/// item and editing its fields changes the table.
		/// </summary>
		public Data Clone()
		{
			return this.MemberwiseClone() as Data;
		}

		public class Effect
		{
			/// <summary>
			/// Compared with the eff_type argument of GetItemDataByEffType.
			/// </summary>
			public int		mEffId;
			public int		mEffParam1;
			public int		mEffParam2;
			public int		mEffParam3;
		}
	}

	#endregion

	#region 外部取得

	/// <summary>
	/// Returns a clone of the first item with this id, or null when the table is unset or nothing
	/// matches.
	/// </summary>
	public static Data GetItemDataById(int id)
	{
		if(mItemDatas == null)
		{
			return null;
		}

		Data data = mItemDatas.Find(
			delegate(Data x)
			{
				return (x.mId == id);
			}
		);

		if(data != null)
		{
			return data.Clone();
		}

		return	null;
	}

	public static Data GetItemDataByEffType(int eff_type)
	{
		if (mItemDatas == null)
		{
			return null;
		}

		// When several items share an effect id, only the first in stored order is returned.
		Data data = mItemDatas.Find(
			delegate (Data x)
		{
			return (x.mEffect.mEffId == eff_type);
		}
		);

		if (data != null)
		{
			return data.Clone();
		}

		return null;
	}

	/// <summary>
	/// An unset table gives an empty list, not null.
	/// </summary>
	public static List<Data> GetItemDatas()
	{
		List<Data> data_list = new List<Data>();

		if(mItemDatas == null)
		{
			return data_list;
		}
		
		foreach(Data data in mItemDatas)
		{
			data_list.Add(data.Clone());
		}
		
		return	data_list;
	}

	// アイテムカテゴリーからアイテムリストを生成
	public static List<Data> GetItemDatas(eITEM_CATEGORY item_category)
	{
		List<Data> data_list = new List<Data>();
		
		if(mItemDatas == null)
		{
			return data_list;
		}
		
		foreach(Data data in mItemDatas)
		{
			if(data.mCategory != (int)item_category)
			{
				continue;
			}

			data_list.Add(data.Clone());
		}
		
		return	data_list;
	}
	
	// 所持情報が存在するアイテム一覧を取得
	public static List<Data> GetHaveItemDatas(eITEM_CATEGORY item_category)
	{
		List<Data> data_list = new List<Data>();

		if (mItemDatas == null)
		{
			return data_list;
		}

		// Three filters in order: category, mDispFlag, then a UserItem record for the id; a held
		// item with mDispFlag false is left out.
		foreach (Data data in mItemDatas)
		{
			if (data.mCategory != (int)item_category)
			{
				continue;
			}

			// 表示判定
			if(data.mDispFlag == false)
			{
				continue;
			}


			// 所持IDのみ
			UserItem.Data user_item_data = UserItem.GetItemDataById(data.mId);
			if (user_item_data == null)
			{
				continue;
			}

			data_list.Add(data.Clone());
		}

		return data_list;
	}

	#endregion

	#region 設定

	/// <summary>
	/// Stores the caller's list itself, not a copy, and reports true.
	/// </summary>
	public static bool SetItemData(List<Data> item_datas)
	{
		if (item_datas.Count < 0)
		{
			mItemDatas		= new List<Data>();
			return false;
		}

		mItemDatas			= item_datas;
		return true;
	}

	#endregion

	#region 変数

	/// <summary>
	/// Starts as an empty list, so queries before SetItemData return empty results or null rather
	/// than throwing.
	/// </summary>
	private	static List<Data>	mItemDatas	= new List<Data>();

	#endregion
}
