/*
 * Base for legal-text popups opened from the agreement popup. Init saves the back key's temporary
 * flag, registers Close on the back button, and fills the title and body from GetText(0) and
 * GetText(1). Close restores the flag and returns the parent to idle before closing.
 */
using UnityEngine;

/// <summary>
/// 規約ポップアップから開く法定表記の共通部分。GetText の1行目がタイトル、2行目が本文。閉じたら規約ポップアップを待機に戻す
/// </summary>
public abstract class PopupAgreementText : PopupController
{
	private bool bBackKeyEnable;

	private PopupAgreement mParent;

	private UILabel mLabelTitle;
	/// <summary>
	/// The child label is found on first use and cached.
	/// </summary>
	private UILabel labelTitle{get{if(mLabelTitle == null){mLabelTitle = transform.FindChild("TransformObject/LabelTitle").GetComponent<UILabel>();	}return mLabelTitle;}}
	private UILabel mText;
	private UILabel text{get{if(mText == null){mText = transform.FindChild("TransformObject/ScrollPanel/Label").GetComponent<UILabel>();	}return mText;}}

	public void Init(PopupAgreement parent)
	{
		bBackKeyEnable = BackButtonDispatcher.bTempoTemporarilyEffective;
		this.mParent = parent;
		BackButtonDispatcher.Add(this.Close);
		BackButtonDispatcher.bTempoTemporarilyEffective = true;

		this.labelTitle.text = GetText(0);
		this.text.text = GetText(1);
	}

	protected abstract string GetText(int line);

	public override void Close()
	{
		BackButtonDispatcher.bTempoTemporarilyEffective = bBackKeyEnable;
		this.mParent.SetStateIdle();
		base.Close();
	}
}
