/*
 * Uses the same trigger scheme as PlaySE, but the clip is looked up by AssetBundle name plus a
 * string SE name. mAbName is hidden from the Inspector, so it stays empty until code sets it, for
 * example through SetAbName on a parent object.
 */
using UnityEngine;

/*
 *  AssetBundle内のSEを鳴らすのに使う
 * 顔のほっぺタッチや、ポップアップのボタンSE等
 * 設定することができる
 */
public class PlaySEinAB : GMonoBehaviour {


	/*
	 * コンポーネントごとにアクティブ化・クリックの挙動を
	 * 選ぶのに使う
	 * 使わない場合も無いとインスペクタが落ちるかも
	 */
	public enum eType
	{
		ON_ACTIVE,				// アクティブ化が終わった時点で音がなる
		ON_CLICK,				// クリックされた時音が鳴る
		ON_SELF,				// boolが渡されたとき呼ばれてSEが鳴る
	}

	/*
	 * SEを鳴らすタイプを選ぶのに使う
	 */
	[SerializeField]
	private eType							mType;

	/*
	 * アセットバンドルの名前を外部参照する時使う
	  */
	[HideInInspector]
	public string mAbName = string.Empty;
	/*
	 * SEの再生に使う
	 */
	[SerializeField]
	private string							mSeName = string.Empty;

	/*
	 * アクティブ化の際に呼ばれ、
	 * 設定されたseを鳴らす
	 */
	void OnEnable ()
	{
		if ( eType.ON_ACTIVE	!= mType)	return;
		globalObject.soundManager.PlaySEinAB(mAbName, mSeName, false);
	}

	/*
	 * クリック時に呼ばれ、
	 * 設定されたseを鳴らす
	 */
	void OnClick()
	{
		if ( eType.ON_CLICK	!= mType)	return;
		globalObject.soundManager.PlaySEinAB(mAbName, mSeName, false);
	}
	/*
	 * se名をstringで受け取り、seを鳴らすメソッド
	 * 鳴らすse名を変えたいときは引数を入れる
	 */
	public void PlayByName( string name = null)
	{
		if (string.IsNullOrEmpty(name))
			name = mSeName;
		globalObject.soundManager.PlaySEinAB(mAbName, name, false);
	}

	public static void SetAbName(GameObject go_parent, string ab_name)
	{
		if (!go_parent) return;

		// Passing true includes inactive children, so components on hidden objects also get the
		// bundle name before they are enabled; a null or destroyed parent does nothing.
		PlaySEinAB[] list	= go_parent.GetComponentsInChildren<PlaySEinAB>(true);
		foreach (PlaySEinAB psai in list)
		{
			psai.mAbName	= ab_name;
		}
	}

}
