/*
 * Debug screen that lists every recipe as a button cloned from a template child. Its close button
 * works only after setup has reached the idle state.
 */
using UnityEngine;

public class DebugCookingRecipe : MonoBehaviour
{
	//ステータス
	private eState m_eState;
	enum eState
	{
		 INIT		//初期化中
		,IDLE		//待機中
		,REQ_WAIT	//データ取得処理中
		,CLOSE		//閉じる処理
	}
	
	private GameObject mBaseGO;

	void Start () 
	{
		m_eState = eState.INIT;
		
		mBaseGO = Common.GoFindChild(this.gameObject , "DragPanel/Grid/BaseButton");
		// Without the template the screen destroys itself, because every row is cloned from it.
		if(!mBaseGO)
		{
			Debug.LogWarning("デバッグ画面の作成失敗：PGよんで");
			Destroy(this.gameObject);
			return;
		}
		
		//メニュー生成
		var recipe_list = DataRecipe.GetRecipeDatas( 0 , DataRecipe.eSEARCH_TYPE.DEFAULT );
		recipe_list.ForEach(
			(recipe_data) => {
				GameObject obj = GameObject.Instantiate( mBaseGO );
		        obj.transform.parent = mBaseGO.transform.parent;
		        obj.transform.localScale = Vector3.one;
		        obj.transform.localPosition = Vector3.zero;
		        
		        //文言切り替え
		        {
		        	GameObject label = Common.GoFindChild(obj , "LabelTitle");
		        	Common.GoSetLabelText( label , StaticDataLoader.GetCookwareNameById(recipe_data.mCookWareId) + recipe_data.mName);
		        }
		        
		        // Each row is named after its recipe id, and OnClickSelectRecipe logs that name.
		        obj.name = recipe_data.mId.ToString();
		        Common.GoSetActive( obj , true);
			}
		);

		// The grid is repositioned after all clones exist, so the rows are laid out once.
		Common.ComponentFindChild<UIGrid>(this.gameObject , "DragPanel/Grid").Reposition();
		
		m_eState = eState.IDLE;
	}
	
	public void OnClickSelectRecipe()
	{
		UIButton buton = UIButton.current;
		if(!buton)return;
		
		Debug.Log("Button名 : " + buton.name);
	}
 
 	/// <summary>
	/// クローズ
	/// </summary>
	public void OnClickClose()
	{
		// Only the idle state closes, so a second click after CLOSE does nothing.
		if(m_eState != eState.IDLE)return;
		
		m_eState = eState.CLOSE;
		Destroy(this.gameObject);
	}
	
}
