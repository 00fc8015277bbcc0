/*
 * Plays one configured sound effect through the shared SoundManager: when the object is enabled or
 * gets OnClick, as type selects, or on demand through PlayByName, which ignores type.
 */
using UnityEngine;

/*
 * SEを鳴らすのに使う汎用クラス
 * ガチャの演出SEの鳴らし方や、同人誌の背景を変えたら音が鳴る、
 * 開いたら音が鳴る等
 */
public class PlaySE : GMonoBehaviour {


	/*
	 * コンポーネントごとにアクティブ化・クリックの挙動を
	 * 選ぶのに使う
	 */
	private enum eType
	{
		ON_ACTIVE,				// アクティブ化が終わった時点で音がなる
		ON_CLICK,				// クリックされた時音が鳴る
		ON_SELF,				// boolが渡されたとき呼ばれてSEが鳴る
    }

	/*
	 * SEを鳴らすタイプを選ぶのに使う
	 */
	[SerializeField]
	private eType							type;

	/*
	 * SEの再生に使う
	 */
	[SerializeField]
	private SoundManager.eSEName			seName;

	/*
	 * アクティブ化の際に呼ばれ、
	 * 設定されたseを鳴らす
	 */
	void OnEnable ()
	{
		// ON_SELF matches neither this check nor the click check, so such a component plays only
		// through PlayByName.
		if ( eType.ON_ACTIVE	!= type)	return;
		globalObject.soundManager.PlaySE(seName.ToString(), false);
	}

	/*
	 * クリック時に呼ばれ、
	 * 設定されたseを鳴らす
	 */
	void OnClick()
	{
		if ( eType.ON_CLICK	!= type)	return;
		globalObject.soundManager.PlaySE(seName.ToString(), false);
	}
	/*
	 * se名をstringで受け取り、seを鳴らすメソッド
	 * 鳴らすse名を変えたいときは引数を入れる
	 */
	public void PlayByName( string name = null)
	{
		// A null or empty argument falls back to seName, whose enum member name is the clip name
		// passed on.
		if (string.IsNullOrEmpty(name))
			name	= seName.ToString();
		globalObject.soundManager.PlaySE(name, false);
	}
}
