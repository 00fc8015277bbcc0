/*
 * Finds its grid, background collider, sprite and scroll view under fixed child paths on first use
 * and keeps them. Each frame it turns scrolling on only when the grid has more than eight
 * children. While the manager reports moving, it widens the background box collider to a very
 * large width. Otherwise it restores the width captured in Start.
 */
using UnityEngine;

public class FoodPanel : MonoBehaviour
{
	private const float MOVING_COLLIDER_WIDTH = 10000;
	private const int SCROLL_ENABLE_NUM = 8;
	
	private UIGrid mGrid = null;
	private Collider mPanelCollider = null;
	private BoxCollider mPanelBoxCollider = null;
	private UISprite mPanelSprite = null;
	private UIScrollView mUIScrollView = null;
	
	private UIGrid grid
	{
		get
		{
			if(null == mGrid)
			{
				mGrid = transform.FindChild("Pivot/Panel/Grid").GetComponent<UIGrid>();
			}
			return mGrid;
		}
	}
	
	private Collider panelCollider
	{
		get
		{
			if(null == mPanelCollider)
			{
				mPanelCollider = transform.FindChild("Pivot/BG").GetComponent<Collider>();
			}
			return mPanelCollider;
		}
	}
	
	private BoxCollider panelBoxCollider
	{
		get
		{
			if(null == mPanelBoxCollider)
			{
				mPanelBoxCollider = transform.FindChild("Pivot/BG").GetComponent<BoxCollider>();
			}
			return mPanelBoxCollider;
		}
	}
	
	private UISprite panelSprite
	{
		get
		{
			if(null == mPanelSprite)
			{
				mPanelSprite = transform.FindChild("Pivot/BG").GetComponent<UISprite>();
			}
			return mPanelSprite;
		}
	}
	
	public UIGrid GetGrid()
	{
		return grid;
	}
	
	public Collider GetCollider()
	{
		return panelCollider;
	}
	
	private UIScrollView uiScrollView
	{
		get
		{
			if(null == mUIScrollView)
			{
				mUIScrollView = transform.FindChild("Pivot/Panel").GetComponent<UIScrollView>();
			}
			return mUIScrollView;
		}
	}
	
	// Initialize
	private void Start()
	{
		// Keeps the width set in the scene, so Update can restore it after a move ends.
		mDefaultScrollColliderWidth = panelBoxCollider.size.x;
	}

	private float mDefaultScrollColliderWidth;
	private void Update()
	{
		// For example, 8 children leave scrolling off and 9 turn it on.
		uiScrollView.enabled = (SCROLL_ENABLE_NUM < grid.transform.childCount);
	
		if(LunchBoxManager.GetInstance().isMoving)
		{
			// Only the width changes; the height is carried over on every frame.
			panelBoxCollider.size = new Vector2(MOVING_COLLIDER_WIDTH, panelBoxCollider.size.y);
		}else
		{
			panelBoxCollider.size = new Vector2(mDefaultScrollColliderWidth, panelBoxCollider.size.y);
		}
	}
}
