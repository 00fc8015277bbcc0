/// <summary>
/// User Cookware のGradeUp処理.
/// User Cookwareの作成はCookWareKitchenStatusCheckで行っている
/// </summary>
public class CookWareGradeUp {
	/// <summary>
	/// Grade下限.
	/// </summary>
	public const int GRADE_MIN = 1;

	#region MonoBehaviour
	private static GlobalObject mGlobalObject = null;

	/// <summary>
	/// GlobalObjectの名前短縮
	/// </summary>
	/// <value>The global object.</value>
	static GlobalObject globalObject {
		// Looked up once by the "Global" object name and cached; throws if that object is absent
		// when first used.
		get {
			if( mGlobalObject == null ) {
				mGlobalObject = UnityEngine.GameObject.Find("Global").GetComponent<GlobalObject>();
			}
			return mGlobalObject;
		}
	}
	#endregion

	/// <summary>
	/// Cooking Gradeを起得する.
	/// </summary>
	/// <returns>The grade cook ware.</returns>
	/// <param name="cook_ware_id">Cooking Ware I.</param>
	public static int GetGradeCookWare(int cook_ware_id) {
		UserCookware.Data cook_ware_data = UserCookware.GetUserCookWareDataById(cook_ware_id);
		return cook_ware_data.mGrade;
	}

	/// <summary>
	/// クックウェアをグレードアップすることができるかどうか
	/// </summary>
	/// <returns><c>true</c>, if grade up cook ware was ised, <c>false</c> otherwise.</returns>
	/// <param name="cook_ware_id">Cook ware I.</param>
	public static bool IsGradeUpCookWare(int cook_ware_id) {
		// Grade-up is possible only below the cookware's max grade and only when the next grade
		// maps to a nonzero item that has a shop entry.
		int grade_max = CookwareWrapper.GetCookwareGradeMax(cook_ware_id);
		int grade_current = CookWareGradeUp.GetGradeCookWare(cook_ware_id);
		if( grade_current < grade_max ) {
			int item_id = CookwareWrapper.GetItemIdByCookwareInfo(cook_ware_id, grade_current+1 );
			DataShop.Data shopData = DataShop.GetShopDataByItemId( item_id );
			if( null == shopData ) {
				return false;
			}
			// An item id of 0 means no item exists for the next grade, so it counts as not
			// upgradable.
			if(item_id != 0) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// GradeUpに必要なアイテムを取得する.
	/// </summary>
	/// <returns>The need item identifier cook ware.</returns>
	/// <param name="cook_ware_id">Cook ware I.</param>
	public static int GetNeedItemIdCookWare( int cook_ware_id ) {
		int grade_current = CookWareGradeUp.GetGradeCookWare(cook_ware_id);
		// Returns the item for grade current+1; callers should check IsGradeUpCookWare first,
		// because at max grade this asks for a grade beyond the max.
		return CookwareWrapper.GetItemIdByCookwareInfo(cook_ware_id, grade_current+1);
	}
}
