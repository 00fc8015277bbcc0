/// <summary>
/// 定数テーブル（s_constants）のID
/// </summary>
public class DataGlobalConstant
{
	public enum eGLOBAL_CONSTANT
	{
		SNS_DUPLICATION_TIME	= 16,	// シェア報酬が切り替わる時（日付変更時刻の時）
	}
}
