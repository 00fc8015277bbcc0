/*
 * Represents one banner spot. Init registers the banner and marks it shown, Unity's Start applies
 * that state with Show, SetVisible toggles it, and destroying the object disposes the banner.
 */
using UnityEngine;

public class AmoadHelperComponent : MonoBehaviour {
	private int spotNo;
	private string sid;
	private bool isShow;


	public bool IsShow() {
		return isShow;
	}

	public void Init( int spotNo, AmoadHelper.AdInfo info, AMoAdUnityPlugin.HorizontalAlign x, AMoAdUnityPlugin.VerticalAlign y ) {
		this.spotNo = spotNo;
		this.sid = info.sid;

		AMoAdUnityPlugin.Register( info.sid, info.type, x, y );
		isShow = true;
	}


	void Start() {
		SetVisible( isShow );
	}

	public void SetVisible( bool visible ) {
		if ( visible ) {
			AMoAdUnityPlugin.Show( sid );

		} else {
			AMoAdUnityPlugin.Hide( sid );
		}

		isShow = visible;
	}

	void OnDestroy() {
		//登録したバナーを破棄
		AMoAdUnityPlugin.Dispose( sid );
	}
}
