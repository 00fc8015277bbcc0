/*
 * Runs the screen shown after a transfer ID has been issued. It fills in the how-to text and the
 * static Password, wires the copy, close and detail buttons, and waits for the global object to
 * initialise before flagging the scene as loaded. Once loaded, releasing Escape opens the quit
 * popup when nothing else claims input. The back-key flag in BackButtonDispatcher is forced on at
 * start and restored to its saved value when the object is destroyed.
 */
using System.Collections;
using UnityEngine;

public class MovingManager : GMonoBehaviour
{
	private const string PATH = "Camera(00)Main/2DOpacity/MovingNowParent";

	/// <summary>
	/// PopupMovingCheck stores the server's password here before switching to this scene; Start and
	/// OnTapCopy read it.
	/// </summary>
	public static string Password
	{
		get { return mPassword; }
		set { mPassword = value; }
	}
	private static string mPassword = string.Empty;

	public bool IsLoaded
	{
		get
		{
			return isLoaded;
		}
		// Setting true sends AnnounceLoaded and OnSceneLoaded before the field is stored, so
		// receivers of those messages still see IsLoaded as false.
		set
		{
			if ( value )
			{
				this.SendMessage( "AnnounceLoaded" );
				this.SendMessage( "OnSceneLoaded" );
			}
			isLoaded = value;
		}
	}
	private bool isLoaded;
	private bool mIsBackKeyEnable;

	private IEnumerator Start()
	{
		HeaderAccessor.SetActiveAll( false );
		BackButtonDispatcher.Clear();
		// Keeps the previous flag so that Destroy can put it back when this scene is left.
		mIsBackKeyEnable = BackButtonDispatcher.bTempoTemporarilyEffective;
		BackButtonDispatcher.bTempoTemporarilyEffective	= true;

		Common.GoSetLabelText(Common.GoFindChild(this.gameObject, "Camera(00)Main/2DOpacity/MovingNowParent/Guid/ScrollView/LabelDescription"), StaticDataLoader.GetSystemTextByKey("popup_moving_howto_text"));

		// パスワード(ID)を表示
		UILabel ui_label = Common.ComponentFindChild<UILabel>(this.gameObject, "Camera(00)Main/2DOpacity/MovingNowParent/IDs/IDForm/Form/IDValue");
		if (ui_label != null)
		{
			ui_label.text = mPassword;
		}

		Common.GoSetCallBackButtonOnClickEvent(Common.GoFindChild(this.gameObject, "Camera(00)Main/2DOpacity/MovingNowParent/IDs/IDForm/ButtonCopy"), this, "OnTapCopy");
		Common.GoSetCallBackButtonOnClickEvent(Common.GoFindChild(this.gameObject, "Camera(00)Main/2DOpacity/MovingNowParent/IDs/ButtonClose"), this, "OnTapCancel");
		string url = StaticDataLoader.GetSystemTextByKey("popup_moving_open_url");
		// When the system text has no URL, the detail button is hidden, so there is no button that
		// could open an empty address.
		if (string.IsNullOrEmpty(url))
		{
			Common.GoSetActive(Common.GoFindChild(gameObject, "Camera(00)Main/2DOpacity/MovingNowParent/Guid/ButtonDetail"), false);
		}
		else
		{
			Common.GoSetCallBackButtonOnClickEvent(Common.GoFindChild(gameObject, "Camera(00)Main/2DOpacity/MovingNowParent/Guid/ButtonDetail"), this, "OnTapDetail");
		}

		// Loading is announced only after the global object finishes initialising, and until then
		// Update ignores input.
		while ( !globalObject.IsInitialized() )
		{
			yield return null;
		}
		IsLoaded = true;
	}

	private void Update()
	{
		if ( !IsLoaded ) return;
		// The quit popup opens only when neither the blinder nor the connection panel is catching
		// input, no popup is open and no back handler is registered.
		if ( Input.GetKeyUp( KeyCode.Escape ) && !globalObject.blinderPanel.inputStealer.activeSelf && !globalObject.connectionPanel.inputStealer.activeSelf && !SceneManager.Search().sceneRoot.IsOpenPopup() && BackButtonDispatcher.Count() == 0 )
		{
			GameObject obj = Resources.Load<PopupQuitNonAd>("Panels/PopupQuitNonAd").OpenByChildAndGetInstance();
			obj.GetComponent<PopupQuitNonAd>().Init();
		}
	}

	private void OnDestroy() {
		Destroy();
	}

	private void Destroy() {
		BackButtonDispatcher.bTempoTemporarilyEffective	= mIsBackKeyEnable;
	}

	private void OnTapCopy()
	{
		ClipBoard.Board = mPassword;
		PopupCommon.Open(PopupCommon.eType.CLOSE, StaticDataLoader.GetSystemTextByKey("popup_moving_id_copy_title"), StaticDataLoader.GetSystemTextByKey("popup_moving_id_copy_text"), null, null);
	}

	private void OnTapCancel()
	{
		// The static type must be set before the prefab is opened, because PopupMovingCheck reads
		// it in its Start.
		PopupMovingCheck.Type = PopupMovingCheck.eType.ID_CANCEL_CONFIRM;
		Resources.Load<PopupController>("Panels/PopupMovingCheck").OpenByChildAndGetInstance();
	}

	private void OnTapDetail()
	{
		PopupCommon.Open(PopupCommon.eType.YES_NO, StaticDataLoader.GetSystemTextByKey("popup_moving_open_url_title"), StaticDataLoader.GetSystemTextByKey("popup_moving_open_url_text"), onTapDetailOk, null);
	}

	private void onTapDetailOk()
	{
		Application.OpenURL(StaticDataLoader.GetSystemTextByKey("popup_moving_open_url"));
	}

	private void OnSceneChanged()
	{
		globalObject.blinderPanel.inputStealer.SetActive( false );
	}

	private void OnSceneLoaded() {
	}
}
