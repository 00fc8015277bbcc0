/*
 * Option popup that shows the agreement. Init puts the first agreement record's text in the title
 * and the second record's text in the scroll label, then registers Close as the back handler.
 */
using UnityEngine;

public class PopupOptionAgreement : PopupOption {

	private UILabel mLabelTitle;
	private UILabel labelTitle {
		get {
			if( mLabelTitle == null ) mLabelTitle = transform.FindChild( "TransformObject/LabelTitle" ).GetComponent<UILabel>();
			return mLabelTitle;
		}
	}

	private UILabel mAgreement;
	private UILabel agreement {
		get {
			if( mAgreement == null ) mAgreement = transform.FindChild( "TransformObject/ScrollPanel/Label" ).GetComponent<UILabel>();
			return mAgreement;
		}
	}

	public void Init()
	{
		// Needs at least two records in s_Agreement.
		labelTitle.text = StaticDataLoader.s_Agreement.records[ 0 ].Text;
		agreement.text = StaticDataLoader.s_Agreement.records[ 1 ].Text;
		BackButtonDispatcher.Add( new BackButtonDispatcher.BackDelegate( this.Close ) );
	}

	void OnDestroy()
	{
	}
}
