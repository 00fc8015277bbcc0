/*
 * Drives the full-screen blinder used for scene changes and spawns a pooled tap effect at each new
 * touch or mouse press. PlayClose swaps in a randomly chosen loading background and plays Blind,
 * and that animation's end event calls OnCloseEnd to ask the scene manager to change scene.
 * PlayOpen then plays ToScene, whose end event calls OnOpenEnd to return to Standby and notify the
 * scene root. Other code checks the InputStealer child to tell whether input is blocked.
 */
using UnityEngine;

public class BlinderPanel : MonoBehaviour
{
	SceneManager smInstance;
	public SceneManager sceneManager{
		get{
			if(smInstance == null){
				smInstance = SceneManager.Search();
			}
			return smInstance;
		}
	}
	
	public Animator iAnimator;
	public Animator animator{
		get{
			if(iAnimator == null){
				iAnimator = GetComponent<Animator>();
			}
			return iAnimator;
		}
	}
	
	Transform		mTapEffectAttach;
	Transform tapEffectAttach
	{
		get{
			if(mTapEffectAttach == null){
				mTapEffectAttach = this.transform.FindChild ("TapEffectAttach");
			}
			return mTapEffectAttach;
		}
	}
	//TAPスプライトエフェクトのプール
	Pool		mTapEffectPool;
	Pool	tapEffectPool{
		get{
			if(mTapEffectPool == null){
				mTapEffectPool = Pool.GetObjectPool( Resources.Load<GameObject>("TapEffect/TapEffect") );
				mTapEffectPool.prepareCount = 5;
			}
			return mTapEffectPool;
		}
	}
	
	GameObject	mInputStealer;
	public GameObject inputStealer{
		get{
			if(mInputStealer == null){
				mInputStealer = this.transform.Find ("InputStealer").gameObject;
			}
			return mInputStealer;
		}
	}
	
	//
	//	Private
	//
	void Update(){
		// Touches come first, and the mouse branch runs only when no touch is present, so a touch
		// does not also spawn an effect through the mouse path.
		if(Input.touchCount > 0){
	        Touch[] all_touch = Input.touches;
	        if(all_touch != null){
	        
	        	foreach(Touch t in all_touch){	
	                if(t.phase == TouchPhase.Began){
		                Vector2 pos = t.position;	     
		               	CreateTapEffect( pos );
	                }
	            }
	        }
    	}else if(Input.GetMouseButtonDown(0)){
    		Vector2 pos = Input.mousePosition;
	        CreateTapEffect( pos );
    	}
	}
	
	
	private void CreateTapEffect( Vector2 screenPos ){
	    // Converts the point to world space with the main camera. After parenting, the local z is
	    // set to zero so the effect sits on the attach plane.
	    Vector2 pos = Camera.main.ScreenToWorldPoint( screenPos );
	    GameObject go = tapEffectPool.GetInstance ( tapEffectAttach );
	    go.transform.position = pos;
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = new Vector3(go.transform.localPosition.x , go.transform.localPosition.y , 0);
		go.SetActive(true);
    }
    
    public void DeleteTapEffectAll()
    {
        Common.GoKillChild( tapEffectAttach.gameObject );
    }
	
	
	//
	//	Public
	//
	public void PlayClose(){
		// 背景の切り替え
		var backAttach = Common.GoFindChild( this.gameObject , "Loading/BackAttach" );
		Common.GoKillChild( backAttach );
		
		// アニメーションプレイ前にロード処理を挟む
		int rndNum = Random.Range(1,4);
		var bg = ABLoader.Load<GameObject>( "Scenes/Loading" , "LoadBack"+ rndNum.ToString("D2") );
		Common.GoSetParent( bg , backAttach );
		
		//ブラインドアニメ再生
		animator.Play ("Blind");
	}
	
	//Animatorのindex=1のアニメーションの終了時に呼ばれる関数
	//(Close)
	public void OnCloseEnd(){
		sceneManager.ChangeScene(null);
	}
	
	//
	//	SceneManagerから呼び出し
	//
	public void PlayOpen(){
		animator.Play ("ToScene");
	}
	
	//Animatorのindex=1のアニメーションの終了時に呼ばれる関数
	//(ToScene)	
	public void OnOpenEnd(){ 
		animator.Play ("Standby");
		
		sceneManager.sceneRootObject.SendMessage("OnSceneChanged");
	}
	
	public void OnInputStealer(){
		//ナニモシテイナイ
	}
}
