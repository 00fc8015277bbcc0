/// <summary>
/// ホーム画面の状態（HomeStateManagementが切り替える）
/// </summary>
public enum eHOME_STATE
{
	INVALID = -1,		// 無効（予約なし）
	INITIALIZE,			// 初期化
	IDLE_LEFT,			// 待機（左）
	IDLE_RIGHT,			// 待機（右）
	COOKING_SCENE,		// 調理
}
