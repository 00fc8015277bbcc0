/*
 * Share popup shown after discoveries and similar scenes. Both Init overloads save the current
 * temporary back-key flag and a close callback, and set the title. They show the share-bonus label
 * when g2User reports a bonus for the place, but never for PANEL_FLIP. They build short and long
 * texts for the GDSns child, release the input blocker, register Back and force the temporary
 * back-key flag on. Back restores the saved flag, runs the callback and closes; Close forces
 * portrait.
 */
using UnityEngine;


// 発見時分け等で使用するシェアポップアップをこちらにまとめました.
public class PopupDiscoverShare : PopupController{

	/// <summary>
	/// The snsroot.
	/// </summary>
	GDSns _snsRoot;

	/// <summary>
	/// Gets the snsRoot.
	/// </summary>
	/// <value>The snsRoot.</value>
	GDSns snsRoot{
		get{
			if(_snsRoot == null){
				_snsRoot = this.transform.FindChild("TransformObject/Sns").GetComponent<GDSns>();
			}
			
			return _snsRoot;
		}
	}

	// 予めhashTagは入れられているバージョン.
	public void Init(string shareText,string shareCaptureImagePath,EventDelegate CloseEvent,GDSns.ePlace place, bool is_default_hash = true){
		// Saved so Back can restore the flag that the end of Init overrides.
		bBackKeyEnable = BackButtonDispatcher.bTempoTemporarilyEffective;
		this.mCloseEvent = CloseEvent;
		
		
		UILabel label = this.transform.FindChild("TransformObject/LabelName").GetComponent<UILabel>();
		label.text = StaticDataLoader.GetSystemTextByKey("discover_egg_sns_title");
		
		string shareTextLong = shareText;
		string shareTextShort = shareText;
		string hashTag = StaticDataLoader.GetSystemTextByKey("hash_tag");
		string teaserUrl = StaticDataLoader.GetSystemTextByKey("teaser_url");


		// ブレンダーゲット演出シーンからよんだ場合に判定が取れる.
		GameObject getRewardLabelGo = Common.GoFindChild( this.gameObject,"TransformObject/GetReward");
		bool isGetShareBouns = g2User.IsGetShareBouns (place);
		if( place == GDSns.ePlace.PANEL_FLIP ){
			// めくりはバウンスが確定なので、患者表示としたくない！
			isGetShareBouns = false;
		}
		Common.GoSetActive( getRewardLabelGo, isGetShareBouns );
		
		// With default tags, text "A" gives a long text "A <url>" and a short text "A<hash>
		// <url>"; no space is added before the hash tag.
		if(is_default_hash){
			// テキストを作る.
			shareTextLong += " " + teaserUrl;
			shareTextShort += hashTag + " " + teaserUrl;
		}


		// まずTwitter.
		snsRoot.Init(shareTextShort,shareTextLong,shareTextLong,shareCaptureImagePath,place,getRewardLabelGo);
		
		// ポップアップを開いたとしてタップ解除を行う.
		globalObject.blinderPanel.inputStealer.SetActive (false);
		
		// バックキー無効化して抜ける・
		BackButtonDispatcher.Add(Back);
		BackButtonDispatcher.bTempoTemporarilyEffective = true;
	}
	
	// 汎用SNSパネル.
	public void Init(string shareText, string hashTag,string shareCaptureImagePath,EventDelegate CloseEvent,GDSns.ePlace place){
		
		bBackKeyEnable = BackButtonDispatcher.bTempoTemporarilyEffective;
		this.mCloseEvent = CloseEvent;
		
		
		UILabel label = this.transform.FindChild("TransformObject/LabelName").GetComponent<UILabel>();
		label.text = StaticDataLoader.GetSystemTextByKey("discover_egg_sns_title");
		
		string shareTextLong = shareText;
		// Here the caller's hash tag is joined to the short text with a space, and no URL is added
		// to either text.
		string shareTextShort = shareText + " " + hashTag;
		
		// ブレンダーゲット演出シーンからよんだ場合に判定が取れる.
		GameObject getRewardLabelGo = Common.GoFindChild( this.gameObject,"TransformObject/GetReward");
		bool isGetShareBouns = g2User.IsGetShareBouns (place);
		if( place == GDSns.ePlace.PANEL_FLIP ){
			// めくりはバウンスが確定なので、患者表示としたくない！
			isGetShareBouns = false;
		}

		Common.GoSetActive( getRewardLabelGo, isGetShareBouns );

		// まずTwitter.
		snsRoot.Init(shareTextShort,shareTextLong,shareTextLong,shareCaptureImagePath,place,getRewardLabelGo);
		
		// ポップアップを開いたとしてタップ解除を行う.
		globalObject.blinderPanel.inputStealer.SetActive (false);
		
		// バックキー無効化して抜ける・
		BackButtonDispatcher.Add(Back);
		BackButtonDispatcher.bTempoTemporarilyEffective = true;
	}
	
	private byte[] LoadBin(string path){
		
		using (System.IO.FileStream fs = new System.IO.FileStream(path, System.IO.FileMode.Open))
		{
			using (System.IO.BinaryReader bin = new System.IO.BinaryReader(fs))
			{
				byte[] values = bin.ReadBytes((int)bin.BaseStream.Length);
				return values;
			}
		}
	}

	bool bBackKeyEnable = false;
	EventDelegate mCloseEvent = null;

	private void Back(){
		
		BackButtonDispatcher.bTempoTemporarilyEffective = bBackKeyEnable;
		// mCloseEvent comes from Init, so Init must run before Back.
		mCloseEvent.Execute();
		
		// 向き戻したい
		Close();
	}
	
	
	public override void Close(){
		base.Close();
		
		// Portrait is set and every autorotation except plain portrait is turned off.
		Screen.orientation = ScreenOrientation.Portrait;
		Screen.autorotateToPortrait = true;
		Screen.autorotateToLandscapeLeft = false;
		Screen.autorotateToLandscapeRight = false;
		Screen.autorotateToPortraitUpsideDown = false;
		Screen.orientation = ScreenOrientation.Portrait;
	}

	public void OnClickButtonClose(){
		BackButtonDispatcher.PopAndExecute();
	}
}
