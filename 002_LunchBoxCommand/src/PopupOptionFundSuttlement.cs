using UnityEngine;

/// <summary>
/// 資金決済法に基づく表記。1行目がタイトル、2行目が本文。閉じたら規約ポップアップを待機に戻す
/// </summary>
public class PopupOptionFundSuttlement : PopupController
{
	private bool bBackKeyEnable;

	private PopupAgreement mParent;

	private UILabel mLabelTitle;
	private UILabel labelTitle{get{if(mLabelTitle == null){mLabelTitle = transform.FindChild("TransformObject/LabelTitle").GetComponent<UILabel>();	}return mLabelTitle;}}
	private UILabel mText;
	private UILabel text{get{if(mText == null){mText = transform.FindChild("TransformObject/ScrollPanel/Label").GetComponent<UILabel>();	}return mText;}}

	public void Init(PopupAgreement parent)
	{
		bBackKeyEnable = BackButtonDispatcher.bTempoTemporarilyEffective;
		this.mParent = parent;
		BackButtonDispatcher.Add(this.Close);
		BackButtonDispatcher.bTempoTemporarilyEffective = true;

		this.labelTitle.text = StaticDataLoader.s_FundSuttlementText.records[0].Text;
		this.text.text = StaticDataLoader.s_FundSuttlementText.records[1].Text;
	}

	public override void Close()
	{
		BackButtonDispatcher.bTempoTemporarilyEffective = bBackKeyEnable;
		this.mParent.SetStateIdle();
		base.Close();
	}
}
