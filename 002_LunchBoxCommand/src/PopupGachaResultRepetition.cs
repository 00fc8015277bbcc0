/*
 * Shows the results of a multi-draw as a grid of eggs, four per row, and cracks them one at a
 * time. Init builds the grid and an egg component per item. FinishOpen starts a coroutine that
 * plays each unplayed egg, then opens a PopupGachaResult and stops. That popup's destroy callback
 * restarts the coroutine, which picks up at the next egg. In skip mode, only winning items without
 * kirakira interrupt. Once every egg has played, the Next button appears, and closing leads to an
 * advert, a continue popup, or the end of the performance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PopupGachaResultRepetition : PopupController
{
    public enum eState
    {
        IDLE,
        PERFORMANCE,
        OPEN_POPUP,
        CLOSE
    }

    private GachaManager mManager;

    private bool mIsSkipMode;

    private bool mIsFinishedPerformanceAll;

    /// <summary>
    /// Egg components in result order. Their isFinishedPerformance flags let each restarted
    /// coroutine skip eggs already played.
    /// </summary>
    private List<ResultRepetitionEgg> mEggItems;

    private bool m_bCanContinue;

    private GachaTypes.GachaResultData mResult;

    /// <summary>
    /// Example layout: 10 items fill rows Grid_H00 and Grid_H01 with four eggs each and Grid_H02
    /// with two. Each row is a copy of the hidden template row.
    /// </summary>
    public void Init(GachaManager manager, GachaTypes.GachaResultData resultData)
    {
        this.mResult = resultData;
        this.mManager = manager;
        this.mIsSkipMode = false;
        this.mIsFinishedPerformanceAll = false;
        UIGrid gridV = Common.ComponentFindChild<UIGrid>(base.gameObject, "TransformObject/Grid_V");
        UIGrid rowTemplate = Common.ComponentFindChild<UIGrid>(base.gameObject, "TransformObject/Grid_V/Grid_H");
        Common.GoFindChild(base.gameObject, "TransformObject/Buttons/ButtonNext").SetActive(false);
        rowTemplate.gameObject.SetActive(false);
        int rowIndex = 0;
        List<UIGrid> rowGrids = new List<UIGrid>();
        int columnIndex = 0;
        UIGrid rowGrid = null;
        this.mEggItems = new List<ResultRepetitionEgg>();
        // Egg prefabs come from the current course's asset bundle, named by egg color. Color 3,
        // for example, gives "ResultItem03".
        string path = "Gacha/GachaAction/GachaAction_" + this.mManager.GetCurrentCourse().entry;
        foreach (GachaTypes.GachaResultData.Item item in resultData.items)
        {
            if (columnIndex == 0)
            {
                rowGrid = (UnityEngine.Object.Instantiate(rowTemplate) as UIGrid);
                Common.GoSetParent(rowGrid.gameObject, gridV.gameObject);
                rowGrids.Add(rowGrid);
                rowGrid.name = "Grid_H" + rowIndex.ToString("D2");
            }
            string prefabName = "ResultItem" + item.egg_color.ToString("D2");
            GameObject eggObject = ABLoader.Load<GameObject>(path, prefabName);
            DataItem.Data itemData = DataItem.GetItemDataById(item.item_id);
            if (itemData == null)
            {
                this.Close();
                manager.OccurredErrorFinish();
                return;
            }
            Color color = Color.clear;
            int itemCount = item.value;
            UISprite itemIcon;
            UISprite iconBack;
            // Useful and ticket items show the item icon and set their background color directly.
            // They leave color clear, so the later background step does not touch them.
            if (itemData.mCategory == (int)DataItem.eITEM_CATEGORY.USEFUL || itemData.mCategory == (int)DataItem.eITEM_CATEGORY.TICKET)
            {
                itemIcon = Common.ComponentFindChild<UISprite>(eggObject, "Icons/Item/Icon");
                Common.GoSetActive(Common.GoFindChild(eggObject, "Icons/Lunch"), false);
                Common.GoSetActive(Common.GoFindChild(eggObject, "Icons/Item"), true);
                Common.GoSetActive(Common.GoFindChild(eggObject, "Icons/Gudetama"), false);
                iconBack = Common.ComponentFindChild<UISprite>(eggObject, "Icons/Item/Back");
                globalObject.atlases.SetItemIconSprite(itemIcon, item.item_id);
                iconBack.color = Constants.COLOR_BG_USEFUL_ITEM;
            }
            else
            {
                if (itemData.mCategory == (int)DataItem.eITEM_CATEGORY.ITEM_GUDETAMA)
                {
                    itemIcon = Common.ComponentFindChild<UISprite>(eggObject, "Icons/Gudetama/Icon");
                    Common.GoSetActive(Common.GoFindChild(eggObject, "Icons/Lunch"), false);
                    Common.GoSetActive(Common.GoFindChild(eggObject, "Icons/Item"), false);
                    Common.GoSetActive(Common.GoFindChild(eggObject, "Icons/Gudetama"), true);
                    iconBack = Common.ComponentFindChild<UISprite>(eggObject, "Icons/Gudetama/Back");
                    // Recipe items show no count, because a zero count hides the Num label below.
                    itemCount = 0;
                    DataRecipeEgg.Data recipeEggDataByItemId = DataRecipeEgg.GetRecipeEggDataByItemId(itemData.mId);
                    if (recipeEggDataByItemId != null)
                    {
                        globalObject.atlases.SetSpriteByEggId(itemIcon, recipeEggDataByItemId.mEggId, Atlases.eCharaSpriteType.ICON);
                    }
                    globalObject.atlases.SetLunchboxSprite(iconBack, Atlases.eLunchBoxAtlasType.ICON, "CharaIcon_BentoBack");
                }
                else
                {
                    itemIcon = Common.ComponentFindChild<UISprite>(eggObject, "Icons/Lunch/Icon");
                    Common.GoSetActive(Common.GoFindChild(eggObject, "Icons/Lunch"), true);
                    Common.GoSetActive(Common.GoFindChild(eggObject, "Icons/Item"), false);
                    Common.GoSetActive(Common.GoFindChild(eggObject, "Icons/Gudetama"), false);
                    iconBack = Common.ComponentFindChild<UISprite>(eggObject, "Icons/Lunch/Back");
                    DataLunchBox.Data lunchBoxObjectByOpenId = DataLunchBox.GetLunchBoxObjectByOpenId(itemData.mId, (int)DataLunchBox.eOPEN_TYPE.HAVE_ITEM);
                    if (lunchBoxObjectByOpenId != null)
                    {
                        globalObject.atlases.SetLunchboxSprite(itemIcon, Atlases.eLunchBoxAtlasType.ICON, lunchBoxObjectByOpenId.mSpData.mIconName);
                    }
                    globalObject.atlases.SetLunchboxSprite(iconBack, Atlases.eLunchBoxAtlasType.ICON, "BentoIcon_BentoBack");
                }
                switch ((DataItem.eITEM_CATEGORY)itemData.mCategory)
                {
                case DataItem.eITEM_CATEGORY.COOK_ITEM:
                    color = Constants.COLOR_BG_KITCHEN_WARE;
                    break;
                case DataItem.eITEM_CATEGORY.COOKWARE_GRADEUP:
                    color = Constants.COLOR_BG_COOK_WARE;
                    break;
                case DataItem.eITEM_CATEGORY.USEFUL:
                case DataItem.eITEM_CATEGORY.TICKET:
                    color = Constants.COLOR_BG_USEFUL_ITEM;
                    break;
                case DataItem.eITEM_CATEGORY.ITEM_LUNCHBOX:
                case DataItem.eITEM_CATEGORY.ITEM_LUNCHBOX_GUDETAMA:
                    color = Constants.COLOR_BG_LUNCH_BOX;
                    break;
                case DataItem.eITEM_CATEGORY.ITEM_GUDETAMA:
                    color = Constants.COLOR_BG_GUDETAMA;
                    break;
                default:
                    color = Color.white;
                    break;
                }
            }
            // With kirakira, the item icon is dimmed to half alpha, the kirakira icon is shown,
            // and the displayed count becomes the kirakira count.
            if (item.sub_item_value > 0)
            {
                itemIcon.color = new Color(1f, 1f, 1f, 0.5f);
                Common.GoSetActive(Common.GoFindChild(eggObject, "Icons/Kirakira"), true);
                DataItem.Data dataItem = DataItem.GetItemDataById(DataItem.ITEM_ID_GOLD_KIRAKIRA);
                UISprite kirakiraIcon = Common.ComponentFindChild<UISprite>(eggObject, "Icons/Kirakira/Icon");
                globalObject.atlases.SetItemIconSprite(kirakiraIcon, dataItem.mId);
                itemCount = item.sub_item_value;
            }
            else
            {
                Common.GoSetActive(Common.GoFindChild(eggObject, "Icons/Kirakira"), false);
            }
            if (itemCount > 0)
            {
                Common.GoFindChild(eggObject, "Icons/Num").SetActive(true);
                Common.ComponentFindChild<UILabel>(eggObject, "Icons/Num/Value").text = itemCount.ToString() + "個";
            }
            else
            {
                Common.GoFindChild(eggObject, "Icons/Num").SetActive(false);
            }
            if (color != Color.clear)
            {
                iconBack.color = color;
            }
            Common.GoSetParent(eggObject, rowGrid.gameObject);
            ResultRepetitionEgg resultRepetitionEgg = eggObject.AddComponent<ResultRepetitionEgg>();
            resultRepetitionEgg.data = item;
            this.mEggItems.Add(resultRepetitionEgg);
            // Wraps to a new row after the fourth egg.
            columnIndex++;
            if (columnIndex >= 4)
            {
                columnIndex = 0;
                rowIndex++;
            }
        }
        // Rows are activated only after all eggs are attached. Each row is repositioned before the
        // vertical grid so row sizes are known.
        foreach (UIGrid current in rowGrids)
        {
            current.gameObject.SetActive(true);
            current.Reposition();
        }
        gridV.Reposition();
        // Whether the continue popup is offered depends only on gold eggs against the repetition
        // price.
        if (g2User.GetUserData().mGoldEgg >= manager.GetCurrentCourse().price_repetition)
        {
            this.m_bCanContinue = true;
        }
        else
        {
            this.m_bCanContinue = false;
        }
    }

    /// <summary>
    /// Sets the all-finished flag first and clears it whenever it stops to show a popup. Each egg
    /// is marked before its 0.125 s wait, cracked with Action_02 on a win or Action_01 otherwise,
    /// and then awaited until its PopupTrigger child becomes active.
    /// </summary>
    protected IEnumerator Croutine()
    {
        this.mIsFinishedPerformanceAll = true;
        foreach (ResultRepetitionEgg current in this.mEggItems)
        {
            if (!current.isFinishedPerformance)
            {
                current.isFinishedPerformance = true;
                yield return new WaitForSeconds(0.125f);
                if (current.data.win_flag > 0)
                {
                    current.GetComponent<Animator>().Play("Action_02");
                    globalObject.soundManager.PlaySE("egg_crack", false);
                }
                else
                {
                    current.GetComponent<Animator>().Play("Action_01");
                    globalObject.soundManager.PlaySE("egg_crack", false);
                }
                while (!current.popOpenTriger.activeSelf)
                {
                    yield return null;
                }
                // Skip mode stops only for winning items without kirakira. Normal mode stops after
                // every egg. Either way, the popup's OnTapOK restarts this coroutine.
                if (this.mIsSkipMode)
                {
                    if (current.data.sub_item_value <= 0 && current.data.win_flag > 0)
                    {
                        this.WinPopupOpen(current.data);
                        this.mIsFinishedPerformanceAll = false;
                        break;
                    }
                }
                else
                {
                    this.WinPopupOpen(current.data);
                    this.mIsFinishedPerformanceAll = false;
                    break;
                }
            }
        }
        // Waits one frame, then polls the last egg's base-layer state until normalizedTime reaches
        // 1. Only then are Next shown and Skip hidden.
        if (this.mIsFinishedPerformanceAll)
        {
            ResultRepetitionEgg last = this.mEggItems[this.mEggItems.Count - 1];
            yield return null;
            Animator anim = last.GetComponent<Animator>();
            while (true)
            {
                AnimatorStateInfo info = anim.GetCurrentAnimatorStateInfo(0);
                if (info.normalizedTime >= 1f)
                {
                    break;
                }
                yield return null;
            }
            Common.GoFindChild(base.gameObject, "TransformObject/Buttons/ButtonNext").SetActive(true);
            Common.GoFindChild(base.gameObject, "TransformObject/Buttons/ButtonSkip").SetActive(false);
        }
        yield return null;
        yield break;
    }

    /// <summary>
    /// Called from a child result popup's Skip. Hides this popup's Skip button, because skip mode
    /// stays on for the rest of the run.
    /// </summary>
    public void SetSkipMode()
    {
        this.mIsSkipMode = true;
        Common.GoFindChild(base.gameObject, "TransformObject/Buttons/ButtonSkip").SetActive(false);
    }
    public override void FinishOpen()
    {
        base.FinishOpen();
        this.StartAnimation();
    }

    public void StartAnimation()
    {
        base.StartCoroutine(this.Croutine());
    }

    /// <summary>
    /// The child popup gets no continue and no advertising, so its OK always takes its REPETITION
    /// close path or closes. It gets StartAnimation as its OnTapOK and this popup as its parent,
    /// which enables its Skip button.
    /// </summary>
    private void WinPopupOpen(GachaTypes.GachaResultData.Item item)
    {
        GameObject gameObject = Resources.Load<PopupGachaResult>("Panels/PopupGachaResult").OpenByChildAndGetInstance();
        gameObject.GetComponent<PopupGachaResult>().Init(this.mManager, item, false, false, new PopupGachaResult.OnTapOK(this.StartAnimation), this);
    }

    /// <summary>
    /// Same choice order as a single result: a pending advert closes first, then continue if
    /// affordable, then a plain close. The continue popup gets base.Close.
    /// </summary>
    public void OnClickClose()
    {
        Common.GoFindChild(base.gameObject, "TransformObject/Buttons/ButtonNext").SetActive(false);
        if (this.mResult.advertising && this.mManager.CheckAdvertise())
        {
            this.Close();
        }
        else if (this.m_bCanContinue)
        {
            GameObject gameObject = Resources.Load<PopupGachaContinue>("Panels/PopupGachaContinue").OpenByChildAndGetInstance();
            gameObject.GetComponent<PopupGachaContinue>().Init(this.mManager, new PopupGachaContinue.OnClose(base.Close));
        }
        else
        {
            this.Close();
        }
    }

    public override void Close()
    {
        base.Close();
    }

    /// <summary>
    /// Ending the performance on destroy covers every close path above.
    /// </summary>
    public override void DestroySelf()
    {
        base.DestroySelf();
        this.mManager.FinishPerformance();
    }
}
