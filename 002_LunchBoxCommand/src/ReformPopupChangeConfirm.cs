/*
 * Fills the reform change-confirmation popup for one item and handles its two actions: going to
 * the shop's reform category, or asking the server to set the item as the user's reform. Init
 * decides which button shows from ownership and shop availability, registers the popup's Close
 * with BackButtonDispatcher and sets the state to IDLE. Each tap handler acts only in IDLE and
 * moves to POPUP_WAIT, so repeated taps are ignored. On a successful change it queues achievement
 * announcements, refreshes ReformController's list, asks it for the return-home prompt, and closes
 * this popup through the back-button stack.
 */
using System.Collections.Generic;
using UnityEngine;

public class ReformPopupChangeConfirm:GMonoBehaviour
{
    /// <summary>
    /// IDLE accepts taps. POPUP_WAIT blocks them while a scene change or server request is under
    /// way. UNKNOWN is the default value before Init.
    /// </summary>
    private enum eState
    {
        UNKNOWN = 0,
        IDLE,
        POPUP_WAIT,
    }
    private eState mState;
    private ReformController mReformController;
    private DataItem.Data mDataItem;
    public void Init(ReformController reform_controller,DataItem.Data data_item)
    {
        mReformController = reform_controller;
        mDataItem = data_item;
        // Ownership is judged by whether the user has an item record for this id.
        bool has_item = (null != UserItem.GetItemDataById(mDataItem.mId));
        GameObject go_pop = gameObject;
        Common.GoSetLabelText(Common.GoFindChild(go_pop,"TransformObject/Description/LabelSubTitle"),mDataItem.mName);
        globalObject.atlases.SetItemIconSprite(Common.ComponentFindChild<UISprite>(go_pop,"TransformObject/Description/Icons/Icon"),mDataItem.mId);
        string item_description = string.Empty;
        s_item_text.Record master_item = StaticDataLoader.GetItemTextDataById(mDataItem.mId);
        if(master_item != null)
        {
            item_description = master_item.text;
        }
        // For an item that is neither owned nor buyable, the lock text replaces the normal
        // description.
        if(!has_item && !(DataShop.IsBuyableShopData(DataShop.GetShopDataByItemId(mDataItem.mId))))
        {
            item_description = StaticDataLoader.GetItemTextDataById(mDataItem.mId).lock_text;
        }
        Common.GoSetLabelText(Common.GoFindChild(go_pop,"TransformObject/Description/DescriptionValue"),item_description);
        Common.GoSetActive(Common.GoFindChild(go_pop,"TransformObject/ButtonShop"),false);
        Common.GoSetActive(Common.GoFindChild(go_pop,"TransformObject/ButtonSelect"),false);
        // Three cases: a locked item gets a visible but disabled select button, an owned item gets
        // a working select button, and a buyable but unowned item gets only the shop button.
        if(!has_item && !(DataShop.IsBuyableShopData(DataShop.GetShopDataByItemId(mDataItem.mId))))
        {
            Common.GoSetActive(Common.GoFindChild(go_pop,"TransformObject/ButtonSelect"),true);
            Common.GoEnableButton(Common.GoFindChild(go_pop,"TransformObject/ButtonSelect"),false);
        }
        else if(has_item)
        {
            Common.GoSetActive(Common.GoFindChild(go_pop,"TransformObject/ButtonSelect"),true);
            Common.GoSetCallBackButtonOnClickEvent(Common.GoFindChild(go_pop,"TransformObject/ButtonSelect"),this,"OnTapChange");
        }
        else
        {
            Common.GoSetActive(Common.GoFindChild(go_pop,"TransformObject/ButtonShop"),true);
            Common.GoSetCallBackButtonOnClickEvent(Common.GoFindChild(go_pop,"TransformObject/ButtonShop"),this,"OnTapGotoShop");
        }
        PopupController pop_panel_controller = GetComponent<PopupController>();
        if(pop_panel_controller != null)
        {
            BackButtonDispatcher.Add(pop_panel_controller.Close,false);
        }
        // Set last, so taps that arrive before Init finishes are ignored.
        mState = eState.IDLE;
    }
    private void OnTapGotoShop()
    {
        if(mState != eState.IDLE)
        {
            return;
        }
        mState = eState.POPUP_WAIT;
        // The shop is told to open on its reform category before the scene changes.
        ShopManager.SetAdvanceState(DataShop.eCATEGORY.REFORM);
        SceneManager.Search().ChangeSceneWithAnimation("Shop");
    }
    private void OnTapChange()
    {
        if(mState != eState.IDLE)
        {
            return;
        }
        mState = eState.POPUP_WAIT;
        ConnectionPanel.PlayRequest();
        ReformServer.RequestSetReform(mDataItem.mId,delegate (string res_str)
        {
            ConnectionPanel.PlayFinish();
            if(BaseServer.IsSuccess(res_str))
            {
                globalObject.soundManager.PlaySE(SoundManager.eSEName.get_item.ToString(), false);
                // Each PARTICULAR_REFORM achievement that is now cleared and is in the NORMAL
                // category gets an announcement reserved; the others are skipped.
                List<DataAchieve.Data> achieve_list = DataAchieve.GetAchieveDatas(DataAchieve.eACHIEVE_TYPE.PARTICULAR_REFORM);
                if(achieve_list == null)
                {
                    // A null achievement list is treated as empty.
                    achieve_list = new List<DataAchieve.Data>();
                }
                foreach(DataAchieve.Data achieve_data in achieve_list)
                {
                    if(false == UserAchieve.IsAchieveClear(achieve_data.mId))
                    {
                        continue;
                    }
                    if(achieve_data.mCategory == (int)DataAchieve.eACHIEVE_CATEGORY.NORMAL)
                    {
                        globalObject.userAnnounce.ReserveAnnounce(CacheSave.eAnnounceType.ACHIEVEMENT_CLEAR, achieve_data.mId, 1);
                    }
                }
                // Renew redraws the list with the new selection. The stored id makes
                // ReformController show the return-home prompt once this popup is gone.
                mReformController.Renew();
                mReformController.RequestOpenPopupConfirmItemId(mDataItem.mId);
                // Pops and runs the top back-button entry, which is this popup's Close when
                // nothing was pushed after Init. The state stays POPUP_WAIT.
                BackButtonDispatcher.PopAndExecute();
            }
            else
            {
                PopupConnectionError.Open(PopupConnectionError.eType.CLOSE,res_str,delegate (PopupConnectionError.eResult a,PopupConnectionError b)
                {
                    // Only a failed request returns to IDLE, once the error popup reports back, so
                    // the player can try again.
                    mState = eState.IDLE;
                },true);
            }
        });
    }
}
