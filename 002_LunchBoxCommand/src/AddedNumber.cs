/*
 * Shows a signed number label that drifts upward and fades out, then deactivates itself. Emit
 * resets the pooled object and sets its lifetime, and Update moves and fades it each frame until
 * that lifetime ends.
 */
using UnityEngine;

public class AddedNumber : MonoBehaviour
{
    private UILabel _label;

    private float colorTranspency;

    private float timeOfDeath;

    private float movePerFrame;

    private UILabel label
    {
        get
        {
            if (this._label == null)
            {
                this._label = base.GetComponent<UILabel>();
            }
            return this._label;
        }
    }

    /// <summary>
    /// Sets the start position 80 units below the parent plus offsetY, full opacity, and the text,
    /// with "+" only for zero or positive numbers. It also spreads a 72-unit rise over the
    /// lifetime: at targetFrameRate 60 and time 1, movePerFrame is 72 / 60 = 1.2 units per frame.
    /// </summary>
    public void Emit(int _number, float offsetY, float time, int depth)
    {
        base.transform.localScale = new Vector3(1f, 1f, 1f);
        base.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
        base.transform.localPosition = new Vector3(0f, -80f + offsetY, 0f);
        this.label.color = new Color(this.label.color.r, this.label.color.g, this.label.color.b, 1f);
        this.colorTranspency = 1f;
        this.timeOfDeath = Time.time + time;
        this.label.depth = depth;
        this.label.text = ((_number >= 0) ? "+" : string.Empty) + _number;
        this.movePerFrame = 72f / (Application.targetFrameRate * time);
    }

    private void Update()
    {
        base.transform.localPosition = new Vector3(base.transform.localPosition.x, base.transform.localPosition.y + this.movePerFrame, 0f);
        float timeLeft = this.timeOfDeath - Time.time;
        // Fades only during the last quarter second. For example, 0.1 s left gives alpha 0.4, and
        // a negative time left is clamped to 0.
        if (timeLeft < 0.25f)
        {
            this.colorTranspency = timeLeft / 0.25f;
            this.colorTranspency = ((this.colorTranspency <= 0f) ? 0f : this.colorTranspency);
        }
        this.label.color = new Color(this.label.color.r, this.label.color.g, this.label.color.b, this.colorTranspency);
        if (Time.time > this.timeOfDeath)
        {
            base.gameObject.SetActive(false);
        }
    }
}
