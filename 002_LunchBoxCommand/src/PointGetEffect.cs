/*
 * Shows a "+" point label and is destroyed by Delete. The first Init writes "+value" and sets
 * scale 1. The second writes "+valueGC", reparents under the given object while keeping the local
 * position, sets scale 1, and adds that scale of (1,1,1) to both ends of its TweenPosition.
 */
using UnityEngine;

public class PointGetEffect : MonoBehaviour
{

    private UILabel mPointLabel;

    private UILabel pointLabel
    {
        get
        {
            if (mPointLabel == null)
            {
                mPointLabel = GetComponent<UILabel>();
            }

            return mPointLabel;
        }
    }

    public void Delete()
    {
        Destroy(gameObject);
    }

    public void Init(int value)
    {
        //減らす方のエフェクトの処理を流用している部分がある
        pointLabel.text = "+" + value;
        Vector3 pos = transform.localPosition;
        transform.localPosition = pos;
		transform.localScale = Vector3.one;
    }
    public void Init(int value, GameObject parent, Vector3 localPos)
    {
        pointLabel.text = "+" + value + "GC";
        Vector3 pos = transform.localPosition;
        transform.parent = parent.transform;
        transform.localPosition = pos;
        transform.localScale = Vector3.one;
        TweenPosition tp = gameObject.GetComponent<TweenPosition>();
        tp.from += transform.localScale;
        tp.to += transform.localScale;
    }
}
