using System;

//バージョンに関するクラス
public class Version{
	
	/// <summary>
	/// ビルドバージョン取得
	/// Android		1.0.0
	/// iPhone	1.0.0
	/// </summary>
	public const string BUILD_VERSION_ANDROID		= "1.0.0";
	public const string BUILD_VERSION_IPHONE		= "1.0.0";
	
	/// <summary>
	/// 端末の種類を返す。
	/// 現在はandroidしか返さない。
	/// </summary>
	public static string getDeviceType(){
		string deviceName = string.Empty;

		#if UNITY_IPHONE
			deviceName = "iphone";
		#else
			deviceName = "android";
		#endif
		return deviceName;
	}

	
	/// <summary>
	/// ビルドバージョンを返す。
	/// </summary>
	public static string getBuildVersion(){
		string buildVersion = string.Empty;

		#if UNITY_IPHONE
			buildVersion = BUILD_VERSION_IPHONE;
		#else
			buildVersion = BUILD_VERSION_ANDROID;
		#endif
		return buildVersion;
	}	
	
	/// <summary>
	/// レビューURLを取得する
	/// </summary>
	public static string getReviewUrl(){
		string reviewUrl = string.Empty;
		
		#if UNITY_IPHONE
			reviewUrl = ServerDownloader.APPSTORE_URL;
		#else
			reviewUrl = "https://play.google.com/store/apps/details?id=com.example.app&hl=ja";
		#endif
		return reviewUrl;
	}

	/// <summary>
	/// ビルドバージョンが最新版かどうか
	/// </summary>
	public static bool isLatestVersion()
	{
		// ビルドバージョンを取得する
		string buildVersion = getBuildVersion();

		// 比較対象のビルドバージョン
		string serverBuildVersion = string.Empty;

		// ビルドバージョン取得出来なかった場合は最新でないとみなす。
		if(string.IsNullOrEmpty(serverBuildVersion) || buildVersion.CompareTo(serverBuildVersion) < 0){
			return false;
		}
		return true;
	}		
}
