/*
 * Uses this object's collider as a temporary tap catcher. Override turns it on and sets a grace
 * period, and OnClick forwards each tap to the egg table found by tag. Update turns the collider
 * off and calls OnTappingFinish once no mouse button or touch has been held for longer than the
 * grace period. Reset turns it off without that callback.
 */
using UnityEngine;

public class HomeColliderOverride : GMonoBehaviour
{

    #region member variable
    private HomeStateManagement mHomeStateManager;
	private GameEggTable mGudetama;
	private float mDelayTime = 0.0f; //何秒間タップが途切れたら、タップ終了と判断するか
	private float mUntouchTime = 0.0f; //タップが途切れている秒数
    #endregion


    #region accessor
    private HomeStateManagement homeStateManager
    {
        get 
        {
            if (mHomeStateManager == null)
            {
                //@TRICK!!:あえてstatic参照しない
                GameObject obj = GameObject.Find("HomeStateManagement");
                // Returns null without caching, so the search repeats on later accesses until the
                // object exists.
                if (!obj) 
                {
                    return null;
                }
                mHomeStateManager = obj.GetComponent<HomeStateManagement>();
            }

            return mHomeStateManager;
        }
    }

	private GameEggTable gudetama
	{
		get
		{
			if( mGudetama == null )
			{
				GameObject obj = GameObject.FindGameObjectWithTag("Gudetama");

				if( obj != null )
				{
					mGudetama = obj.GetComponent<GameEggTable>();
				}
			}
			return mGudetama;
		}
	}

    #endregion


    #region public method
    public bool IsOverriding()
	{
        return GetComponent<Collider>().enabled;
	}
    #endregion


    #region private method
    private void OnClick()
	{
        // Taps are dropped only in the "Home" scene while the state manager exists and is not in
        // IDLE_RIGHT. In any other scene they go to the egg table.
        if (globalObject.currentSceneName == "Home" && 
			homeStateManager != null && 
			homeStateManager.GetCurrentState() != eHOME_STATE.IDLE_RIGHT)
		{
			return;
		}
		gudetama.Tap();
	}
    #endregion


    #region public method
    public void Override(float delayTime)
	{
		mUntouchTime = 0.0f;
		mDelayTime = delayTime;

        GetComponent<Collider>().enabled=true;

    }
	#endregion


	#region private method
	void Update ()
	{
		if( GetComponent<Collider>().enabled == false ) return;

		if( Input.GetMouseButton( 0 ) == false && 
           Input.touchCount <= 0 )
        {
            mUntouchTime += Time.deltaTime;
            // Example: with delayTime 0.5 at 60 fps, about thirty input-free frames pass before
            // the collider shuts off. Any held input resets the count to 0.
            if (mUntouchTime > mDelayTime)
            {
                GetComponent<Collider>().enabled = false;
                gudetama.OnTappingFinish();
            }
        }
        //タップ再開したら時間カウントをリセットする
        else
        {
            mUntouchTime = 0.0f;
        }
    }

    //ウィンドウのコライダーを意味の無いものにする
    public void Reset()
    {
        GetComponent<Collider>().enabled = false;
    }
    #endregion
}
