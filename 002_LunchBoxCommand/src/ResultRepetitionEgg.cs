/*
 * Marks a grid egg with its result item and whether it has played. The result popup is opened once
 * its PopupTrigger child turns active.
 */
using UnityEngine;

public class ResultRepetitionEgg : MonoBehaviour
{
    private GameObject mPopOpenTriger;

    public bool isFinishedPerformance;

    public GachaTypes.GachaResultData.Item data;

    /// <summary>
    /// Cached after the first lookup. Polled by the repetition coroutine until active.
    /// </summary>
    public GameObject popOpenTriger
    {
        get
        {
            if (this.mPopOpenTriger == null)
            {
                this.mPopOpenTriger = Common.GoFindChild(base.gameObject, "PopupTrigger");
            }
            return this.mPopOpenTriger;
        }
    }
}
