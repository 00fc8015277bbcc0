/*
 * Drives one face-down panel of a flip mini game. Init stores the controller, the index and the
 * data, shows the data's egg icon on the front and wires the back sprite to OnTapFlip. A tap, if
 * the controller allows flipping, starts the flip animation; Update polls it each frame and, once
 * it ends, reports the panel number and data to the controller. ForceFlip jumps straight to the
 * flipped pose without notifying the controller.
 */
using UnityEngine;

/// <summary>
/// パネルフリップ用パネル
/// </summary>
public class PanelFlipPanel : GMonoBehaviour
{
	private const string GO_ANIM = "TransformObject/Anim";

	private PanelFlipController mPanelFlipController;
	private int mPanelNo;
	private MiniGameServer.PanalFlipPanelData mPanelData;
	/// <summary>
	/// mIsFlip stays true once the panel is turned, so it flips at most once per Init, and mIsAnim
	/// is true only while the flip animation runs.
	/// </summary>
	private bool mIsFlip;
	private bool mIsAnim;

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init(PanelFlipController panel_flip_controller, int panel_no, MiniGameServer.PanalFlipPanelData panel_data)
	{
		mPanelFlipController = panel_flip_controller;
		mPanelNo = panel_no;
		mPanelData = panel_data;
		mIsFlip = false;

		UISprite ui_sprite = Common.ComponentFindChild<UISprite>(this.gameObject, GO_ANIM + "/Front/Sprite");
		if (ui_sprite)
		{
			globalObject.atlases.SetSpriteByEggId(ui_sprite, mPanelData.mIconEggId, Atlases.eCharaSpriteType.SMALL);
		}

		// コールバックの登録
		Common.GoSetCallBackButtonOnClickEvent(Common.GoFindChild(this.gameObject, GO_ANIM + "/Back/Sprite"), this, "OnTapFlip");
	}

	/// <summary>
	/// フリップ演出中か？
	/// </summary>
	public bool IsFlipNow()
	{
		if (mIsFlip && mIsAnim)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// 強制的にフリップさせる
	/// </summary>
	public void ForceFlip()
	{
		if (mIsFlip)
		{
			return;
		}

		GameObject anim_object = Common.GoFindChild(this.gameObject, GO_ANIM);
		CAnimator.GoPlay(anim_object, "PanelFlip_FlipEnd", float.NegativeInfinity);		// ひっくり返っている状態

		mIsFlip = true;
		mIsAnim = false;
	}

	/// <summary>
	/// フリップのアニメーションが終わったよ
	/// </summary>
	public void FinishPlayFlipAnim()
	{
		mIsAnim = false;
		mPanelFlipController.FlipFinished(mPanelNo, mPanelData);
	}

	/// <summary>
	/// フリップのタップが押された
	/// </summary>
	private void OnTapFlip()
	{
		if (!mPanelFlipController.IsCanFlip())
		{
			return;
		}

		if (mIsFlip)
		{
			return;
		}

		GameObject anim_object = Common.GoFindChild(this.gameObject, GO_ANIM);
		// The flags change only if the animation actually started, so a failed play leaves the
		// panel tappable.
		if (CAnimator.GoPlay(anim_object, "PanelFlip_Flip", float.NegativeInfinity))
		{
			mIsAnim = true;
			mIsFlip = true;
		}
	}

	/// <summary>
	/// 更新
	/// </summary>
	void Update()
	{
		if (mIsAnim)
		{
			GameObject anim_object = Common.GoFindChild(this.gameObject, GO_ANIM);
			bool bEndAnim = CAnimator.GoIsPlayFinished(anim_object);
			if (bEndAnim)
			{
				FinishPlayFlipAnim();
			}
		}
	}
}
