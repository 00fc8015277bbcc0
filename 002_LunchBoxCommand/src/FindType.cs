/// <summary>
/// キャッシュ（CacheBase）の検索方法
/// </summary>
public enum FindType
{
	Self,					// 自身
	Find,					// 名前（パス）で検索
	FindChild,				// 子を検索
	FindGameOBjectWithTag,	// タグで検索
}
