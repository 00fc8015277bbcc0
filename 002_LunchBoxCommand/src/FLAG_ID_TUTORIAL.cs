/// <summary>
/// チュートリアルフラグID（s_tutorial_flag、TSceneIds.eFlagIDと同じ値）
/// </summary>
public enum FLAG_ID_TUTORIAL
{
	SHOW_DRAW_CARD_LVL_6	= TSceneIds.eFlagID.TUTORIAL_CHALLENGE_END,	// 捜索（Lv6で開放）の説明表示済み
}
