/*
 * Fills one row of the reform list for a DataItem.Data and opens the change-confirmation popup
 * when the row's button is tapped. ReformController calls Init for each row and passes itself in,
 * so the popup can report back to it.
 */
using UnityEngine;

public class ReformContent:GMonoBehaviour
{
    private ReformController mReformController;
    private DataItem.Data mDataItem;
    public void Init(ReformController reform_controller,DataItem.Data data_item)
    {
        mReformController = reform_controller;
        mDataItem = data_item;
        GameObject item_listener = gameObject;
        Common.GoSetLabelText(Common.GoFindChild(item_listener,"TransformObject/Button/TitleValue"),mDataItem.mName);
        globalObject.atlases.SetItemIconSprite(Common.ComponentFindChild<UISprite>(item_listener,"TransformObject/Button/Icon"),mDataItem.mId);
        // All three status marks are hidden first; exactly one of Lock, Get and NotGet is turned
        // on below.
        Common.GoSetActive(Common.GoFindChild(item_listener,"TransformObject/Button/Lock"),false);
        Common.GoSetActive(Common.GoFindChild(item_listener,"TransformObject/Button/Get"),false);
        Common.GoSetActive(Common.GoFindChild(item_listener,"TransformObject/Button/NotGet"),false);
        bool is_have = UserItem.IsHave(mDataItem.mId);
        // Lock shows for an item the user neither owns nor can buy from the shop. Otherwise Get or
        // NotGet follows ownership, and Selected marks the reform currently set in the user data.
        if(!is_have && !(DataShop.IsBuyableShopData(DataShop.GetShopDataByItemId(mDataItem.mId))))
        {
            Common.GoSetActive(Common.GoFindChild(item_listener,"TransformObject/Button/Lock"),true);
        }
        else
        {
            Common.GoSetActive(Common.GoFindChild(item_listener,"TransformObject/Button/Get"),is_have);
            Common.GoSetActive(Common.GoFindChild(item_listener,"TransformObject/Button/NotGet"),!is_have);
            Common.GoSetActive(Common.GoFindChild(item_listener,"TransformObject/Button/Selected"),mDataItem.mId == g2User.GetUserData().mReformItemId);
        }
        // The handler is bound by method name, so the string must match OnTapChoice.
        Common.GoSetCallBackButtonOnClickEvent(Common.GoFindChild(item_listener,"TransformObject/Button"),this,"OnTapChoice");
    }
    private void OnTapChoice()
    {
        // Tapping the reform that is already set does nothing.
        if(mDataItem.mId == g2User.GetUserData().mReformItemId)
        {
            return;
        }
        GameObject confirm_popup_child = Resources.Load<PopupController>("Panels/PopupReformSelectMenu").OpenByChildAndGetInstance();
        if(confirm_popup_child)
        {
            ReformPopupChangeConfirm confirm_popup_cotroller = confirm_popup_child.GetComponent<ReformPopupChangeConfirm>();
            if(confirm_popup_cotroller == null)
            {
                // The confirmation component is added when the loaded popup lacks it; if it still
                // cannot be obtained, the popup is destroyed. Handing the popup to the controller
                // lets its Update notice when the popup is gone.
                confirm_popup_cotroller = confirm_popup_child.AddComponent<ReformPopupChangeConfirm>();
            }
            if(confirm_popup_cotroller != null)
            {
                confirm_popup_cotroller.Init(mReformController,mDataItem);
                mReformController.GoPopup = confirm_popup_child;
            }
            else
            {
                Common.GoKill(confirm_popup_child);
            }
        }
    }
}
