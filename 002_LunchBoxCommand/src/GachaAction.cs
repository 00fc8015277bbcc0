/*
 * Runs the capsule-machine press animation for a gacha result. Init loads the current course's
 * action prefab and wires a GachaActionCollider to it. It also creates one rising egg per result
 * item. Pressing plays the handle animation and releasing plays the push-out. Update then waits
 * for the egg holder to become active, starts every egg, and hands the result to
 * GachaManager.PlayGachaAnim once all have finished.
 */
using System.Collections.Generic;
using UnityEngine;

public class GachaAction : GMonoBehaviour {
    private Animator mAnimator;
    private GachaManager mManager;
    /// <summary>
    /// Starts at INVALID, the enum's first value, until OnPress sets PUSH or PUSH_OUT.
    /// </summary>
    private eState mEState;
    private GachaTypes.GachaResultData mResultdata;
    private List<GachaActionRisingItem> mRisingObjects;
    private GameObject mEggAttach;
    private GameObject mActionItem;
    
    private enum eState{
        INVALID,
        IDLE,
        PUSH,
        PUSH_OUT,
        EGG_RISING,
        FINISH,
    }
    
    // Use this for initialization
    public void Init(GachaTypes.GachaResultData resultData, GachaManager manager) {
        mManager = manager;
        mResultdata = resultData;

        // The bundle name depends on the course entry, so every asset below comes from that
        // course's bundle.
        string abName = "Gacha/GachaAction/GachaAction_" + mManager.GetCurrentCourse().entry;
        mActionItem = ABLoader.Load<GameObject>(abName, "GachaActionItem");
        PlaySEinAB.SetAbName(mActionItem, abName);
        Common.GoSetParent(mActionItem, gameObject);
        mActionItem.SetActive(true);
        mAnimator = mActionItem.GetComponent<Animator>();
        
        GameObject collider = Common.GoFindChild(mActionItem, "PonCollider");
        GachaActionCollider button = collider.AddComponent<GachaActionCollider>();
        button.Init(this);
        
        mEggAttach = Common.GoFindChild(mActionItem, "EggAttach");
        mRisingObjects = new List<GachaActionRisingItem>();
        int idx = 0;
        foreach (GachaTypes.GachaResultData.Item item in resultData.items)
        {
            // egg_color picks the prefab; for example, color 3 loads "RisingItem03".
            GameObject eggItem = ABLoader.Load<GameObject>(abName, "RisingItem" + item.egg_color.ToString("D02"));
            PlaySEinAB.SetAbName(eggItem, abName);
            eggItem.name = "RisingItem";
            Common.GoSetParent(eggItem, mEggAttach);
            GachaActionRisingItem eggComponet = eggItem.AddComponent<GachaActionRisingItem>();
            // The animation id cycles through 1 to 5, and the delay grows by 0.15 s per egg. For
            // example, idx 6 gives animation 2 with a 0.9 s delay.
            eggComponet.Init(idx % 5 + 1, 0.15f * idx);
            mRisingObjects.Add(eggComponet);
            idx++;
        }

    }

    public void OnPress(bool isPress)
    {
        if (isPress)
        {
            mAnimator.Play("GachaActionPushHandle");
            mEState = eState.PUSH;
        }
        else
        {
            mAnimator.Play("GachaActionPushOut");
            mEState = eState.PUSH_OUT;
        }
    }

    // Update is called once per frame
    void Update () {
        if (mEState == eState.PUSH_OUT)
        {
            // Eggs are started only once EggAttach is active, so they do not play before the
            // holder is visible.
            if (mEggAttach.activeSelf)
            {
                mEState = eState.EGG_RISING;
                foreach (GachaActionRisingItem item in mRisingObjects)
                {
                    item.Play();
                }
            }
        }
        else if (mEState == eState.EGG_RISING)
        {
            bool isFinishAll = true;
            foreach (GachaActionRisingItem item in mRisingObjects)
            {
                if (!item.IsPlayFinish())
                {
                    isFinishAll = false;
                    break;
                }
            }
            
            if (isFinishAll)
            {
                mEState = eState.FINISH;
                mManager.PlayGachaAnim(mResultdata);
            }
            else
            {
                // While eggs are still rising, the loop animation is played only when there is
                // more than one egg.
                if (mRisingObjects.Count > 1)
                {
                    mAnimator.Play("GachaActionLoop");
                }
            }
        }
    }

    /// <summary>
    /// Removes every child, including the action prefab and its eggs, and returns to IDLE.
    /// mRisingObjects is not cleared here.
    /// </summary>
    public void DestroyActionItem()
    {
        Common.GoKillChild(gameObject);
        mEState = eState.IDLE;
        mManager = null;
        mAnimator = null;
        mActionItem = null;
    }
}
