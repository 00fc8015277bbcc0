/*
 * Shows licence text: record 0 of the licence table fills the title and record 1 fills the
 * scrolling body, and Close is registered on the back button.
 */
using UnityEngine;

/// <summary>
/// ライセンス表記。1行目がタイトル、2行目が本文
/// </summary>
public class PopupOptionLicence : PopupOption {

	private UILabel mLabelTitle;
	private UILabel labelTitle {
		get {
			if( mLabelTitle == null ) mLabelTitle = transform.FindChild( "TransformObject/LabelTitle" ).GetComponent<UILabel>();
			return mLabelTitle;
		}
	}

	private UILabel mLicence;
	private UILabel licence {
		get {
			if( mLicence == null ) mLicence = transform.FindChild( "TransformObject/ScrollPanel/Label" ).GetComponent<UILabel>();
			return mLicence;
		}
	}

	public void Init()
	{
		// Both records must exist, or the indexer throws before Close is registered.
		labelTitle.text = StaticDataLoader.s_LicenceText.records[ 0 ].Text;
		licence.text = StaticDataLoader.s_LicenceText.records[ 1 ].Text;
		BackButtonDispatcher.Add( new BackButtonDispatcher.BackDelegate( this.Close ) );
	}
}
