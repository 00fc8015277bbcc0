/*
 * Fills an announcement popup's title, optional subtitle and explanation from the announce text
 * record for the announcement type, inserting the name that a subclass returns from GetName. Init
 * saves the back button dispatcher's temporary flag and registers Close. FinishOpen then forces
 * the flag on, and DestroySelf restores the saved value. Init must therefore run before
 * FinishOpen. After the base destroy, the user announcement queue is asked for the next
 * announcement at the same place.
 */
using UnityEngine;

/// <summary>
/// 名前入りの告知ポップアップ（達成・お弁当のオブジェクト・ショップ）の共通部分
/// 文言は告知テキスト表の種類ごとのレコードで、{0} に GetName の名前が入る
/// </summary>
public abstract class PopupAnnounceWithName : PopupController
{
	private bool bBackKeyEnable;

	private UserAnnounce.eAnnouncePlace mPlace;

	private UILabel mTitle;
	private UILabel title
	{
		get {
			if( mTitle == null ){
				mTitle = transform.FindChild ("TransformObject/LabelTitle").GetComponent<UILabel>();
			}
			return mTitle;
		}
	}

	private UILabel mSubTitle;
	private UILabel subTitle
	{
		get {
			if( mSubTitle == null ){
				mSubTitle = transform.FindChild ("TransformObject/LabelSubTitle").GetComponent<UILabel>();
			}
			return mSubTitle;
		}
	}

	private UILabel mExplain;
	private UILabel explain
	{
		get {
			if( mExplain == null ){
				mExplain = transform.FindChild ("TransformObject/Explain/LabelExplain").GetComponent<UILabel>();
			}
			return mExplain;
		}
	}

	public override void StartOpenAnimation ()
	{
		base.StartOpenAnimation ();
		globalObject.soundManager.PlaySE( SoundManager.eSEName.MaxComboSuccess.ToString() );
	}

	public void Init( CacheSave.eAnnounceType type, int id, UserAnnounce.eAnnouncePlace place )
	{
		mPlace = place;
		bBackKeyEnable = BackButtonDispatcher.bTempoTemporarilyEffective;
		BackButtonDispatcher.Add( Close, false );

		// Hidden first, so the subtitle shows only when the record supplies one.
		subTitle.gameObject.SetActive( false );

		string name = GetName( id );
		s_announce_text.Record record = StaticDataLoader.GetAnnounceText( StaticDataLoader.GetAnnounceTextIdByCategoryId( (int)type ) );
		if( record != null )
		{
			title.text = string.Format( record.title, name );
			// The table marks a missing subtitle with the literal text NULL, not a null reference.
			if( record.sub_title != "NULL" )
			{
				subTitle.text = string.Format( record.sub_title, name );
				subTitle.gameObject.SetActive( true );
			}
			explain.text = string.Format( record.text, name );
		}
	}

	protected abstract string GetName( int id );

	public override void DestroySelf ()
	{
		// Restored before the base destroy, undoing the override made in FinishOpen.
		BackButtonDispatcher.bTempoTemporarilyEffective = bBackKeyEnable;

		// 閉じたら同じ場所の次の告知
		base.DestroySelf ();
		globalObject.userAnnounce.CheckPopupAnnounce( mPlace );
	}

	public override void FinishOpen ()
	{
		base.FinishOpen ();
		BackButtonDispatcher.bTempoTemporarilyEffective = true;
	}
}
