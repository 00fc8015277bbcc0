/*
 * Writes an averaged frame rate to the UILabel on the same object about once per second.
 */
using UnityEngine;

public class DebugFPS : MonoBehaviour
{
	private UILabel mLabel;
	private UILabel label
	{
		get
		{
			if (this.mLabel == null)
			{
				this.mLabel = base.GetComponent<UILabel>();
			}
			return this.mLabel;
		}
	}

	float updateInterval;
	private float timeCounter;
	private float timer;
	private float frameRate;
	private int numFrame;

	void Awake()
	{
		this.updateInterval = 1;
		this.numFrame = 0;
		this.timeCounter = this.updateInterval;
		this.timer = 0;
		this.frameRate = 0;
	}

	void Update()
	{
		this.timeCounter -= Time.deltaTime;
		// Adds this frame's rate scaled by timeScale. For example, about 60 frames at deltaTime
		// 1/60 and timeScale 1 sum to 3600, and 3600 / 60 shows FPS:60.
		this.timer += Time.timeScale / Time.deltaTime;
		this.numFrame++;

		if (this.timeCounter < 0)
		{
			this.frameRate = this.timer / this.numFrame;
			this.label.text = "FPS:" + this.frameRate;
			this.numFrame = 0;
			this.timer = 0;
			this.timeCounter = this.updateInterval;
		}
	}
}
