/*
 * Debug button that forwards its click to the cooking home state passed in through Init. Init must
 * run before any click, or the call has no target.
 */
using UnityEngine;

/// <summary>
/// デバッグキッチン画面のボタン
/// </summary>
public class DebugRouletteResultOverride : MonoBehaviour
{
	//---------------------------------------
	//--インスペクター登録パラメータ
	//---------------------------------------
	[SerializeField]	private DataRecipeEgg.eROULLETE_TYPE eAttribute;	///< おさんぽルーレット結果
	
	private HomeStateCooking mHomeStateCooking;
	
	private void OnClick()
	{
		mHomeStateCooking.OnClickRoulette();
	}
	
	public void Init( HomeStateCooking homeStateCooking ){
		mHomeStateCooking = homeStateCooking;
	}
}
