using UnityEngine;

/// <summary>
/// 二次利用用。デバッグ目的
/// </summary>
public class DebugGDUtility : MonoBehaviour 
{
	/// <summary>
	/// グローバルオブジェクトの取得
	/// </summary>
	private static GlobalObject m_s_globalObject = null;
	/// <summary>
	/// Looked up lazily by the "Global" object name and cached; Find returns null if that object is
	/// absent, so GetComponent then throws.
	/// </summary>
	protected static GlobalObject s_globalObject
	{
		get
		{
			if(m_s_globalObject == null)
			{
				m_s_globalObject = GameObject.Find("Global").GetComponent<GlobalObject>();
			}
			return m_s_globalObject;
		}
	}
	
	/// <summary>
	/// 全部開放
	/// </summary>
	public static void OpenAllGudetama()
	{
	}
	
	/// <summary>
	/// レシピ全開放
	/// </summary>
	public static void OllRecipeOpen()
	{
	}
	
	/// <summary>
	/// まな板全開放
	/// </summary>
	public static void OpenAllChopBoard()
	{
	}
	
	/// <summary>
	/// フライパン全開放
	/// </summary>
	public static void OpenAllFrypan()
	{
	}
	
	/// <summary>
	/// なべ全開放
	/// </summary>
	public static void OpenAllPot()
	{
	}
	
	/// <summary>
	/// 電子レンジ全開放
	/// </summary>
	public static void OpenAllMicrowave()
	{   
 	} 

	/// <summary>
	/// Empty, so calls to it log nothing.
	/// </summary>
	public static void Log(object message)
	{
	}
}
