/*
 * Drives the reform screen. It reads the user's current reform item and the displayable reform
 * items, shows the current one, and builds a ReformContent row for each listed item. Start does
 * this once and then sets IsInitialized, which ReformManager waits for before reporting the scene
 * as loaded. Renew repeats the same two steps after a change. After a successful change, the
 * confirmation popup stores the chosen item id here; Update then waits until that popup object is
 * gone and uses a yes/no popup to ask whether to return to the Home scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ReformController:GMonoBehaviour
{
    /// <summary>
    /// Prefix shared by every child path that setupPage looks up.
    /// </summary>
    private const string PATH = "Camera(00)Main/2DTranspearency/Panel(01)/";
    [SerializeField]
    private GameObject ReformContent;
    [HideInInspector]
    public bool IsInitialized;
    private DataItem.Data mReformDataCurrent = new DataItem.Data();
    private List<DataItem.Data> mReformDataLists = new List<DataItem.Data>();
    private GameObject mGoPopup;
    /// <summary>
    /// Item id set by RequestOpenPopupConfirmItemId; 0 means no return-home prompt is pending.
    /// </summary>
    private int mOpenPopupReformItemId;
    private ReformManager mReformManager;
    private ReformManager reformManager
    {
        get
        {
            if( !mReformManager )
            {
                mReformManager = GetComponent<ReformManager>();
            }
            return mReformManager;
        }
    }
    public GameObject GoPopup
    {
        set
        {
            mGoPopup = value;
        }
    }
    private void makeupData()
    {
        // When the user's reform id has no item data, an empty Data stands in so setupPage can
        // still read mName and mId.
        mReformDataCurrent = DataItem.GetItemDataById(g2User.GetUserData().mReformItemId);
        if(mReformDataCurrent == null)
        {
            mReformDataCurrent = new DataItem.Data();
        }
        List<DataItem.Data> reform_datas = DataItem.GetItemDatas(DataItem.eITEM_CATEGORY.REFORM);
        mReformDataLists = new List<DataItem.Data>();
        foreach(DataItem.Data reform_data in reform_datas)
        {
            // Items whose display flag is false are left out of the list.
            if(false == reform_data.mDispFlag)
            {
                continue;
            }
            mReformDataLists.Add(reform_data);
        }
    }
    private void setupPage()
    {
        GameObject go_panel = gameObject;
        Common.GoSetLabelText(Common.GoFindChild(go_panel,PATH + "Current/NameValue"),mReformDataCurrent.mName);
        globalObject.atlases.SetItemIconSprite(Common.ComponentFindChild<UISprite>(go_panel,PATH + "Current/Icons/Icon"),mReformDataCurrent.mId);
        GameObject grid_parent = Common.GoFindChild(go_panel,PATH + "ContentsList/Panel(10)List/Grid");
        // Old rows are removed first so that Renew does not add new rows on top of the previous
        // ones.
        Common.GoKillChild(grid_parent);
        foreach(DataItem.Data reform_data in mReformDataLists)
        {
            GameObject item_child = UnityEngine.Object.Instantiate<GameObject>(ReformContent);
            if(!item_child)
            {
                continue;
            }
            Common.GoSetParent(item_child,grid_parent);
            ReformContent item_controller = item_child.GetComponent<ReformContent>();
            if(item_controller == null)
            {
                item_controller = item_child.AddComponent<ReformContent>();
            }
            if(item_controller != null)
            {
                item_controller.Init(this,reform_data);
            }
        }
        Common.GoGridReset(grid_parent);
    }
    private void Start()
    {
        mGoPopup = null;
        mOpenPopupReformItemId = 0;
        makeupData();
        setupPage();
        IsInitialized = true;
    }
    private void Update()
    {
        if(!IsInitialized)
        {
            return;
        }
        // Unity's bool conversion is false both for null and for a destroyed GameObject, so this
        // waits until the confirmation popup is closed. The id is cleared afterwards in every
        // case, so the prompt appears at most once per request, and not at all if the id has no
        // item data.
        if(mOpenPopupReformItemId != 0 && false == mGoPopup)
        {
            mGoPopup = null;
            DataItem.Data reform_item_data = DataItem.GetItemDataById(mOpenPopupReformItemId);
            if(reform_item_data != null)
            {
                PopupCommon.Open(PopupCommon.eType.YES_NO,
                    StaticDataLoader.GetCommonTextByKey("popup_reformed_return_home_title"),
                    string.Format(StaticDataLoader.GetCommonTextByKey("popup_reformed_return_home_text"),reform_item_data.mName),
                delegate{
                    SceneManager.Search().ChangeSceneWithAnimation("Home");
                },null);
            }
            mOpenPopupReformItemId = 0;
        }
    }
    public void Renew()
    {
        makeupData();
        setupPage();
    }
    public void RequestOpenPopupConfirmItemId(int item_id)
    {
        mOpenPopupReformItemId = item_id;
    }
}
