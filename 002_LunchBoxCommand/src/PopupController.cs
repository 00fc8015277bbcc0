/*
 * Base class for popups, driven by a state machine in Update. LOAD calls Load once and moves to
 * LOAD_WAIT, which waits for IsFinishLoad before starting the Open animation. The end event of
 * Open calls FinishOpen to reach IDLE, where Run is called every frame. Close plays the Close
 * animation and disables colliders under TransformObject, and its end event calls DestroySelf to
 * pop the scene's popup stack and destroy the object. Subclasses override the virtual hooks, and
 * other code opens popups by this object's name through the current scene root.
 */
using UnityEngine;


public class PopupController : GMonoBehaviour
{
	//ステータス
	protected  enum ePopupState{
		 LOAD
		,LOAD_WAIT
		,OPEN
		,IDLE
		,CLOSE
	}
	
	[SerializeField]
	protected	ePopupState	popupState = ePopupState.LOAD;
	
	SceneRoot srInstance;
	[HideInInspector]
	public SceneRoot scene{
		get{
			if(srInstance == null){
				// Found through the object tagged SceneManager the first time it is needed, then
				// cached.
				srInstance = GameObject.FindGameObjectWithTag("SceneManager").GetComponent<SceneManager>().sceneRoot;
			}
			return srInstance;
		}
	}
	
	Animator anmInstance;
	Animator animator{
		get{
			if(anmInstance == null){
				anmInstance = GetComponent<Animator>();
			}
			return anmInstance;
		}
	}
	
	//----------------------------------------------
	protected	int		paramInt1;		//パラメータ
	protected	int		paramInt2;		//パラメータ
	protected	bool	paramBool1;		//パラメータ
	protected	bool	paramBool2;		//パラメータ

	
	//ブラインダー上に開いたか
	[SerializeField]
		private	bool	isBlinderPanel = false;


	//----------------------------------------------	
	
	//
	//	Popup内で使う	
	//
	protected void Update()
	{
		switch( popupState )
		{
		case	ePopupState.LOAD:
			Load();
			// Moving to LOAD_WAIT right after Load keeps Load from running again on the next
			// frame.
			popupState = ePopupState.LOAD_WAIT;
			break;
		case	ePopupState.LOAD_WAIT:
			if( IsFinishLoad() )
			{
				// StartOpenAnimation switches to OPEN, so this check stops once loading finishes.
				StartOpenAnimation();
			}
			break;
		case	ePopupState.OPEN:
			Opening();
			break;
		case	ePopupState.IDLE:
			Run();
			break;
		case	ePopupState.CLOSE:
			Closing();
			break;
		}
	}
	
	/// <summary>
	/// 初期化時
	/// </summary>
	protected virtual void Load(){}	
	/// <summary>
	/// 演出オープン処理
	/// </summary>
	protected virtual void Opening(){}
	/// <summary>
	/// 演出クローズ処理
	/// </summary>
	protected virtual void Closing(){}

	/// <summary>
	/// リザルト情報取得待機
	/// </summary>
	/// <returns></returns>
	protected virtual bool IsFinishLoad()
	{
		// The default finishes at once, so without an override the Open animation starts on the
		// frame after Load.
		return true;
	}
	
	/// <summary>
	/// 更新処理
	/// </summary>
	public virtual void Refresh(){}
	
	
	
	//
	//	Popup以外から使う
	//
	/// <summary>
	/// ポップアップを開く
	/// </summary>
	public void Open()
	{
		scene.OpenPopup(this.name,false);
	}
	/// <summary>
	/// ポップアップを開いてインスタンスを返す
	/// </summary>
	public GameObject OpenAndGetInstance()
	{
		return scene.OpenPopup(this.name,false);
	}
	/// <summary>
	/// ポップアップを開く、他のポップアップの子どもとして
	/// </summary>
	public void OpenByChild()
	{
		scene.OpenPopup(this.name,true);
	}
	
	/// <summary>
	/// 作ってあるポップアップを開く、他のポップアップの子どもとして
	/// </summary>
	public void OpenByChild(GameObject instance)
	{
		scene.OpenPopup(instance,true);
	}
	
	/// <summary>
	/// ポップアップを開いてインスタンスを返す、他のポップアップの子どもとして
	/// </summary>
	public GameObject OpenByChildAndGetInstance()
	{
		return scene.OpenPopup(this.name,true);
	}
	
	public GameObject OpenByBlinderInstance(){
		isBlinderPanel = true;
		// Popups opened on the blinder skip the scene's depth update in Close and the popup stack
		// removal in DestroySelf.
		return scene.BlinderOpenPopup(this.name ,50);
	}
	
	/// <summary>
	/// 閉じるアニメーション開始
	/// </summary>
	public virtual void Close()
	{
		if(isBlinderPanel == false){
			scene.ClosePopDepthSet();   
		}
		Transform transobj = this.transform.FindChild("TransformObject");
		if(transobj)
		{
			// Inactive children are included too, so every button under TransformObject is blocked
			// while closing.
			BoxCollider[] cols = transobj.GetComponentsInChildren<BoxCollider>(true);
			if( cols != null )
			{
				foreach( BoxCollider col in cols )
				{
					col.enabled = false;
				}
			}
		}
		animator.Play("Close");
		popupState = ePopupState.CLOSE;
	}
	
	//Animatorのindex=1のアニメーションの終了時に呼ばれる関数
	//(Open)
	public virtual void FinishOpen()
	{
		popupState = ePopupState.IDLE;
	}
	
	//Animatorのindex=1のアニメーションの終了時に呼ばれる関数
	//(Close)
	public virtual void DestroySelf(){
		//スタック削除
		if(isBlinderPanel == false){
			scene.ClosePopup();
		}
		Destroy(gameObject);
	}
	
	/// <summary>
	/// オープン演出開始
	/// </summary>
	public virtual void StartOpenAnimation(){
		popupState = ePopupState.OPEN;
		animator.Play("Open");
	}
	
	/// <summary>
	/// ほか「からまわしてほしいメソッド
	/// </summary>
	protected virtual void Run(){}
	
	public bool IsIdle()
	{
		return popupState == ePopupState.IDLE;
	}

	/// <summary>
	/// パラメータを渡す
	/// </summary>
	public void SetParam ( int param ){paramInt1 = param;}
	/// <summary>
	/// パラメータを渡す
	/// </summary>
	public void SetParam ( int param1 , int param2){paramInt1 = param1; paramInt2 = param2;}
	/// <summary>
	/// パラメータを渡す
	/// </summary>
	public void SetParam ( bool param){paramBool1 = param;}
	/// <summary>
	/// パラメータを渡す
	/// </summary>
	public void SetParam ( bool param1 , bool param2){paramBool1 = param1; paramBool2 = param2;}


}
