/*
 * Loads the saved BGM, SE and voice volumes into three sliders. Each Run then pushes any slider
 * that moved to the sound manager and remembers the new value. Closing requests a local cache save
 * before the base close.
 */
using UnityEngine;

/// <summary>
/// 音量設定。スライダーの値をそのまま鳴っている音に反映し、閉じたら保存する
/// </summary>
public class PopupOptionSetting : PopupOption
{
	private UISlider mSliderBgm;
	private UISlider mSliderSE;
	private UISlider mSliderVoice;

	// 最後に反映した値
	private float mBgm;
	private float mSE;
	private float mVoice;

	public void Init()
	{
		mSliderBgm		= Common.ComponentFindChild<UISlider>( gameObject, "TransformObject/BGM/Slider" );
		mSliderSE		= Common.ComponentFindChild<UISlider>( gameObject, "TransformObject/SE/Slider" );
		mSliderVoice	= Common.ComponentFindChild<UISlider>( gameObject, "TransformObject/Voice/Slider" );

		CacheSave.Data.Config config = globalObject.cacheSave.GetConfig();
		mBgm	= config.mSoundVolumeBgm;
		mSE		= config.mSoundVolumeSE;
		mVoice	= config.mSoundVolumeVoice;
		// A slider missing from the prefab is skipped here and in Run, so its volume stays as
		// saved.
		if( mSliderBgm ) mSliderBgm.value = mBgm;
		if( mSliderSE ) mSliderSE.value = mSE;
		if( mSliderVoice ) mSliderVoice.value = mVoice;

		BackButtonDispatcher.Add( new BackButtonDispatcher.BackDelegate( this.Close ) );
	}

	protected override void Run()
	{
		// Comparing against the last applied value sends a volume only on change. For example,
		// dragging BGM from 0.5 to 0.7 calls SetBGMVolume only in frames where the slider differs
		// from the stored value.
		if( mSliderBgm && mSliderBgm.value != mBgm ) { mBgm = mSliderBgm.value; globalObject.soundManager.SetBGMVolume( mBgm ); }
		if( mSliderSE && mSliderSE.value != mSE ) { mSE = mSliderSE.value; globalObject.soundManager.SetSEVolume( mSE ); }
		if( mSliderVoice && mSliderVoice.value != mVoice ) { mVoice = mSliderVoice.value; globalObject.soundManager.SetVoiceVolume( mVoice ); }
	}

	public override void Close()
	{
		globalObject.cacheSave.ReqSaveLocal();
		base.Close();
	}
}
