/*
 * Runs one hidden character on the home screen as a timed state machine. Init sets up the sprites
 * and the tap callback, then enters WAIT. Update waits out the appear delay and plays the entry
 * animation, then plays the exit animation once the egg's appearance time has passed. A tap during
 * APPEAR pauses the animation and opens PopupHideAndSeek, which later calls OnTapEnd to play the
 * find animation and destroy this object. That popup can also request CaptureScreen, which hides
 * the footer, banner and home buttons while remembering their active states. CloseShareScreen
 * restores those states after the share popup closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HideAndSeekTapReciever : GMonoBehaviour
{
	/// <summary>
	/// Callback handed in by the popup through CaptureScreen and invoked from CloseShareScreen, so
	/// the caller can reappear once sharing ends.
	/// </summary>
	public delegate void CloseCapture();

	/// <summary>
	/// INIT is the value before Init runs. Update acts only in WAIT and APPEAR, so FIND and HIDE
	/// end the timed part.
	/// </summary>
	public enum eState
	{
		INIT,
		WAIT,
		APPEAR,
		FIND,
		HIDE
	}

	private DataHideSeek.DataEgg mEgg;

	/// <summary>
	/// Seconds spent in APPEAR, compared against the egg's mAppearanceSec.
	/// </summary>
	private float mPassedSec;

	private CaptureScreen mCaptureScreen;

	private HideAndSeekTapReciever.eState m_eState;

	private GameObject mObjectAnim;

	/// <summary>
	/// Seconds to stay in WAIT before the character appears, measured by mCurrentTime.
	/// </summary>
	private float mAppearDelayTime = 3f;

	private float mCurrentTime;

	private Vector3 TapPosition;

	private GameObject caputureDecoObj;

	private GameObject objectPopupDiscoverShare;

	private HideAndSeekTapReciever.CloseCapture mCloseCapture;

	private GameObject mArrowRight;

	private GameObject mArrowLeft;

	private GameObject mHomeScreenShot;

	/// <summary>
	/// These three flags record each scene button's active state before a capture, so
	/// CloseShareScreen can put it back exactly as it was.
	/// </summary>
	private bool bIsActiveArrowRight;

	private bool bIsActiveArrowLeft;

	private bool bIsActiveButtonHomeScreenShot;

	public HideAndSeekTapReciever.eState State
	{
		get
		{
			return this.m_eState;
		}
	}

	/// <summary>
	/// Looked up once under this object by the name "Anim" and then cached.
	/// </summary>
	private GameObject objectAnim
	{
		get
		{
			if (this.mObjectAnim == null)
			{
				this.mObjectAnim = Common.GoFindChild(base.gameObject, "Anim");
			}
			return this.mObjectAnim;
		}
	}

	public void Init(int place_id, DataHideSeek.DataEgg dataEgg)
	{
		this.mEgg = dataEgg;
		UISprite uISprite = Common.ComponentFindChild<UISprite>(this.objectAnim, "TransformObject/Chara");
		if (uISprite)
		{
			this.globalObject.atlases.SetSpriteByEggId(uISprite, this.mEgg.mEggId, (Atlases.eCharaSpriteType)this.mEgg.mAtlasId);
			uISprite.MakePixelPerfect();
		}
		uISprite = Common.ComponentFindChild<UISprite>(this.objectAnim, "TransformObject/Effect_Ex/Icon");
		if (uISprite)
		{
			// Saving and restoring spriteName around SetSpriteByEggId keeps the prefab's icon name
			// while keeping any other change the call makes to the sprite.
			string spriteName = uISprite.spriteName;
			this.globalObject.atlases.SetSpriteByEggId(uISprite, this.mEgg.mEggId, (Atlases.eCharaSpriteType)this.mEgg.mAtlasId);
			uISprite.spriteName = spriteName;
		}
		// The collider's click is bound by method name, so renaming OnTapFound breaks the tap.
		Common.GoSetCallBackButtonOnClickEvent(Common.GoFindChild(this.objectAnim, "TransformObject/Collider"), this, "OnTapFound");
		this.m_eState = HideAndSeekTapReciever.eState.WAIT;
		this.mPassedSec = 0f;
	}

	private void Update()
	{
		switch (this.m_eState)
		{
		case HideAndSeekTapReciever.eState.WAIT:
			this.mCurrentTime += Time.deltaTime;
			if (this.mAppearDelayTime <= this.mCurrentTime)
			{
				// While IsHeavenNow is true, the timer is set back one second so the check repeats
				// about a second later, not every frame. For example, with a 3 s delay, 3.02 drops
				// to 2.02 and is tested again near 3.
				if (SoySauceHeaven.IsHeavenNow())
				{
					this.mCurrentTime -= 1f;
				}
				else
				{
					this.m_eState = HideAndSeekTapReciever.eState.APPEAR;
					CAnimator.GoPlay(this.objectAnim, "Gudetama_In", float.NegativeInfinity);
				}
			}
			break;
		case HideAndSeekTapReciever.eState.APPEAR:
			this.mPassedSec += Time.deltaTime;
			// After this the state is HIDE, so OnTapFound ignores any later tap on the leaving
			// character.
			if (this.mPassedSec >= this.mEgg.mAppearanceSec)
			{
				this.m_eState = HideAndSeekTapReciever.eState.HIDE;
				CAnimator.GoPlay(this.objectAnim, "Gudetama_Out", float.NegativeInfinity);
			}
			break;
		}
	}

	private void OnTapFound()
	{
		// Only a visible character can be found; a second tap after FIND is ignored here.
		if (this.m_eState != HideAndSeekTapReciever.eState.APPEAR)
		{
			return;
		}
		this.m_eState = HideAndSeekTapReciever.eState.FIND;
		// For moving eggs, the root is moved to the animated child's current world x and y (z
		// becomes 0), so the following animations play where the tap happened.
		if (this.mEgg.mIsMove)
		{
			GameObject gameObject = Common.GoFindChild(this.objectAnim, "TransformObject");
			this.TapPosition = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y);
			base.transform.position = this.TapPosition;
		}
		CAnimator.GoPlay(this.objectAnim, "Gudetama_PushPause", float.NegativeInfinity);
		GameObject popupObject = Resources.Load<PopupController>("Panels/PopupHideAndSeek").OpenByChildAndGetInstance();
		PopupHideAndSeek popupHideAndSeek = popupObject.GetComponent<PopupHideAndSeek>();
		popupHideAndSeek.Init(this, this.mEgg);
	}

	public void OnTapEnd()
	{
		// Resets this object's animator speed to 1 before the find animation starts.
		CAnimator.GoSetSpeed(base.gameObject, 1f, false);
		base.StartCoroutine(this.foundEgg());
	}

	/// <summary>
	/// Input stays blocked from the find animation until this object is destroyed. The loop waits
	/// one frame first, then polls until objectAnim becomes inactive.
	/// </summary>
	private IEnumerator foundEgg()
	{
		this.globalObject.blinderPanel.inputStealer.SetActive(true);
		CAnimator.GoPlay(this.objectAnim, "Gudetama_Find", float.NegativeInfinity);
		yield return null;
		while (this.objectAnim.activeSelf)
		{
			yield return null;
		}
		this.globalObject.blinderPanel.inputStealer.SetActive(false);
		UnityEngine.Object.Destroy(base.gameObject);
		yield break;
	}

	/// <summary>
	/// Completion callback given to ScreenShot in CaptureScreen.
	/// </summary>
	private void CaptureEnd()
	{
		base.StartCoroutine("ClearTriggerDelay");
	}

	/// <summary>
	/// After 0.5 s, removes the capture component and decoration, shows the banner, PR and footer
	/// again, and then opens the share popup.
	/// </summary>
	private IEnumerator ClearTriggerDelay()
	{
		yield return new WaitForSeconds(0.5f);
		UnityEngine.Object.Destroy(this.mCaptureScreen);
		this.mCaptureScreen = null;
		Common.GoKill(this.caputureDecoObj);
		this.caputureDecoObj = null;
		BannerManager.Instance.SetFooterBannerActive(true, BannerManager.eAD_TYPE.UNKNOWN);
		HeaderAccessor.bottom_PR.SetActive(true);
		HeaderAccessor.footerObject.SetActive(true);
		OpenPopupDiscoverShare();
		yield break;
	}

	public void OpenPopupDiscoverShare()
	{
		// Only one share popup is opened at a time. Once that popup is destroyed, Unity's null
		// comparison lets a new one open.
		if (this.objectPopupDiscoverShare != null)
		{
			return;
		}
		EventDelegate callBack_close = new EventDelegate(this, "CloseShareScreen");
		this.objectPopupDiscoverShare = Resources.Load<PopupDiscoverShare>("Panels/PopupDiscoverShare").OpenByChildAndGetInstance();
		PopupDiscoverShare popupDiscoverShare = this.objectPopupDiscoverShare.GetComponent<PopupDiscoverShare>();
		string secondInitStr = string.Empty;
		GDSns.ePlace place = GDSns.ePlace.HOME;
		bool isEnableReceiveItemButton = true;
		// The popup gets the same capture path the screenshot was written to, and CloseShareScreen
		// as its close callback.
		popupDiscoverShare.Init(secondInitStr, Constants.hideSeekCapturePath, callBack_close, place, isEnableReceiveItemButton);
		this.globalObject.blinderPanel.inputStealer.SetActive(false);
	}

	/// <summary>
	/// Order matters here: input is blocked and UI hidden first, then the decoration is parented
	/// under the header's CaptureDecoObjParent, and only then is the screenshot taken.
	/// </summary>
	public void CaptureScreen(HideAndSeekTapReciever.CloseCapture _closeCapture)
	{
		this.mCloseCapture = _closeCapture;
		this.globalObject.blinderPanel.inputStealer.SetActive(true);
		this.globalObject.blinderPanel.DeleteTapEffectAll();
		this.globalObject.blinderPanel.inputStealer.SetActive(true);
		BannerManager.Instance.SetFooterBannerActive(false, BannerManager.eAD_TYPE.UNKNOWN);
		HeaderAccessor.bottom_PR.SetActive(false);
		HeaderAccessor.footerObject.SetActive(false);
		// Found by a fixed scene path. If a button is absent, its field stays null and
		// CloseShareScreen skips it.
		this.mArrowRight = Common.GoFindChild(SceneManager.Search().sceneRoot.gameObject, "Kitchen/Camera(00)Main/2DOpacity/Panel(18)UI/ScrollButtonRight");
		if (this.mArrowRight != null)
		{
			this.bIsActiveArrowRight = this.mArrowRight.activeSelf;
			this.mArrowRight.SetActive(false);
		}
		this.mArrowLeft = Common.GoFindChild(SceneManager.Search().sceneRoot.gameObject, "Kitchen/Camera(00)Main/2DOpacity/Panel(18)UI/ScrollButtonLeft");
		if (this.mArrowLeft != null)
		{
			this.bIsActiveArrowLeft = this.mArrowLeft.activeSelf;
			this.mArrowLeft.SetActive(false);
		}
		this.mHomeScreenShot = Common.GoFindChild(SceneManager.Search().sceneRoot.gameObject, "Kitchen/Camera(00)Main/2DOpacity/Panel(18)UI/ButtonScreenShot");
		if (this.mHomeScreenShot != null)
		{
			this.bIsActiveButtonHomeScreenShot = this.mHomeScreenShot.activeSelf;
			this.mHomeScreenShot.SetActive(false);
		}
		GameObject parent = Common.GoFindChild(HeaderAccessor.header.gameObject, "CaptureDecoObjParent");
		GameObject original = Resources.Load<GameObject>("Share/CaptureDeco");
		this.caputureDecoObj = (UnityEngine.Object.Instantiate(original) as GameObject);
		Common.GoSetParent(this.caputureDecoObj, parent);
		// The capture component is added to this object and destroyed again in ClearTriggerDelay.
		this.mCaptureScreen = base.gameObject.AddComponent<CaptureScreen>();
		this.mCaptureScreen.ScreenShot(Constants.hideSeekCapturePath, new EventDelegate(), new EventDelegate(new EventDelegate.Callback(this.CaptureEnd)));
	}

	public void CloseShareScreen()
	{
		if (this.mArrowLeft != null)
		{
			this.mArrowLeft.SetActive(this.bIsActiveArrowLeft);
		}
		if (this.mArrowRight != null)
		{
			this.mArrowRight.SetActive(this.bIsActiveArrowRight);
		}
		if (this.mHomeScreenShot != null)
		{
			this.mHomeScreenShot.SetActive(this.bIsActiveButtonHomeScreenShot);
		}
		// The close callback and the share event both run only when CaptureScreen supplied a
		// callback.
		if (this.mCloseCapture != null)
		{
			this.mCloseCapture();
			MobileInsightHelper.SendEventWithParam(MobileInsightHelper.EVENT_TYPE.EV_SNS_SHARE, "sns_place", "hide_seek");
		}
	}
}
