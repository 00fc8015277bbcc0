using UnityEngine;

public class OptionManager : MonoBehaviour {
	public enum eState
	{
		IDLE,		//待機中
		OPEN_POPUP,	//ポップアップ開ているので押せない
	}

	private UIGrid mGrid;
	private UIGrid grid {
		get {
			if( mGrid == null ) mGrid = gameObject.GetComponentInChildren< UIGrid >();
			return mGrid;
		}
	}

	private eState state;
	public eState State{ get{ return state; } }
	public void SetState( eState newState )
	{
		state = newState;
	}

	public void Init()
	{
		grid.Reposition();

		GameObject obj = Common.GoFindChild( gameObject, "ScrollView/Grid" );

		//collisionを全部onに
		for( int i = 0; i < obj.transform.childCount; i++ )
		{
			obj.transform.GetChild( i ).GetComponent<BoxCollider>().enabled = true;
		}
	}
}
