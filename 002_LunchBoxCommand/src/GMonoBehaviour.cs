/*
 * Gives each derived component lazy access to the scene's GlobalObject through one static
 * reference shared by all subclasses.
 */
using UnityEngine;

/// <summary>
/// GlobalObjectにアクセスして便利な機能を使って便利な機能を持ったスクリプト
/// </summary>
public class GMonoBehaviour : MonoBehaviour {

	/// <summary>
	/// GlobalObjectのインスタンス参照保存変数
	/// </summary>
	private static GlobalObject mGlobalObject;
	/// <summary>
	/// GlobalObjectアクセサ
	/// </summary>
	protected GlobalObject globalObject
	{
		// 参照キャッシュ
		get 
		{
			// Unity's null check also counts a destroyed object as null, so the search reruns
			// after destruction.
			if( mGlobalObject == null )
			{
                // シーンに配置されているグローバルオブジェクトを探す
                GameObject vGameObjct = GameObject.Find("Global");
                if (!vGameObjct)
                {
                    // Callers must handle null, and the next access searches again.
                    return null;
                }

                mGlobalObject = vGameObjct.GetComponent<GlobalObject>();
			}

			return mGlobalObject;
		}
	}
}
