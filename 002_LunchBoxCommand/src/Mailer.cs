/*
 * Opens the device mail app with a drafted inquiry. The address, subject and body template come
 * from system text, and the body is filled in with device, OS, app version and user details.
 */
using UnityEngine;

public class Mailer : GMonoBehaviour 
{
	public void
	openMailer()
	{
		Open();
	}

	static public void
	Open()
	{
		// The template's placeholders {0} to {4} receive, in this order, the device model, the OS,
		// the app version, the user code and the platform string.
		string strMessage = string.Format(StaticDataLoader.GetSystemTextByKey("inquiries_text")
		                                  ,SystemInfo.deviceModel					// デバイス名
		                                  ,SystemInfo.operatingSystem				// OS情報
		                                  ,Constants.APP_VERSION.ToString()			// アプリバージョン
		                                  ,g2User.GetUserData().mUserCode			// ユーザーコード
		                                  ,"Android" 					// プラットフォーム
		                                  ); 
		
		// Subject and body are URL-escaped so that spaces, line breaks or & in them don't break
		// the mailto query.
		string strEMail = string.Format("mailto:{0}?subject={1}&body={2}",
		                                StaticDataLoader.GetSystemTextByKey("inquiries_mail_adress"),
		                                WWW.EscapeURL(StaticDataLoader.GetSystemTextByKey("inquiries_title")),
		                                WWW.EscapeURL(strMessage));

		Application.OpenURL(strEMail);
	}
}
