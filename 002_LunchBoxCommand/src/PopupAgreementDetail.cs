/*
 * Popup that shows the terms of use or the privacy policy page by page, using static text records.
 * Init picks a record list by category, takes the first record as the title and the rest as pages,
 * saves the dispatcher's back-key flag and registers Close with BackButtonDispatcher. Close
 * restores that flag and returns the parent PopupAgreement to idle. The left and right buttons
 * move between page 1 and maxPage, updating the text, the two-digit page number and the scroll
 * position.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupAgreementDetail : PopupController
{
	/// <summary>
	/// カテゴリータイプ
	/// </summary>
	public enum eAgreementCategory
	{
		AGREEMENT,	// 利用規約
		PRIVACY,	// プライバシーポリシー
	};

	private bool bBackKeyEnable;

	private Transform mTransformSelf;

	private int currPage;
	private int maxPage;

	private UILabel mLabelTitle;
	private UILabel mAgreement;
	private UIScrollView mScrollview;
	private UILabel mLabelPage;
	private UILabel mLabelPageMax;
	private GameObject mButtonClose;

	private PopupAgreement mParent;

	/// <summary>
	/// Each accessor finds its child by path on first use and caches it, so the paths must match
	/// the prefab's hierarchy.
	/// </summary>
	private Transform transformSelf{get{if(mTransformSelf == null){mTransformSelf = this.transform;	}return mTransformSelf;}}
	private UILabel labelTitle{get{if(mLabelTitle == null){mLabelTitle = transformSelf.FindChild("TransformObject/LabelTitle").GetComponent<UILabel>();	}return mLabelTitle;}}
	private UILabel agreement{get{if(mAgreement == null){mAgreement = transformSelf.FindChild("TransformObject/ScrollPanel/Label").GetComponent<UILabel>();	}return mAgreement;}}
	private UIScrollView scrollview{get{if(mScrollview == null){mScrollview = transformSelf.FindChild("TransformObject/ScrollPanel").GetComponent<UIScrollView>();	}return mScrollview;}}
	private UILabel labelPage{get{if(mLabelPage == null){mLabelPage = transformSelf.FindChild("TransformObject/page/Label/Curr").GetComponent<UILabel>();	}return mLabelPage;}}
	private UILabel labelPageMax{get{if(mLabelPageMax == null){mLabelPageMax = transformSelf.FindChild("TransformObject/page/Label/Max").GetComponent<UILabel>();	}return mLabelPageMax;}}
	private GameObject buttonClose{get{if(mButtonClose == null){mButtonClose = transformSelf.FindChild("TransformObject/ButtonRoot/Close").gameObject;	}return mButtonClose;}}

	/// <summary>
	/// Index 0 holds the title and indexes 1 to Count - 1 hold the pages, so currPage indexes this
	/// list directly.
	/// </summary>
	private List<string> mTexts;

	public void Init(eAgreementCategory category, PopupAgreement parent)
	{
		// Saved so Close can restore the flag after this popup forces it to true.
		bBackKeyEnable = BackButtonDispatcher.bTempoTemporarilyEffective;
		this.mParent = parent;
		BackButtonDispatcher.Add(this.Close);
		BackButtonDispatcher.bTempoTemporarilyEffective = true;

		this.mTexts = new List<string>();

		switch( category ) {
		case eAgreementCategory.AGREEMENT:
			List<s_agreement.Record> recordsAgreement = StaticDataLoader.s_Agreement.records;
			foreach(s_agreement.Record record in recordsAgreement)
			{
				this.mTexts.Add(record.Text);
			}
			break;
		case eAgreementCategory.PRIVACY:
			List<s_privacy_text.Record> recordsPrivacy = StaticDataLoader.s_Privacy.records;
			foreach(s_privacy_text.Record record in recordsPrivacy)
			{
				this.mTexts.Add(record.Text);
			}
			break;
		}

		this.labelTitle.text = this.mTexts[0];
		this.agreement.text = mTexts[1];

		this.currPage = 1;

		// The first record is the title, so there are Count - 1 pages. With 4 records there are 3
		// pages, and the indicator reads 01 and 03. With one page or none, the indicator is
		// hidden.
		this.maxPage = this.mTexts.Count - 1;
		if( this.maxPage <= 1 ) {
			this.transformSelf.FindChild("TransformObject/page").gameObject.SetActive(false);
		}
		else {
			this.transformSelf.FindChild("TransformObject/page").gameObject.SetActive(true);

			this.labelPage.text = this.currPage.ToString("D2");
			this.labelPageMax.text = this.maxPage.ToString("D2");
		}
	}

	public void OnClickClose()
	{
		// Closes through the dispatcher, which is the same path the back key takes and where Init
		// registered Close.
		BackButtonDispatcher.PopAndExecute();
	}

    public override void Close()
    {
		BackButtonDispatcher.bTempoTemporarilyEffective = bBackKeyEnable;
        this.mParent.SetStateIdle();
        base.Close();	// 格納が消えてしまう為これは後に！
    }

	public void OnClickLeft()
	{
		// Page 1 is the lowest page, because index 0 holds the title.
		if (this.currPage <= 1) {
			return;
		}
		this.currPage--;
		agreement.text = mTexts[currPage];
		this.labelPage.text = this.currPage.ToString("D2");
		// Scrolls back to the start so the new page does not open at the old page's offset.
		scrollview.ResetPosition();	
	}

	public void OnClickRight()
	{
		if (this.currPage >= this.maxPage) {
			return;
		}
		this.currPage++;
		agreement.text = mTexts[currPage];
		this.labelPage.text = this.currPage.ToString("D2");
		scrollview.ResetPosition();
	}


	#region UnityMessage

	private void OnDestroy() {
		// Drops the text list and the label text, then destroys the two label components.
		mTexts.Clear();
		mTexts = null;
		labelTitle.text = null;
		agreement.text = null;
		Destroy(labelTitle);
		Destroy(agreement);
	}

	public override void DestroySelf () {
		base.DestroySelf ();
	}

	#endregion

}
