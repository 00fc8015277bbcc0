/*
 * Static helpers that turn a cookware ID and grade into asset-bundle lookups, and that map between
 * grade-up items and (cookware ID, grade) pairs in both directions. Asset names join a cookware
 * name from StaticDataLoader with a two-digit grade suffix, so grade 3 becomes "G03". Grade limits
 * come from the recipe table and item mappings from the grade-up item category.
 */
using UnityEngine;
using System.Collections.Generic;

//! 料理をロードやアレンジ情報を管理するクラス
public class CookwareWrapper : MonoBehaviour 
{
	private static string HOME_COOKWARE_AB_NAME = "Prefabs/Kitchen/HomeCookWare";
	private static string COOKSCENE_COOKWARE_AB_PATH = "Prefabs/Kitchen/CookScene/";

	//! 調理器具インスタンスローカル座標取得
	public static Vector3 GetCookwareZoomPosById(int cookware_id)
	{
		return StaticDataLoader.GetCookwareZoomPosByID( cookware_id );
	}

	//! Home用の調理器具インスタンスアンダー情報取得
	public static GameObject LoadHomeCookware(int cookware_id, int grade)
	{
		// Key is "Item" + bundle cookware name + "G" + zero-padded grade, e.g. grade 5 gives a key
		// ending in "G05"; D2 only pads, so grade 100 would give "G100".
		string key = "Item" + GetABCookwareName( cookware_id ) +
						"G" + grade.ToString( "D2" );

		return ABLoader.Load<GameObject>( HOME_COOKWARE_AB_NAME, key );
	}

	//! 調理シーン用の調理器具インスタンスAB検索キーワード取得
	public static string GetCookSceneCookware(int cookware_id)
	{
		string key = GetABCookwareName( cookware_id );
		return COOKSCENE_COOKWARE_AB_PATH + key;
	}

	// 調理シーン用の調理器具インスタンスアンダー情報取得
	public static GameObject LoadCookSceneCookware(int cookware_id, int grade)
	{
		// Bundle path is the cook-scene folder plus the cookware name, and the asset name is
		// "CookingItemG" plus the padded grade; the icon below comes from the same bundle.
		return ABLoader.Load<GameObject>( GetCookSceneCookware( cookware_id ),
											GetCookSceneGradeName( grade ) );
	}

	//! 調理シーン用の調理器具アイコン情報取得
	public static GameObject LoadCookSceneCookwareIcon(int cookware_id, int grade)
	{
		return ABLoader.Load<GameObject>( GetCookSceneCookware( cookware_id ),
											"CookWare_IconG" + grade.ToString( "D2" ) );
	}

	//! 調理器具の最大グレードを取得
	public static int GetCookwareGradeMax(int cookware_id)
	{
		// Returns the highest recipe grade for this cookware plus one: recorded grades 0, 1 and 2
		// give 3, and no recipes at all give 1.
		List<DataRecipe.Data> datas = DataRecipe.GetRecipeDatas( cookware_id, DataRecipe.eSEARCH_TYPE.COOKWARE_ID );
		int max = 0;
		foreach( DataRecipe.Data data in datas ){
			if( data.mGrade > max )	max = data.mGrade;
		}
		return max+1;
	}

	//! レシピIDに紐付いたイベント金卵の数を取得
	public static int GetHappeningEggNum(int recipe_id)
	{
		List<DataRecipeEgg.Data> datas = DataRecipeEgg.GetRecipeEggDataByRecipeId( recipe_id, (int)DataRecipeEgg.eDISP_TYPE.HAPPENING );
		// A null result counts as zero eggs.
		if( datas == null )	return 0;
		return datas.Count;
	}

	//! 調理器具IDから、AB用の調理器具名取得
	private static string GetABCookwareName(int cookware_id)
	{
		return StaticDataLoader.GetABCookwareNameById( cookware_id );
	}

	//! グレードから、調理シーンのグレードファイル名取得
	private static string GetCookSceneGradeName(int grade)
	{
		return "CookingItemG" + grade.ToString( "D2" );
	}


	//! アイテムIDから調理器具情報取得
	public static CookwareInfo GetCookwareInfoByItemId( int item_id )
	{
		// mEffParam1 : cookware_id
		// mEffParam2 : grade
		List<DataItem.Data> datas = DataItem.GetItemDatas( DataItem.eITEM_CATEGORY.COOKWARE_GRADEUP );
		// Finds the first grade-up item with this ID; mEffParam1 holds the cookware ID and
		// mEffParam2 the grade.
		DataItem.Data data = datas.Find( (DataItem.Data di) => {
			return di.mId == item_id;
		} );
		// Null when no grade-up item has that ID.
		if( data == null )	return null;
		return new CookwareInfo( data.mEffect.mEffParam1,
									data.mEffect.mEffParam2 );
	}

	//! 調理器具情報からアイテムID取得
	public static int GetItemIdByCookwareInfo( int cookware_id, int grade )
	{
		List<DataItem.Data> datas = DataItem.GetItemDatas( DataItem.eITEM_CATEGORY.COOKWARE_GRADEUP );
		DataItem.Data data = datas.Find( (DataItem.Data di) => {
			return ( di.mEffect.mEffParam1 == cookware_id ) && ( di.mEffect.mEffParam2 == grade );
		} );
		// Returns 0 when no grade-up item matches both the cookware ID and the grade.
		if( data == null )	return 0;
		return data.mId;
	}


	//! 調理器具情報格納クラス
	public class CookwareInfo
	{
		public int mCookwareID;
		public int mGrade;

		public CookwareInfo( int cookware_id, int grade )
		{
			mCookwareID	= cookware_id;
			mGrade		= grade;
		}
	}
}
