/*
 * Confirmation popup for deleting save data, driven by a state machine in Run. Yes reloads the
 * global object and waits in LOADING until it is initialized, then boots the Attention scene and
 * closes on a later Run. No closes at once.
 */
using UnityEngine;

/// <summary>
/// データ削除の確認画面
/// </summary>
public class PopupConfirmDataDelete : PopupController
{
	private enum eState
	{
		IDLE,
		LOADING,
		CHANGED,
		CLOSING,
	};

	[SerializeField]
	private eState	m_state = eState.IDLE;

	public void Init()
	{

	}

	protected override void Run()
	{
		base.Run ();

		switch( this.m_state ){
		case eState.IDLE:
			break;
		case eState.LOADING:
			if ( this.globalObject.IsInitialized() == true ){
				
				{
					SceneRoot prefab = Resources.Load<SceneRoot>("Scenes/Attention");
					prefab.Boot();
				}
				
				this.m_state = eState.CHANGED;
			}
			break;
		case eState.CHANGED:
			this.Close();
			break;
		case eState.CLOSING:
			break;
		default:
			Debug.LogError("そんなステートはない.");
			break;
		}
	}

	/// <summary>
	/// 「はい」ボタンが押されたとき.
	/// </summary>
	public void OnButtonYES()
	{
		// Only a press made in IDLE counts, so neither button can act twice.
		if ( this.m_state != eState.IDLE ){
			return ;
		}

		this.m_state = eState.LOADING;
        this.globalObject.Reload();
	}

	/// <summary>
	/// 「いいえ」ボタンが押されたとき.
	/// </summary>
	public void OnButtonNO()
	{
		if ( this.m_state != eState.IDLE ){
			return ;
		}

		this.m_state = eState.CLOSING;
		this.Close();
	}
}
