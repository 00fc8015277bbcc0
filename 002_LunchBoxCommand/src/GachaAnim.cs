/*
 * Plays the gacha draw animation and then opens the result popup. Init loads the animation object
 * from the asset bundle chosen by the current course, attaches the egg models and extra rising
 * eggs, hooks up the skip button and starts playback. Update then walks a small state machine from
 * PLAY_START to PLAY and calls PlayFinish when the Animator reaches its end state, while Skip
 * freezes the Animator and goes straight to PlayFinish.
 */
using UnityEngine;
using System.Collections.Generic;

public class GachaAnim : GMonoBehaviour {

	private enum eState
	{
		INIT,
		IDLE,
		PLAY_START,
		PLAY,
		PLAY_FINISH,
		POPUP,
	};

	private GachaManager mManager;
	private GachaTypes.GachaResultData mResultData;

	private Animator mAnimator;

	private GachaButtonSkip mButtonSkip;

	private GameObject mAnimItem;
	private GameObject mRisingStartItemParent;
	private List<GachaAnimRisingEgg> mRisingStartItems;

	private eState mEState;

	public void Init(GachaTypes.GachaResultData resultData, GachaButtonSkip buttonSkip, GachaManager manager)
	{
		HeaderAccessor.headerUIObject.SetActive(false);
		mManager = manager;
		mResultData = resultData;

		mEState = eState.INIT;
		string abName_gachaAnim = "Gacha/GachaAnim/GachaAnim_" + mManager.GetCurrentCourse().performance;
		mAnimItem = ABLoader.Load<GameObject>(abName_gachaAnim, "GachaAnimItem");
		PlaySEinAB.SetAbName(mAnimItem, abName_gachaAnim);
		Common.GoSetParent(mAnimItem, this.gameObject);
		mAnimator = mAnimItem.GetComponent<Animator>();

		// Requires at least one result item: the first item's egg colour, padded to two digits (3
		// becomes "RisingItem03"), picks the egg prefab. The loaded object goes under the rising
		// pivot and its copy under the result eggs.
		GameObject prefabItem = ABLoader.Load<GameObject>(abName_gachaAnim, "RisingItem" + resultData.items[0].egg_color.ToString("D2"));
		PlaySEinAB.SetAbName(prefabItem, abName_gachaAnim);
		GameObject risingItem1 = GameObject.Instantiate(prefabItem) as GameObject;
		prefabItem.name = "RisingItem";
		risingItem1.name = "RisingItem";
		Common.GoSetParent(prefabItem, Common.GoFindChild(mAnimItem, "SceneRising/Pattern01/Egg/Pivot_Egg"));
		Common.GoSetParent(risingItem1, Common.GoFindChild(mAnimItem, "SceneResult/Eggs"));
		
		mRisingStartItemParent = Common.GoFindChild(mAnimItem, "SceneRiseStart/ItemAttach");
		mRisingStartItems = new List<GachaAnimRisingEgg>();
		for(int i = 0; i < resultData.items.Count; ++i)
		{
			// Item 0 is shown by the main egg, so only the other items get rising eggs.
			if(i == 0)
				continue;

			GameObject item = ABLoader.Load<GameObject>(abName_gachaAnim, "RiseStartItem");
			Common.GoSetParent(item, mRisingStartItemParent);
			GachaAnimRisingEgg rising = item.AddComponent<GachaAnimRisingEgg>();
			// Animation ids cycle 1 to 5 and delays grow by 0.15 s per item: i = 1 gives id 1 and
			// 0.15 s, i = 6 gives id 1 again and 0.9 s.
			rising.Init((i - 1) % 5 + 1, (float)0.15 * i);
			mRisingStartItems.Add(rising);
		}

		mButtonSkip = buttonSkip;
		mButtonSkip.Init(Skip);

		mEState = eState.IDLE;
		// The Animator's object is switched off and on so it is freshly enabled when Play picks
		// the clip.
		this.mAnimator.gameObject.SetActive(false);
		this.mAnimator.gameObject.SetActive(true);
		Play();
	}
	

	public void Skip()
	{
		// Speed zero freezes the animation where it stands while the result popup opens.
		mAnimator.speed = 0x0;

		PlayFinish();
	}

	public void Play()
	{
		// The clip name comes from the first item's performance padded to two digits, so 5 plays
		// "GachaLot1_05".
		mAnimator.Play("GachaLot1_" + mResultData.items[0].performance.ToString("D2"));

		mEState = eState.PLAY_START;
	}

	void Update ()
	{
		if(mEState == eState.PLAY_START)
		{
			if(mRisingStartItems.Count > 0)
			{
				// The rising eggs start only once the animation has made their parent active;
				// until then the state stays PLAY_START and is checked again next frame.
				if(mRisingStartItemParent.activeSelf)
				{
					foreach(GachaAnimRisingEgg item in mRisingStartItems)
					{
						item.Play();
					}
					mEState = eState.PLAY;
				}
			}
			else
			{
				mEState = eState.PLAY;
			}
		}
		else if(mEState == eState.PLAY)
		{
			// Layer 0 reaching "GachaEnd" ends playback; PlayFinish moves the state on, so this
			// fires once.
			if(mAnimator.GetCurrentAnimatorStateInfo(0x0).IsName("GachaEnd"))
			{
				PlayFinish();
			}
		}
	}

	public void DestroyAnimItem()
	{
		// Removes every child, including the loaded animation object, and drops references so
		// Update stays idle.
		Common.GoKillChild(this.gameObject);
		mEState = eState.IDLE;
		mManager = null;
		mAnimator = null;
		mAnimItem = null;
	}

	void PlayFinish()
	{
		mEState = eState.PLAY_FINISH;

		// Several items get the repetition popup with the whole result; a single item gets the
		// single result popup, with a flag that is true unless the last price type was FREE.
		if(mResultData.items.Count > 1)
		{
			GameObject panel = Resources.Load<PopupGachaResultRepetition>("Panels/PopupGachaResultRepetition").OpenByChildAndGetInstance();
			panel.GetComponent<PopupGachaResultRepetition>().Init(mManager, mResultData);
		}
		else
		{
			GameObject panel = Resources.Load<PopupGachaResult>("Panels/PopupGachaResult").OpenByChildAndGetInstance();
			panel.GetComponent<PopupGachaResult>().Init(mManager, mResultData.items[0], (mManager.GetLastPriceType() != GachaTypes.eGachaPriceType.FREE), mResultData.advertising, null, null);
		}
		mButtonSkip.gameObject.SetActive(false);
	}
}
