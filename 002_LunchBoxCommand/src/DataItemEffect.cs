/// <summary>
/// アイテム効果ID（DataItem.Data.mEffect.mEffId、DataItem.eEFF_TYPEの値）
/// </summary>
public class DataItemEffect
{
	public const int SUCCESS_UP			= (int)DataItem.eEFF_TYPE.SUCCESS_UP;			// 料理成功確率UP
	public const int HAPPENING_UP		= (int)DataItem.eEFF_TYPE.HAPPENING_UP;			// 企画発生確率UP
	public const int FORCING_SUCCESS	= (int)DataItem.eEFF_TYPE.FORCING_SUCCESS;		// 料理強制成功
	public const int FORCING_HAPPENING	= (int)DataItem.eEFF_TYPE.FORCING_HAPPENING;	// 企画強制発生
	public const int SLOWER_ROULETTE	= (int)DataItem.eEFF_TYPE.SLOWER_ROULETTE;		// ルーレットの速度
}
