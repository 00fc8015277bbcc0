/*
 * Slides the dust box between two heights, depending on whether the manager reports moving.
 */
using UnityEngine;

public class LunchBoxDustBox : MonoBehaviour
{
	private LunchBoxManager mLunchBoxManager = null;
	private UISprite mSprite = null;
	
	private LunchBoxManager lunchBoxManager
	{
		get
		{
			if(null == mLunchBoxManager)
			{
				mLunchBoxManager = GameObject.Find("LunchBoxManager").GetComponent<LunchBoxManager>();
			}
			return mLunchBoxManager;
		}
	}
	
	private UISprite sprite
	{
		get
		{
			if(null == mSprite)
			{
				mSprite = gameObject.GetComponent<UISprite>();
			}
			return mSprite;
		}
	}
	
	[SerializeField]
	public Vector3 dustUpPosY;
	
	[SerializeField]
	public Vector3 dustDownPosY;
	
	public float moveScale;
	
	[SerializeField]
	private float moveSpeed = 1.0f;
	
	private void Update()
	{
		if(lunchBoxManager.isMoving)
		{
			// A moveSpeed of 1 makes a full slide take one second.
			moveScale += Time.deltaTime * moveSpeed;
		}else
		{
			moveScale -= Time.deltaTime * moveSpeed;
		}
		// The clamp keeps the lerp between the two positions: 0 means up and 1 means down.
		moveScale = Mathf.Clamp(moveScale, 0.0f, 1.0f);
		
		// Only the y values of the two vectors are used; x and z are always zero.
		transform.localPosition = new Vector3(0, Mathf.Lerp(dustUpPosY.y, dustDownPosY.y, moveScale));
	}
}
