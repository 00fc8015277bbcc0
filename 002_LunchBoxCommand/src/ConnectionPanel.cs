/*
 * Shows a connection indicator through static calls that all act on the instance that last ran
 * Start. A normal request plays StartConnection once, and later requests are ignored until
 * PlayFinish. A forced request sets a purchase flag that makes both normal calls do nothing until
 * ForcingPlayFinish clears it.
 */
using UnityEngine;

/// <summary>
/// 通信パネル
/// </summary>
public class ConnectionPanel : MonoBehaviour
{
	/// <summary>
	/// 入力をさえぎるためのゲームオブジェクト
	/// </summary>
	GameObject mInputStealer;
	/// <summary>
	/// 入力をさえぎるためのゲームオブジェクト
	/// </summary>
	public GameObject inputStealer{
		get{
			if(mInputStealer == null){
				mInputStealer = this.transform.Find("InputStealer").gameObject;
			}
			return mInputStealer;
		}
	}
	
	/// <summary>
	/// アニメータ
	/// </summary>
	public Animator iAnimator;
	public Animator animator{
		get{
			if(iAnimator == null){
				iAnimator = GetComponent<Animator>();
			}
			return iAnimator;
		}
	}
	
	private static ConnectionPanel mInstance;
	private static bool mIsRequesting;
	private static bool mIsPurchaseReq;
		
	void Start()
	{
		// The static methods use this instance, so they must not be called before Start has run.
		mInstance = this;
		mIsRequesting = false;
		mIsPurchaseReq = false;
	}
	
	/// <summary>
	/// リクエスト開始
	/// </summary>
	public static void PlayRequest()
	{
		if( mIsPurchaseReq )
		{
			return;
		}
		// Repeated requests before a finish are ignored, so overlapping calls play the start
		// animation only once.
		if( mIsRequesting )
		{
			return;
		}
		//通信開始
		mIsRequesting = true;
		mInstance.animator.Play( "StartConnection" );
	}
	
	/// <summary>
	/// リクエスト終了
	/// </summary>
	public static void PlayFinish()
	{
		if( mIsPurchaseReq )
		{
			return;
		}
		//通信終了
		mIsRequesting = false;
		mInstance.animator.Play( "FinishConnection" );
	}
	/// <summary>
	/// 強制リクエスト開始
	/// </summary>
	public static void ForcingPlayRequest()
	{
		mIsPurchaseReq =true;
		mInstance.animator.Play( "StartConnection" );
	}
	
	/// <summary>
	/// 強制リクエスト終了
	/// </summary>
	public static void ForcingPlayFinish()
	{
		mInstance.animator.Play( "FinishConnection" );
		mIsPurchaseReq =false;
	}
	
	/// <summary>
	/// 何か再生中か判定
	/// </summary>
	public static bool IsAnimPlaying()
	{
		// Any base-layer state other than Idle counts as playing.
		if( ! mInstance.animator.GetCurrentAnimatorStateInfo(0).IsName( "Idle" ) )
		{
			return true;
		}
		return false;
	}
	
	
}
