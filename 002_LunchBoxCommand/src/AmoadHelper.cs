/*
 * Manages AMoAd banner spots as child GameObjects under one root object created by Init. Each spot
 * number maps to a child named by CreateGameObjectName. That child holds an AmoadHelperComponent,
 * which registers, shows, hides and disposes the banner. Start creates a spot or re-shows an
 * existing one, and SetVisible and IsShow find the child by name. Delete hides the spot, then
 * destroys it. Every public method does nothing before Init.
 */
using UnityEngine;


public class AmoadHelper {
	protected AmoadHelper() {}


	public enum eSPOT_ID : int {
		BANNER,
	};

	public struct AdInfo
	{
		public string sid;
		public AMoAdUnityPlugin.BannerSize type;

		public AdInfo( string androidSID, string iOSSID, AMoAdUnityPlugin.BannerSize _type ) {
			sid = androidSID;
			type = _type;
		}
	}

	/// <summary>
	/// Indexed directly by spot number, so every started spot needs an entry here; eSPOT_ID.BANNER
	/// is 0, the single entry.
	/// </summary>
	private static AdInfo[] adInfo = new AdInfo[] {
		new AdInfo(
			"YOUR_AMOAD_ANDROID_SID",
			"YOUR_AMOAD_IOS_SID",
			AMoAdUnityPlugin.BannerSize.Banner_320x50
		)
	};


	private const string AMOAD_HELPER_NAME = "AmoadHelper";
	private const string AMOAD_HELPER_LISTENER_NAME = "AmoadHelper_Listener";
	private static GameObject helperObject;

	private static bool initialized = false;


	private static string CreateGameObjectName( int spotNo ) {
		// For example, spot 0 gives "AmoadHelper_Listener0".
		return AMOAD_HELPER_LISTENER_NAME + spotNo;
	}

	public static bool IsInitialized() {
		return initialized;
	}

	public static void Init() {
		if ( initialized ) {
			return;
		}

		helperObject = new GameObject( AMOAD_HELPER_NAME );

		initialized = true;
	}

	// http://amoad.com/products/sdk/other_unity_plugin/man
	public static void Start( int spotNo, AMoAdUnityPlugin.HorizontalAlign x, AMoAdUnityPlugin.VerticalAlign y ) {
		if ( !initialized ) {
			return;
		}

		var objectName = CreateGameObjectName( spotNo );
		// A child found under the root means the banner is already registered, so it is only shown
		// again rather than registered a second time.
		if ( helperObject.transform.Find( objectName ) != null ) {
			//生成済みの場合
			SetVisible( spotNo, true );
			return;
		}
		
		GameObject go = new GameObject( objectName );
		// Parenting the child under the root is what lets the later lookups by name find this
		// spot.
		go.transform.parent = helperObject.transform;

		//Listenerクラスを作成
		AmoadHelperComponent comp = go.AddComponent< AmoadHelperComponent >();
		// Init registers the banner with the plugin, and the component's own Unity Start then
		// shows it.
		comp.Init( spotNo, adInfo[ spotNo ], x, y );
	}

	public static void Delete( int spotNo ) {
		if ( !initialized ) {
			return;
		}

		//先に非表示に
		SetVisible( spotNo, false );

		//削除
		var objectName = CreateGameObjectName( spotNo );
		// The spot is hidden first and then destroyed; the component's OnDestroy disposes the
		// registered banner.
		Transform obj = helperObject.transform.Find( objectName );
		if ( obj != null ) {
			Object.Destroy( obj.gameObject );

		} else {
			Debug.LogError( AMOAD_HELPER_NAME + ": Delete失敗.");
		}
	}

	public static bool IsShow( int spotNo ) {
		if ( !initialized ) {
			return false;
		}

		var objectName = CreateGameObjectName( spotNo );
		Transform obj = helperObject.transform.Find( objectName );
		if ( obj != null ) {
			AmoadHelperComponent comp = obj.gameObject.GetComponent< AmoadHelperComponent >();
			if ( comp != null ) {
				return comp.IsShow();
			}
		}

		// Reached when the spot was never started, was deleted, or lacks the component.
		Debug.LogError( AMOAD_HELPER_NAME + ": Showステータスの取得に失敗.");
		return false;
	}

	public static void StartBannerFooter( int spotNo ) {
		if ( !initialized ) {
			return;
		}

		Start( spotNo, AMoAdUnityPlugin.HorizontalAlign.Center, AMoAdUnityPlugin.VerticalAlign.Bottom );
	}

	//指定したスポットを表示/非表示に切替
	public static void SetVisible( int spotNo, bool visible ) {
		if ( !initialized ) {
			return;
		}

		var objectName = CreateGameObjectName( spotNo );
		Transform obj = helperObject.transform.Find( objectName );
		if ( obj == null ) {
			//ない場合はスルー
			return;
		}

		AmoadHelperComponent comp = obj.gameObject.GetComponent< AmoadHelperComponent >();
		comp.SetVisible( visible );
	}
}
