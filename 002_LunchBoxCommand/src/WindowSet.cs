/*
 * Plays the animator state that matches the current time of day: "WindowMorning1", "Daytime1" or
 * "Night1". This happens in Start, on each re-enable after Start, and when the app resumes. The
 * zone is kept in currentTimeZone, which the inspector shows because it is serialized.
 */
using UnityEngine;

public class WindowSet : MonoBehaviour
{

    private Animator mWindowAnimator;

    [SerializeField]
    GDUtillity.eTimeZone currentTimeZone;

    private bool isInitialized = false;

    public WindowSet()
    {

    }

    private Animator windowAnimator
    {
        get
        {
            if (mWindowAnimator == null)
            {
                mWindowAnimator = GetComponent<Animator>();
            }

            return mWindowAnimator;
        }
    }

    void OnEnable()
    {
        // OnEnable runs before Start on the first activation; this check leaves that first call to
        // Start.
        if ( !isInitialized ) return;
        SetTimeZone();
    }

    //リジューム時にスプライトを再度セットする。
    void OnApplicationPause(bool is_pause)
    {
        if (is_pause) return;
        SetTimeZone();
    }

    void Start()
    {
        SetTimeZone();
        isInitialized = true;
    }

    private void SetTimeZone()
    {
        // A zone outside the three cases logs an error and leaves the animator in its current
        // state.
        currentTimeZone = GDUtillity.GetTimeZone();
        switch (currentTimeZone)
        {
            case GDUtillity.eTimeZone.MORNING:
                windowAnimator.Play("WindowMorning1");
                break;
            case GDUtillity.eTimeZone.DAYTIME:
                windowAnimator.Play("Daytime1");
                break;
            case GDUtillity.eTimeZone.NIGHT:
                windowAnimator.Play("Night1");
                break;
            default:
                Debug.LogError("WindowSet:ありえないタイムゾーン");
                break;
        }
    }

    //MoveControllerからコールされる.
    public void FinishChange()
    {
    }
}
