/*
 * One row of the lunch box slot list, bound to a slot index and to the PopupLunchBoxSlotSaveList
 * that holds the data. Init shows the row as open or locked, with no data. SetSlotData switches
 * between the empty look and the saved look. Saving onto a filled slot, and every load, first
 * previews the slot through the parent and asks for confirmation. Declining calls the parent's
 * RecoverTmpData, and accepting runs Save or Load here.
 */
using UnityEngine;

public class LunchBoxSlotSaveItem: MonoBehaviour
{
    PopupLunchBoxSlotSaveList mParent;
    int mSlotId;
    /// <summary>
    /// Null means the slot is empty, and only then does OnClickSave skip the confirmation.
    /// </summary>
    LunchBoxSaveData.SlotData mSlotData = null;
    UILabel mLabelSaveTime = null;
    UILabel labelSaveTime
    {
        get
        {
            if (mLabelSaveTime == null)
            {
                mLabelSaveTime = Common.ComponentFindChild<UILabel>(gameObject, "SaveItems/LabelTime");
            }
            return mLabelSaveTime;
        }
    }
    GameObject mButtonLoad = null;
    GameObject buttonLoad
    {
        get
        {
            if (mButtonLoad == null)
            {
                mButtonLoad = Common.GoFindChild(gameObject, "SaveItems/ButtonLoad");
            }
            return mButtonLoad;
        }
    }
    GameObject mNotSavedBG = null;
    GameObject notSavedBG
    {
        get
        {
            if (mNotSavedBG == null)
            {
                mNotSavedBG = Common.GoFindChild(gameObject, "SaveItems/BG_NotSaved");
            }
            return mNotSavedBG;
        }
    }

    /// <summary>
    /// スロットのデータ更新
    /// </summary>
    public void SetSlotData(LunchBoxSaveData.SlotData slotData)
    {
        mSlotData = slotData;
        if (slotData == null)
        {
            labelSaveTime.text = string.Empty;
            buttonLoad.SetActive(false);
            notSavedBG.SetActive(true);
        }
        else
        {
            // The time label shows the slot's name, not its save time.
            labelSaveTime.text = slotData.name;
            buttonLoad.SetActive(true);
            notSavedBG.SetActive(false);
        }
    }

    /// <summary>
    /// データなしで初期化
    /// </summary>
    public void Init(PopupLunchBoxSlotSaveList parent ,int id, bool isOpen = true)
    {
        mParent = parent;
        mSlotId = id;
        SetSlotData(null);
        // Slots are numbered from 1 on screen, so id 0 is labelled "1.".
        Common.ComponentFindChild<UILabel>(gameObject, "SaveItems/LabelNumber").text = (id + 1) + ".";
        GameObject lockObject = Common.GoFindChild(gameObject, "LockObject");
        GameObject saveObjcts = Common.GoFindChild(gameObject, "SaveItems");
        if(isOpen)
        {
            saveObjcts.SetActive(true);
            lockObject.SetActive(false);
        }
        else
        {
            saveObjcts.SetActive(false);
            lockObject.SetActive(true);
        }
    }

    public void OnClickSave()
    {
        if(mSlotData != null)
        {
            // Before asking, the parent hides the box UI and previews what the slot currently
            // holds.
            mParent.SetActiveLunchBoxUI(false);
            mParent.SetPreview(mSlotData);
            PopupLunchboxSaveLoadCheck.Open(GetText("popup_lunchbox_save_title"), GetText("popup_lunchbox_save_text"), new PopupLunchboxSaveLoadCheck.OnTapYes(Save), new PopupLunchboxSaveLoadCheck.OnTapNo(mParent.RecoverTmpData));
        }
        else
        {
            Save();
        }
    }

    public void OnClickLoad()
    {
        mParent.SetActiveLunchBoxUI(false);
        mParent.SetPreview(mSlotData);
        PopupLunchboxSaveLoadCheck.Open(GetText("popup_lunchbox_load_title"), GetText("popup_lunchbox_load_text"), new PopupLunchboxSaveLoadCheck.OnTapYes(Load), new PopupLunchboxSaveLoadCheck.OnTapNo(mParent.RecoverTmpData));
    }

    private string GetText(string key)
    {
        return StaticDataLoader.GetCommonTextByKey(key);
    }

    private void Save()
    {
        // RecoverTmpData runs first, then the parent saves into this slot. The row then reads its
        // data back from the parent, so the label shows the new name.
        mParent.RecoverTmpData();
        mParent.OnClickSave(mSlotId);
        SetSlotData(mParent.FindSlotDataBySlotId(mSlotId));
        PopupCommon.Open(PopupCommon.eType.OK, GetText("popup_lunchbox_save_success_title"), string.Format(GetText("popup_lunchbox_save_success_text"), mSlotId+1), null, null);
    }

    private void Load()
    {
        mParent.SetActiveLunchBoxUI(true);
        // Loading turns the box UI back on. FinishLoad runs only when OK is tapped on the success
        // popup.
        mParent.SlotLoad(mSlotId);
        PopupCommon.Open(PopupCommon.eType.OK, GetText("popup_lunchbox_load_success_title"), string.Format(GetText("popup_lunchbox_load_success_text"), mSlotId + 1), new PopupCommon.OnTapYes(LoadOK), null);
    }

    private void LoadOK()
    {
        mParent.FinishLoad(mSlotId);
    }
    
    public void OnClickLock()
    {
        mParent.OnClickLock();
    }
}
