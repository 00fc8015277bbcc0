/*
 * Shows the "IconNew" badge when there are unread notices or pending presents. Init runs once from
 * Update, and only after Initable has been called and the global object is initialized. In
 * tutorial mode the badge stays hidden. OnClickOpenPopup opens the information popup, passing this
 * component. ReturnFromInformation reruns Init and accepts clicks again.
 */
using UnityEngine;
using System.Collections.Generic;

public class HomeInformation : GMonoBehaviour
{

    private bool mIsInit = false;
	private bool mIsInitable = false;


	private bool is_click = false;

    private GameObject mButtonObj;

    public GameObject buttonObj
    {
        get
        {
            if (mButtonObj == null)
            {
                mButtonObj = this.transform.FindChild( "IconNew" ).gameObject;
            }

            return mButtonObj;
        }
    }

    // 初期化実行のフラグ.

    public void Initable()
	{
		mIsInitable = true;
	}

    // 初期化.

    private void Init()
    {
        is_click = false;
        buttonObj.SetActive(false);

        if (SceneManager.Search().IsTutorialMode())
        {
            return;
        }

        // A nonzero unread count shows the badge without fetching the present list.
        if (globalObject.cacheSave.GetCountNewInfoRead() != 0)
        {
            buttonObj.SetActive(true);
            return;
        }

        List<UserPresent.Data> presents = UserPresent.GetUserPresentDatas();

        if (presents.Count > 0)
        {
            buttonObj.SetActive(true);
        }
    }


    private void Update()
    {
        // 初期化済みの場合は無視.
        if (mIsInit) return;

		// 初期化できない=よくないタイミング.
		if( mIsInitable == false ) return;

        if( globalObject.isInitialized == false ) return;

        Init();

        mIsInit = true;
    }

    public void OnClickOpenPopup()
    {
        // is_click blocks repeat taps from opening a second popup until ReturnFromInformation
        // clears it.
        if (is_click)
        {
            return;
        }

        is_click = true;
        GameObject obj = Resources.Load<PopupController>("Panels/PopupOptionInformation").OpenByChildAndGetInstance();
        PopupOptionInformation pop = obj.GetComponent<PopupOptionInformation>();

        pop.Init(true, false,this);
        HeaderAccessor.footerObject.SetActive(true);
    }

    public void ReturnFromInformation()
    {
        Init();
        is_click = false;
    }
}
