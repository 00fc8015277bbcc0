using UnityEngine;

/// <summary>
/// Button open tscene gold egg.
/// </summary>
public class ButtonOpenTSceneGoldEgg : MonoBehaviour
{
	/// <summary>
	/// Raises the click event.
	/// </summary>
	private void OnClick()
	{
		// ボタン押した時の処理（TSceneGoldEgg起動）
		SceneManager.Search().OpenTScene("TSceneGoldEgg");
	}
}
