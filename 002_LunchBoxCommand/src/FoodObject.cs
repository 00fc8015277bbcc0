/*
 * A placeable lunchbox food. CreateSource builds a template from a list of sprites, and Init
 * copies a template's data into another instance and gathers that instance's sprites in depth
 * order. The setters store position, clamped scale and rotation both in fields and on the
 * transform. Trigger callbacks track whether the food is outside the collider tagged
 * LunchBoxCollider, and presses go to LunchBoxManager.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class FoodObject : MonoBehaviour
{
	[System.Serializable]
	public class FoodData
	{
		[SerializeField]
		public int id;
		[SerializeField]
		public DataLunchBox.eLUNCHBOX_TYPE type;
		[SerializeField]
		public DataLunchBox.eLUNCHBOX_CATEGORY category;

		[SerializeField]
		public Vector2 pixelRect = Vector2.zero;

		[SerializeField]
		public float ScaleMin = 0.0f;
		[SerializeField]
		public float ScaleMax = 0.0f;
		[SerializeField]
		public float ScaleDef = 0.0f;

		[SerializeField]
		public int depth = 0;

		public Vector2 Position;
		public float Scale;
		public float Rotation;

		/// <summary>
		/// MemberwiseClone is enough here because every field is a value type, so the copy shares
		/// nothing with the source.
		/// </summary>
		public FoodData Clone()
		{
			return this.MemberwiseClone() as FoodData;
		}
	}


	public FoodData					mFoodData;
	public List<UISprite>			mSprites = null;

	public Vector2 mPosition;
	public float mScale;
	public float mRotation;

	[SerializeField]
	bool isOut;

	public int mInstanceId;


	// Update is called once per frame
	void Update()
	{

	}

	/// <summary>
	/// NOTE : 生成時にコールされる.
	/// </summary>
	public void CreateSource(int id, int type, int category, float scaleDef, float scaleMin, float scaleMax, List<UISprite> sprites)
	{
		this.mFoodData = new FoodData();
		this.mFoodData.id = id;
		this.mFoodData.type = (DataLunchBox.eLUNCHBOX_TYPE)type;
		this.mFoodData.category = (DataLunchBox.eLUNCHBOX_CATEGORY)category;

		if(sprites.Count > 0 )
		{
			int w = 0;
			int h = 0;
			int layer = 0;
			foreach(UISprite sprite in sprites)
			{
				// Each sprite is reparented and centred, and depths run 0, 1, 2 in list order;
				// Init(FoodObject) later relies on this order.
				sprite.transform.parent = this.gameObject.transform;
				sprite.transform.localScale = Vector3.one;
				sprite.transform.localPosition = Vector3.zero;
				sprite.depth = layer;
				if (w < sprite.width) w = sprite.width;
				if (h < sprite.height) h = sprite.height;
				layer++;
			}
			// The rect is the largest width and the largest height over all sprites, e.g. sprites
			// of 120x80 and 100x140 give 120x140.
			this.mFoodData.pixelRect.x = w;
			this.mFoodData.pixelRect.y = h;
			this.mFoodData.ScaleMin = scaleMin;
			this.mFoodData.ScaleMax = scaleMax;
			this.mFoodData.ScaleDef = scaleDef;

			// MEMO : コレクターセッティング.
			BoxCollider boxCollider = this.gameObject.GetComponent<BoxCollider>();

			if (boxCollider != null)
			{
				// The Vector2 is widened to a Vector3 with z = 0.
				boxCollider.size = this.mFoodData.pixelRect;
			}
	

			this.mSprites = sprites;
		}
		else
		{
			Debug.LogError("スプライトが読み込めてないよ！");
		}
	}

	public void Init(FoodObject source)
	{
		this.mFoodData = source.mFoodData.Clone();

		UISprite[] sprites = this.gameObject.GetComponentsInChildren<UISprite>(true);
        this.mSprites = new List<UISprite>();
		// For each depth i = 0, 1, ... it adds the first sprite with that depth, so sprites end up
		// ordered by depth and any depth value that is absent is skipped.
		for (int i = 0; i < sprites.Length; i++)
		{
			foreach (UISprite sprite in sprites)
			{
				if (sprite.depth == i)
				{
					mSprites.Add(sprite);
					break;
				}
			}
		}
	}

	public void Init(LunchBoxSaveData.FoodDataRecord record)
	{
	}

    public int SetDepth(int depth)
	{
		// Gives the sprites consecutive depths and returns the next free one, e.g. depth 10 with
		// three sprites sets 10, 11, 12 and returns 13.
		this.mFoodData.depth = depth;
        foreach (UISprite s in this.mSprites)
		{
            s.depth = depth;
			depth++;
		}
		return depth;
	}
	public int GetDepth()
	{
		return this.mFoodData.depth;
	}

	public void OnPress(bool isDown)
	{
		LunchBoxManager.GetInstance().OnPressFoodObject(this, isDown);
	}

	public Vector2 GetPixelRect()
	{
		Vector2 pixelRect = this.mFoodData.pixelRect;
		// Scales the raw rect by the local scale, e.g. 100x80 at scale 0.5 gives 50x40.
		return new Vector2(pixelRect.x * transform.localScale.x, pixelRect.y * transform.localScale.y);
	}

	public Vector2 GetRawPixelRect()
	{
		return this.mFoodData.pixelRect;
	}

	public int GetSpriteNum()
	{
		return this.mSprites.Count;
	}

	public void SetPosition(Vector2 position)
	{
		this.mPosition = position;
		// Sets the world position, not localPosition.
		this.transform.position = position;
	}

	public void SetScale(float scale)
	{
		// Clamps the scale to ScaleMin..ScaleMax, e.g. 3 with a max of 2 becomes 2. The min check
		// runs last, so it wins if min exceeds max.
		if (scale > this.mFoodData.ScaleMax)
		{
			scale = this.mFoodData.ScaleMax;
		}
		if (scale < this.mFoodData.ScaleMin)
		{
			scale = this.mFoodData.ScaleMin;
		}
		this.mScale = scale;
		this.gameObject.transform.localScale = new Vector3(scale, scale, 1.0f);
	}

	public void SetRotation(float rotation)
	{
		this.mRotation = rotation;
		this.transform.localRotation = Quaternion.Euler(0, 0, rotation);
	}
	
	public bool IsOut()
	{
		return isOut;
	}

	public void SetIsOut(bool flg)
	{
		isOut = flg;
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.tag != "LunchBoxCollider")
		{
			return;
		}

		isOut = false;
	}
	void OnTriggerStay(Collider other)
	{
		if (other.tag != "LunchBoxCollider")
			return;
		isOut = false;
	}
	void OnTriggerExit(Collider other)
	{
		if (other.tag != "LunchBoxCollider")
			return;
		isOut = true;
	}


}
