/*
 * Runs the lunch-box editing scene. It loads food definitions, keeps hidden template objects, and
 * clones them into placed objects that the user drags from icon panels, then moves, rotates,
 * scales, stacks or drops into the dust box. Placed objects live in foodObjects, whose list order
 * follows drawing depth. Each change goes on the LunchBoxUndo stack as a LunchBoxCommand, and icon
 * stock goes down on placement and back up on deletion. Init must run first, since it publishes
 * the singleton and restores the saved box through Load; Update then drives dragging and the
 * rotate/scale handle, and Finish saves.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class LunchBoxManager : GMonoBehaviour {
	/// <summary>
	/// Set only in Init and cleared in Finish, so GetInstance returns null outside that window.
	/// </summary>
	private static LunchBoxManager sInstance = null;
	public static LunchBoxManager GetInstance() {
		return sInstance;
	}
	/// <summary>
	/// Resources paths, loaded lazily by the cached properties below and then reused.
	/// </summary>
	private const string FOOD_OBJECT_PREFAB_PATH = "Scenes/LunchBox/FoodObject";
	private const string FOOD_SPRITE_PREFAB_PATH = "Scenes/LunchBox/FoodSprite";
	private const string FOOD_ICON_PREFAB_PATH = "Scenes/LunchBox/FoodIcon";
	private const string BOX_ICON_PREFAB_PATH = "Scenes/LunchBox/BoxIcon";

	public const string FOOD_ATLAS_PATH = "Atlas/LunchBox";

	//グデパネル とか
	private const string GUDE_PANEL = "GudePanel";
	private const string FOOD_PANEL = "FoodPanel";
	private const string BOX_PANEL = "BoxPanel";

	private const string LUNCHBOX_OBJECT = "LunchBox";
	private const string OPERATION_BUTTON = "OperationPanel/Button";

	/// <summary>
	/// Depth of the bottom placed object. Each object then takes as many depth values as it has
	/// sprites (see SortFoodObjectsByGetDepth).
	/// </summary>
	private const int FOOD_OBJECT_DEPTH_START = 10;
	/// <summary>
	/// AddFoodObject evicts the oldest template only when the list already holds more than 15, so
	/// after adding the new template the list can hold 16.
	/// </summary>
	private const int FOOD_OBJECT_CHACHE = 15;
	/// <summary>
	/// 世界座標での移動制限上部
	/// </summary>
	private const float UPPER_MOVE_LIMIT_WORLD = 1f;

	/// <summary>
	/// 世界座標での移動制限下部
	/// </summary>
	private const float BOTTOM_MOVE_LIMIT_WORLD = -0.63f;

	/// <summary>
	/// Compared with the selected object's local y on release; above this value the object is
	/// deleted just as if it were dropped on the dust box.
	/// </summary>
	public const float DUST_LIMIT_UPPER = 460f;

	/// <summary>
	/// Chooses which definitions initPlacement turns into icons. UNKNOWN takes all of them,
	/// GUDE_PANEL takes GUDETAMA and STAMP, FOOD_PANEL takes OKAZU and SWEETS, and BOX_PANEL takes
	/// LUNCHBOX.
	/// </summary>
	enum ePlacementType {
		UNKNOWN = 0,			// すべて

		GUDE_PANEL,				// グデパネル
		FOOD_PANEL,				// 食べ物パネル
		BOX_PANEL,				// 弁当箱パネル

	}

	/// <summary>
	/// Fetched from DataLunchBox the first time AddFoodObject or initPlacement needs it, then
	/// reused.
	/// </summary>
	private List<DataLunchBox.Data> mObjectDatas = null;

	private GameObject mFoodObjectBase = null;
	/// <summary>
	/// Each lazy property finds or loads its object on first access and caches it. The FindChild
	/// lookups need the named child to exist under this transform.
	/// </summary>
	private GameObject foodObjectBase {
		get {
			if(mFoodObjectBase == null) {
				mFoodObjectBase = Resources.Load(FOOD_OBJECT_PREFAB_PATH) as GameObject;
			}
			return mFoodObjectBase;
		}
	}
	private GameObject mFoodObjectSpriteBase = null;
	private GameObject foodObjectSpriteBase {
		get {
			if (mFoodObjectSpriteBase == null) {
				mFoodObjectSpriteBase = Resources.Load(FOOD_SPRITE_PREFAB_PATH) as GameObject;
			}
			return mFoodObjectSpriteBase;
		}
	}

	private GameObject mFoodIconBase = null;
	private GameObject foodIconBase {
		get {
			if(mFoodIconBase == null) {
				mFoodIconBase = Resources.Load(FOOD_ICON_PREFAB_PATH) as GameObject;
			}
			return mFoodIconBase;
		}
	}

	private GameObject mBoxIconBase = null;
	private GameObject boxIconBase {
		get {
			if(mBoxIconBase == null) {
				mBoxIconBase = Resources.Load(BOX_ICON_PREFAB_PATH) as GameObject;
			}
			return mBoxIconBase;
		}
	}
	private GameObject mFoodObjectSourcesParent = null;
	private GameObject foodObjectSourcesParent {
		get {
			if(mFoodObjectSourcesParent == null) {
				mFoodObjectSourcesParent = transform.FindChild("FoodObjectSourcesParent").gameObject;
			}
			return mFoodObjectSourcesParent;
		}
	}

	private GameObject mFoodObjectParent = null;
	private GameObject foodObjectParent {
		get {
			if(mFoodObjectParent == null) {
				mFoodObjectParent = transform.FindChild("FoodObjectParent").gameObject;
			}
			return mFoodObjectParent;
		}
	}

	private GameObject mLunchBox = null;
	private GameObject lunchBoxObject {
		get {
			if (mLunchBox == null) {
				mLunchBox = transform.FindChild(LUNCHBOX_OBJECT).gameObject;
			}
			return mLunchBox;
		}
	}

	private OperationPanel mOperationPanel = null;
	private OperationPanel operationPanel {
		get {
			if(mOperationPanel == null) {
				mOperationPanel = transform.FindChild("OperationPanel").gameObject.GetComponent<OperationPanel>();
			}
			return mOperationPanel;
		}
	}

	private GameObject mOperationPanelButton = null;
	private GameObject operationPanelButton {
		get {
			if(mOperationPanelButton == null) {
				mOperationPanelButton = transform.FindChild(OPERATION_BUTTON).gameObject;
			}
			return mOperationPanelButton;
		}
	}

	private Collider mDustboxCollider = null;
	private Collider dustboxCollider {
		get {
			if(mDustboxCollider == null) {
				mDustboxCollider = dustBox.GetComponent<Collider>();
			}
			return mDustboxCollider;
		}
	}

	private LunchBoxDustBox mDustBox = null;
	public LunchBoxDustBox dustBox
	{
		get
		{
			if(mDustBox == null)
			{
				mDustBox = transform.FindChild("DustPanel/Dustbox").GetComponent<LunchBoxDustBox>();
			}
			return mDustBox;
		}
	}

	private FoodPanel mGudePanel = null;
	private FoodPanel gudePanel {
		get {
			if (mGudePanel == null) {
				mGudePanel = transform.FindChild(GUDE_PANEL).gameObject.GetComponent<FoodPanel>();
			}
			return mGudePanel;
		}
	}

	private FoodPanel mFoodPanel = null;
	private FoodPanel foodPanel {
		get {
			if(mFoodPanel == null) {
				mFoodPanel = transform.FindChild(FOOD_PANEL).gameObject.GetComponent<FoodPanel>();
			}
			return mFoodPanel;
		}
	}

	private FoodPanel mBoxPanel = null;
	private FoodPanel boxPanel {
		get {
			if (mBoxPanel == null) {
				mBoxPanel = transform.FindChild(BOX_PANEL).gameObject.GetComponent<FoodPanel>();
			}
			return mBoxPanel;
		}
	}

	private CaptureScreen mCaptureScreen = null;
	public CaptureScreen captureScreen {
		get {
			if(mCaptureScreen == null) {
				mCaptureScreen = transform.FindChild("CaptureScreen").GetComponent<CaptureScreen>();
			}
			return mCaptureScreen;
		}
	}

	/// <summary>
	/// Hidden templates in creation order; the first node is the oldest and is the one evicted.
	/// </summary>
	private LinkedList<FoodObject> mFoodObjectSources = null;
	private LinkedList<FoodObject> foodObjectSources {
		get {
			if (mFoodObjectSources == null) {
				mFoodObjectSources = new LinkedList<FoodObject>();
			}
			return mFoodObjectSources;
		}
	}

	/// <summary>
	/// Placed objects. After each renumbering they are in depth order, so the last element is the
	/// topmost one.
	/// </summary>
	[SerializeField]
	private List<FoodObject> mFoodObjects = null;
	public List<FoodObject> foodObjects {
		get {
			if (mFoodObjects == null) {
				mFoodObjects = new List<FoodObject>();
			}
			return mFoodObjects;
		}
	}

	/// <summary>
	/// Holds only non-box icons, because CreateFoodIcon does not register BoxIcons here; the stock
	/// updates below therefore never touch box icons.
	/// </summary>
	private List<FoodIcon> mFoodIcons = null;
	private List<FoodIcon> foodIcons {
		get {
			if(mFoodIcons == null) {
				mFoodIcons = new List<FoodIcon>();
			}
			return mFoodIcons;
		}
	}


	private LunchBoxButtonUI mLunchBoxTopUI = null;
	private LunchBoxButtonUI lunchboxTopButtonUI
	{
		get
		{
			if (mLunchBoxTopUI == null)
			{
				mLunchBoxTopUI = Common.ComponentFindChild<LunchBoxButtonUI>(gameObject, "LunchBoxTopUI");
			}
			return mLunchBoxTopUI;
		}
	}

	private GameObject mButtonUI = null;
	private GameObject buttonUI
	{
		get
		{
			if(mButtonUI == null)
			{
				mButtonUI = transform.FindChild("ButtonUIPanel").gameObject;
			}
			return mButtonUI;
		}
	}

	/// <summary>
	/// Shows or hides the top button UI, dust box, count label, button panel and undo control as
	/// one group; OnClickButtonHelp hides them before changing scene.
	/// </summary>
	public void SetActiveLunchBoxUI(bool active)
	{
		lunchboxTopButtonUI.gameObject.SetActive(active);
		dustBox.gameObject.SetActive(active);
		labelObjectCount.gameObject.SetActive(active);
		buttonUI.gameObject.SetActive(active);
		undo.gameObject.SetActive(active);
	}
	private LunchBoxLabelObjectCount mLabelObjectCount = null;
	public LunchBoxLabelObjectCount labelObjectCount
	{
		get
		{
			if(mLabelObjectCount == null)
			{
				mLabelObjectCount = transform.FindChild("CountObject").GetComponent<LunchBoxLabelObjectCount>();
			}
			return mLabelObjectCount;
		}
	}

	/// <summary>
	/// Highest number of placed objects. It is reloaded from the user data in Init and Refresh, and
	/// IsFoodObjectLimited compares the count against it.
	/// </summary>
	[SerializeField]
	private int mFoodObjectLimitNum = 0;
	public int foodObjectLimitNum {
		get {
			return mFoodObjectLimitNum;
		}
	}

	/// <summary>
	/// Set to the initial constant in Init, then replaced by SetSelectingBox when Load restores the
	/// saved box.
	/// </summary>
	private int mSelectingBoxId = 0;
	public int selectingBoxId {
		get {
			return mSelectingBoxId;
		}
	}

	/// <summary>
	/// The object that the operation panel follows and that drags move. SetSelectingFood(null)
	/// hides the panel but leaves this field as it is.
	/// </summary>
	private FoodObject mSelectingFood = null;

	private FoodIcon mSelectingIcon = null;
	/// <summary>
	/// True while an object or icon drag is in progress. Update calls TouchMove only then, and new
	/// presses on objects or icons are ignored while it is set.
	/// </summary>
	public bool isMoving = false;
	/// <summary>
	/// Captured at press time. TouchMove adds the total mouse movement since the press to the start
	/// position, instead of adding a delta each frame.
	/// </summary>
	private Vector3 moveStartPosition;
	private Vector3 moveStartMousePosition;
	private LunchBoxUndo mUndo = null;
	private LunchBoxUndo undo {
		get {
			if (mUndo == null) {
				mUndo = transform.GetComponentInChildren<LunchBoxUndo>();
			}
			return mUndo;
		}
	}

	/// <summary>
	/// Pre-incremented, so the first object gets id 1. It is never reset, so ids stay distinct
	/// across deletions and reloads.
	/// </summary>
	private int mFoodObjectInstanceNum = 0;

	/// <summary>
	/// mCatchState snapshots position, rotation and scale when a press starts. On release it
	/// becomes the before-state of a move or delete command, and mCatchInstanceId checks that the
	/// release concerns the same object.
	/// </summary>
	public bool mIsCatch = false;
	public int mCatchInstanceId = 0;
	public LunchBoxSaveData.FoodDataRecord mCatchState = new LunchBoxSaveData.FoodDataRecord();

	/// <summary>
	/// True while the rotate/scale handle is held; FoodObjectOperation works only then.
	/// </summary>
	private bool IsPressingOperationButton = false;

	/// <summary>
	/// Save does nothing while this is false.
	/// </summary>
	public bool mIsCanSave = true;		// 弁当箱のデータをセーブしても大丈夫か

	/// <summary>
	/// The icons of each panel are built once, on its first show; these flags prevent a second
	/// build.
	/// </summary>
	private bool isInitializedGude = false;
	private bool isInitializedFood = false;
	private bool isInitializedBox = false;

	public LunchBoxSaveData.Record lunchBoxRecord;

	/// <summary>
	/// Builds one hidden template. It adds a sprite for each non-empty sprite name (at most two)
	/// and divides the scales by 100, so a mDefScale of 150 becomes 1.5. It parents the template
	/// under the sources node, deactivates it and appends it as the newest cache entry.
	/// AddFoodObject clones placed objects from these templates.
	/// </summary>
	public FoodObject CreateFoodObjectInstance(DataLunchBox.Data data) {
		
		GameObject fo_go = (GameObject)Instantiate(foodObjectBase);

		List<UISprite> foodSprites = new List<UISprite>();

		if (!string.IsNullOrEmpty(data.mSpData.mSpriteName1)) {
			foodSprites.Add(CreateFoodSprite(data.mSpData.mSpriteName1, 0));
		}
		
		if (!string.IsNullOrEmpty(data.mSpData.mSpriteName2)) {
			foodSprites.Add(CreateFoodSprite(data.mSpData.mSpriteName2, 1));
		}
		
		FoodObject foodObject = fo_go.GetComponent<FoodObject>();

		foodObject.CreateSource(
			data.mId, 
			data.mType, 
			data.mCategory, 
			data.mDefScale / 100f,
			data.mMinScale / 100f,
			data.mMaxScale / 100f,
			foodSprites
		);

		fo_go.transform.parent = foodObjectSourcesParent.transform;
		fo_go.SetActive(false);

		foodObjectSources.AddLast(foodObject);

		return foodObject;
	}

	/// <summary>
	/// 描画用のFoodObject
	/// </summary>
	/// <param name="id"></param>
	public FoodObject AddFoodObject(int id, Vector2 position) {

		// ソースを取得
		FoodObject foodObjectSource = null;
		// Reuses a cached template with this id when there is one.
		foreach (FoodObject fo in foodObjectSources) {
			if (fo.mFoodData.id == id) {
				foodObjectSource = fo;
                break;
			}
		}

		// If no template is cached, one is created from the definitions, evicting the oldest
		// template first when the cache is over its limit.
		if (foodObjectSource == null) {
			if (mObjectDatas == null) {
				mObjectDatas = DataLunchBox.GetLunchBoxObjectDatas();
			}
			foreach (DataLunchBox.Data lunchBoxData in mObjectDatas) {		
				if (lunchBoxData.mId != id) {
					continue;
				}
				
				if (foodObjectSources.Count > FOOD_OBJECT_CHACHE) {
					DestroyObject(foodObjectSources.First.Value.gameObject);
					foodObjectSources.RemoveFirst();
				}
				foodObjectSource = CreateFoodObjectInstance(lunchBoxData);
				break;
			}
		}

		// The new object goes just above the current top. If the top object has depth 20 and 2
		// sprites, the new one gets 22. A JOIN object placed on a top object with the same type
		// and id instead shares its depth of 20, so the two draw as one stack.
		if (foodObjectSource.mFoodData.id == id) {

			// Depth取得
			int depth = FOOD_OBJECT_DEPTH_START;
			if (foodObjects.Count > 0) {
				FoodObject lastFoodObject = foodObjects[foodObjects.Count - 1];
				depth = lastFoodObject.GetDepth() + lastFoodObject.GetSpriteNum();

				// 着せ替えの場合
				if(foodObjectSource.mFoodData.type == DataLunchBox.eLUNCHBOX_TYPE.JOIN && 
				   foodObjectSource.mFoodData.type == lastFoodObject.mFoodData.type &&
				   lastFoodObject.mFoodData.id == foodObjectSource.mFoodData.id)
				{
					// 一個前のDepthを和合する
					depth = lastFoodObject.GetDepth();
				}

			}

			// Clones the template under the placed-object parent at the given world position, with
			// z set to 0.
			GameObject fo_go = (GameObject)Instantiate(foodObjectSource.gameObject);
			FoodObject fo = fo_go.GetComponent<FoodObject>();
			fo_go.transform.parent = foodObjectParent.transform;
			fo_go.transform.position = new Vector3(position.x,position.y,0);
			fo_go.transform.localScale = Vector3.one;

			// Init copies the template's data first, and the object is activated only after its
			// depth, scale and position are set.
			fo.Init(foodObjectSource);
			fo.SetDepth(depth);

			foodObjects.Add(fo);

			fo.SetScale(foodObjectSource.mFoodData.ScaleDef);
			fo.SetPosition(position);
			fo_go.SetActive(true);

			// 新しくできたときにインスタンス番号を付ける.

			fo.mInstanceId = ++mFoodObjectInstanceNum;

			// FoodObject なら在庫減らす
			if (foodObjectSource.mFoodData.category != DataLunchBox.eLUNCHBOX_CATEGORY.LUNCHBOX) {
				// A non-box placement takes one unit from the first icon with a matching id.
				foreach (FoodIcon fi in foodIcons) {
					if (fi.foodId == id) {
						if (fi.eFoodCategory != DataLunchBox.eLUNCHBOX_CATEGORY.LUNCHBOX) {
							fi.Sub(1);
						}
						break;
					}
				}
			}

			SetMelvazoNumLabel();
			
			// Each successful placement pushes a create command. Callers that cancel a placement,
			// such as dropping it back on a panel, pop the command again.
			LunchBoxCommand.CreateFoodObject cmd = new LunchBoxCommand.CreateFoodObject(fo);
			undo.PushCommand(cmd);

			return fo;
		}
		DebugGDUtility.Log("見つかんなかった");
		return null;
	}

	public void SetMelvazoNumLabel()
	{
		labelObjectCount.SetLabelCount(foodObjects.Count);
		labelObjectCount.SetMax(foodObjectLimitNum);
	}

	/// <summary>
	/// Restores one saved record. It places the object at the origin through the id overload, then
	/// applies the clipped position, rotation, scale and saved depth. The overload also takes stock
	/// and pushes a create command; SetLoadedLunchbox clears the undo stack afterwards.
	/// </summary>
	public FoodObject AddFoodObject(LunchBoxSaveData.FoodDataRecord foodData) {
		FoodObject fo = AddFoodObject(foodData.id, Vector3.zero);

		fo.SetPosition(FoodObjectMoveClip(foodData.position));
		fo.SetRotation(foodData.rotation);
		fo.SetScale(foodData.scale);
		fo.SetDepth(foodData.depth);
		fo.SetIsOut(true);
		return fo;
	}

	/// <summary>
	/// Takes the sprite image from the lunch-box food atlas at native pixel size, and names the
	/// sprite by its index, 0 or 1.
	/// </summary>
	private UISprite CreateFoodSprite(string spriteName, int index) {
		GameObject fo_go = (GameObject)Instantiate(foodObjectSpriteBase);

		UISprite sprite = fo_go.GetComponent<UISprite>();
		globalObject.atlases.SetLunchboxSprite(sprite, Atlases.eLunchBoxAtlasType.FOOD, spriteName);
		sprite.MakePixelPerfect();

		fo_go.name = "FoodSprite" + index;

		return sprite;
	}

	/// <summary>
	/// Returns 0 when no objects are placed.
	/// </summary>
	private int GetDepthMax() {
		int depthMax = 0;
		foreach (FoodObject food in foodObjects) {
			if (depthMax < food.GetDepth()) {
				depthMax = food.GetDepth();
			}
		}
		return depthMax;
	}

	/// <summary>
	/// Sorts by current depth, then renumbers from 10. Each object moves the counter on by its
	/// sprite count, so objects with 1, 2 and 1 sprites get 10, 11 and 13. A JOIN object whose next
	/// neighbour has the same type and the same depth gets the counter without moving it on, so the
	/// pair shares one depth. A JOIN object in last place takes the counter and ends the loop.
	/// </summary>
	public void SortFoodObjectsByGetDepth() {
		foodObjects.Sort((food1, food2) => food1.GetDepth() - food2.GetDepth());

		int depth = FOOD_OBJECT_DEPTH_START;

		for(int i=0; i<foodObjects.Count; i++)
		{
			if(foodObjects[i].mFoodData.type == DataLunchBox.eLUNCHBOX_TYPE.JOIN)
			{
				if( i+1 == foodObjects.Count)
				{
					foodObjects[i].SetDepth(depth);
					break;
				}
				if( foodObjects[i].mFoodData.type == foodObjects[i+1].mFoodData.type &&
				   foodObjects[i].GetDepth() == foodObjects[i+1].GetDepth())
				{
					foodObjects[i].SetDepth(depth);
					continue;
				}
			}
			
			foodObjects[i].SetDepth(depth);
			depth += foodObjects[i].GetSpriteNum();
		}
	}

	/// <summary>
	/// Raises an object to the top before it is dragged. The selected object and the current top
	/// object are left alone. A JOIN object matching the top one's type and id takes the top's
	/// depth and merges with it. Any other object gets int.MaxValue, which sorts it last, and
	/// renumbering then gives it the next free depth.
	/// </summary>
	private void Sort(FoodObject food) {

		// 選択中の物は無視(最終的に最上位にSortされるから無駄な処理は一つでも少なく)
		if (food == mSelectingFood) return;

		FoodObject lastFoodObject = foodObjects[foodObjects.Count - 1];
		// 一番上は無視
		if (food == lastFoodObject) return;
		
		// 着せ替えの場合
		if (food.mFoodData.type == DataLunchBox.eLUNCHBOX_TYPE.JOIN &&
		    food.mFoodData.type == lastFoodObject.mFoodData.type &&
		    food.mFoodData.id == lastFoodObject.mFoodData.id) {
			// 最上位が一個前のDepthを和合する
			food.SetDepth(lastFoodObject.GetDepth());
			
			SortFoodObjectsByGetDepth();
			return;
		}
		
		// Depth設定(MaxDepth+1を入れたら終わり)
		food.SetDepth(int.MaxValue);
		// ソート	
		SortFoodObjectsByGetDepth();
	}

	// 外側の処理から叩くやつ
	public void Refresh()
	{
		// Limit変えたい
		mFoodObjectLimitNum = g2User.GetUserData().mLunchBoxLimit;
		// Updates the count label so it shows the new limit.
		SetMelvazoNumLabel();
	}

	// アイテム消す
	public void DeleteFoodObject(FoodObject food)
	{
		// Deleting a non-box item returns one unit to the first icon with a matching id.
		if (food.mFoodData.category != DataLunchBox.eLUNCHBOX_CATEGORY.LUNCHBOX) {
			foreach (FoodIcon fi in foodIcons) {
				if (fi.foodId == food.mFoodData.id && fi.eFoodCategory != DataLunchBox.eLUNCHBOX_CATEGORY.LUNCHBOX) {
					fi.Add();
					break;
				}
			}
		}
		
		// Pushes no undo command itself; callers push or pop the command before calling this.
		globalObject.soundManager.PlaySE("Tap_Balloon", false);
		foodObjects.Remove(food);
		Destroy(food.gameObject);
		SortFoodObjectsByGetDepth();
		SetMelvazoNumLabel();
	}
	// 全消し
	public void DeleteAllFoodObject() {
		// Hides the operation panel before the objects are destroyed.
		SetSelectingFood(null);
		
		// Each placed object returns one unit of stock to its icon before anything is destroyed.
		foreach (FoodObject food in foodObjects) {			
			foreach (FoodIcon fi in foodIcons) {
				if (fi.foodId == food.mFoodData.id) {
					if (fi.eFoodCategory != DataLunchBox.eLUNCHBOX_CATEGORY.LUNCHBOX) {
						fi.Add();
					}
					break;
				}
			}
		}
		foreach (FoodObject food in foodObjects) {
			Destroy(food.gameObject);
		}
		foodObjects.Clear();
		// The history is cleared because its commands refer to objects that no longer exist.
		undo.AllCommandClear();
		SetMelvazoNumLabel();
	}

	public FoodObject GetSelectingFood() {
		return mSelectingFood;
	}

	/// <summary>
	/// Null only hides the panel. Any other object becomes the selection, and the panel is moved,
	/// rotated and sized to match it.
	/// </summary>
	public void SetSelectingFood(FoodObject food) {
		if(food == null) {
			operationPanel.gameObject.SetActive(false);
			return;
		}
		
		mSelectingFood = food;

		SetOperationPanelTransform(food.transform);
		SetOperatePanelScale(food);

		operationPanel.gameObject.SetActive(true);

	}

	private void SetOperationPanelTransform(Transform _transform) {
		operationPanel.transform.position = _transform.position;
		operationPanel.transform.rotation = _transform.rotation;
	}

	private void SetOperatePanelScale(FoodObject foodObject) {
		Vector2 size = foodObject.GetPixelRect();
		operationPanel.SetOperationPanelSize((int)size.x, (int)size.y);
	}
	/// <summary>
	/// Keeps positions inside the visible strip. x is clamped to ±Camera.main.aspect, so with
	/// aspect 1.78 the x range is −1.78 to 1.78; y is clamped to the range −0.63 to 1.
	/// </summary>
	private Vector3 FoodObjectMoveClip(Vector3 worldPoint) {
		float bias = Camera.main.aspect;

		worldPoint.x = Mathf.Clamp(worldPoint.x, -bias, bias);
		worldPoint.y = Mathf.Clamp(worldPoint.y, BOTTOM_MOVE_LIMIT_WORLD, UPPER_MOVE_LIMIT_WORLD);
		return worldPoint;
	}


	/// <summary>
	/// Uses RaycastAll, so a collider counts as hit even when other colliders lie in front of it on
	/// the ray.
	/// </summary>
	private bool OnDragCollider(Collider _collider)
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		
		RaycastHit[] hits = Physics.RaycastAll(ray, float.PositiveInfinity);
		if (hits != null) {
			foreach (RaycastHit hit in hits) {
                if (hit.collider == _collider) {
                    return true;
                }
			}
		}
		return false;
	}

	/// <summary>
	/// While the button is held, the selected object follows the mouse within the clipped area, and
	/// the operation panel follows it. An open food or gude panel closes once the pointer leaves
	/// its collider. If the button is up while still moving, the release event was not received, so
	/// the drag is ended through OnPressFoodIcon.
	/// </summary>
	private void TouchMove() {
		if (Input.GetMouseButton(0)) {
			if (mSelectingFood == null) {
				return;
			}
		
			Vector3 currentMousePosisiton = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			Vector3 position = (currentMousePosisiton - moveStartMousePosition);
			
			mSelectingFood.SetPosition(FoodObjectMoveClip(moveStartPosition + position));
			SetOperationPanelTransform(mSelectingFood.transform);

			
			if (foodPanel.gameObject.activeSelf) {
				if(! OnDragCollider(foodPanel.GetCollider())) {
					setActiveFoodPanel(false);
				}
			}
			else if(gudePanel.gameObject.activeSelf) {
				if(! OnDragCollider(gudePanel.GetCollider())) {
					setActiveGudePanel(false);
				}
			}

		
		}
		else {
			// 触ってなかったらeventが取れないことの対処.
			if(mSelectingFood == null) {
				return;
			}
			OnPressFoodIcon(mSelectingIcon, false);
		}

	}


	/// <summary>
	/// FoodObjectを押した瞬間
	/// </summary>
	/// <param name="food"></param>
	public void OnPressFoodObject(FoodObject food, bool isPress){
		// On press: the press is ignored during a drag, and selecting a different object pushes a
		// select command. The object is then raised, its start positions recorded, the panel
		// shown, its state snapshotted, and all item panels closed.
		if(isPress) {
			if(isMoving) {
				return;
			}
			
			if(mSelectingFood != food) {
				undo.PushCommand(new LunchBoxCommand.SelectFoodObject());
			}
			
			Sort(food);
			isMoving = isPress;
			moveStartPosition = food.transform.position;
			moveStartMousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			SetSelectingFood(food);
			
			
			mIsCatch = true;
			mCatchInstanceId = food.mInstanceId;
			mCatchState.SetFoodObject(food);

			SetActiveSelectPanelAll(false);
		} else {
			if(mSelectingFood != null) {
				// On release over the dust box, or above DUST_LIMIT_UPPER, the object is deleted.
				// With a press snapshot this records a delete command; without one it pops the
				// last command, which for an object just dropped from an icon is its create
				// command.
				if(mSelectingFood.transform.localPosition.y > DUST_LIMIT_UPPER || OnDragCollider(dustboxCollider)) {
					if (mIsCatch) {
						LunchBoxCommand.DeleteFoodObject cmd = new LunchBoxCommand.DeleteFoodObject(mSelectingFood, mCatchState);
						undo.PushCommand(cmd);
					} else {
						undo.Pop();
					}

					DeleteFoodObject(mSelectingFood);
					SetSelectingFood(null);
				} else if(mIsCatch && mCatchInstanceId == food.mInstanceId) {
					if(IsMove(food, mCatchState)) {
						LunchBoxCommand.MoveFoodObject cmd = new LunchBoxCommand.MoveFoodObject(food, mCatchState);
						undo.PushCommand(cmd);
					}
				}

				mIsCatch = false;
			}
			isMoving = false;
		}
	}

	/// <summary>
	/// Position counts as moved if it differs by more than 5×Mathf.Epsilon, and rotation and scale
	/// if they differ by more than Mathf.Epsilon. Because Mathf.Epsilon is the smallest positive
	/// float, almost any difference counts as a move.
	/// </summary>
	private bool IsMove(FoodObject food, LunchBoxSaveData.FoodDataRecord data) {
		float eplison = Mathf.Epsilon * 5f;

		bool isMovePosition = (food.mPosition - data.position).magnitude > eplison;
		bool isMoveRotation = Mathf.Abs(food.mRotation - data.rotation) > Mathf.Epsilon;
		bool isMoveScale = Mathf.Abs(food.mScale - data.scale) > Mathf.Epsilon;



		return isMovePosition || isMoveRotation || isMoveScale;
	}

	/// <summary>
	/// True when the pointer ray misses the lunch box's collider.
	/// </summary>
	private bool isFoodObjectOvered() {
		return !OnDragCollider(lunchBoxObject.GetComponent<Collider>());
	}

	/// <summary>
	/// Only box-category icons switch the box. The ChangeLunchBox command captures the previous id
	/// before it changes.
	/// </summary>
	public void OnClickBoxIcon(BoxIcon boxIcon) {
		if(boxIcon.eFoodCategory == DataLunchBox.eLUNCHBOX_CATEGORY.LUNCHBOX) {
			undo.PushCommand(new LunchBoxCommand.ChangeLunchBox(mSelectingBoxId));
			SetSelectingBox(boxIcon.foodId);
			boxIcon.SetSelecting(true);
		}
	}

	/// <summary>
	/// Swaps the box sprite, removes every collider child and rebuilds them from the collider data
	/// for this id, then marks all placed objects again. Children are detached before Destroy
	/// because Destroy takes effect later in the frame; without the detach, childCount would never
	/// fall and the loop would not end.
	/// </summary>
	public void SetSelectingBox(int boxId){
		mSelectingBoxId = boxId;

		UISprite sprite = lunchBoxObject.GetComponent<UISprite>();
		DataLunchBox.Data boxData = DataLunchBox.GetLunchBoxObjectById(boxId);

		globalObject.atlases.SetLunchboxSprite(sprite, Atlases.eLunchBoxAtlasType.FOOD, boxData.mSpData.mSpriteName1);
		sprite.MakePixelPerfect();

		// コリジョンを殺して.
		for (; lunchBoxObject.transform.childCount > 0; ) {
			Transform child = lunchBoxObject.transform.GetChild(0);
			child.parent = null;
			Destroy(child.gameObject);
		}

		int index = 0;
		var lunchboxColliders = StaticDataLoader.GetLunchBoxCollidersByID(mSelectingBoxId);
		foreach(var lunchboxCollider in lunchboxColliders) {
			GameObject go = (GameObject)Instantiate(Resources.Load("Scenes/LunchBox/LunchBoxCollider"));
			go.transform.parent = lunchBoxObject.transform;
			go.transform.localScale = Vector3.one;
			// The stored coordinates are offset by the box's own local position, so they land
			// correctly in the box's child space.
			go.transform.localPosition = new Vector3(lunchboxCollider.x, lunchboxCollider.y, 0f) - lunchBoxObject.transform.localPosition;
			go.transform.localRotation = Quaternion.Euler(0f, 0f, lunchboxCollider.rot);

			BoxCollider bc = go.GetComponent<BoxCollider>();
			SphereCollider sc = go.GetComponent<SphereCollider>();

			// An entry with positive w and h becomes a box trigger, and an entry with positive r
			// becomes a sphere trigger. If both are positive, the sphere branch runs second, so
			// the box is disabled and the name becomes "Sphere". If neither is positive, both
			// colliders keep their prefab settings.
			if(lunchboxCollider.w > 0 && lunchboxCollider.h > 0) {

				bc.size = new Vector3(lunchboxCollider.w, lunchboxCollider.h);
				bc.isTrigger = true;
				sc.GetComponent<SphereCollider>().enabled = false;
				go.name = "Box" + index;
			}
			if(lunchboxCollider.r > 0) {
				sc.radius = lunchboxCollider.r;
				sc.isTrigger = true;
				bc.enabled = false;
				go.name = "Sphere" + index;
			}
			index++;
		}
		
		foreach (FoodObject food in foodObjects) {
			food.SetIsOut(true);
		}
	}

	/// <summary>
	/// ポップアップ弁当箱項目購入Open; isWarningLimit : true の場合残りの枠がlimit以下であると表示
	/// </summary>
	/// <param name="isWarningLimit">Is warning limit.</param>
	public void OpenPopupBuyLunchBoxLimit(bool isWarningLimit)
	{
		// Below the global maximum the buy popup opens; at the maximum the popup that reports the
		// maximum opens instead.
		if(g2User.GetUserData().mLunchBoxLimit < GameCtrl.GetData().mLunchBoxLimitMax) {

			var popup = Resources.Load<PopupBuyLunchBoxLimit>("Panels/PopupBuyLunchBoxLimit").OpenByChildAndGetInstance ();
			popup.GetComponent<PopupBuyLunchBoxLimit>().Init(isWarningLimit);

		} else {
			var popup = Resources.Load<PopupController>("Panels/PopupMaxLunchBoxLimit").OpenByChildAndGetInstance ();
			popup.GetComponent<PopupMaxLunchBoxLimit>().Init(isWarningLimit);
		}
	}

	/// <summary>
	/// A tap on an icon does nothing for a non-box icon with no stock. At the object limit it opens
	/// the buy popup, unless a popup is already open. Otherwise it places the item up to 0.2 away
	/// from the origin in x and y, selects it and snapshots its state.
	/// </summary>
	public void OnClickFoodIcon(FoodIcon foodIcon) {
		
		if( foodIcon.eFoodCategory != DataLunchBox.eLUNCHBOX_CATEGORY.LUNCHBOX ) {
			if(foodIcon.have <= 0) {
				return;
			}
		}
		if (IsFoodObjectLimited()) {
			if (SceneManager.Search().sceneRoot.IsOpenPopup()) {
				return;
			}

			OpenPopupBuyLunchBoxLimit(true);

			return;
		}

		mSelectingIcon = foodIcon;
		SetSelectingFood(
			AddFoodObject(mSelectingIcon.foodId,
		              new Vector3(Random.Range(-0.2f, 0.2f), Random.Range(-0.2f, 0.2f)))
		);

		mCatchState.SetFoodObject(mSelectingFood);
	}

	/// <summary>
	/// A press starts a drag: the object is spawned at the icon's position, and TouchMove then
	/// moves it. Presses on GUDETAMA, OKAZU or STAMP icons with no stock are ignored.
	/// </summary>
	public void OnPressFoodIcon(FoodIcon foodIcon, bool isPress) {

		if (isPress) {

			if (isMoving) {
				return;
			}

			if( foodIcon.eFoodCategory == DataLunchBox.eLUNCHBOX_CATEGORY.GUDETAMA ||
			    foodIcon.eFoodCategory == DataLunchBox.eLUNCHBOX_CATEGORY.OKAZU ||
			    foodIcon.eFoodCategory == DataLunchBox.eLUNCHBOX_CATEGORY.STAMP ) {
				if(foodIcon.have <= 0) {
					return;
				}
			}

			isMoving = isPress;
			moveStartPosition = foodIcon.transform.position;
			moveStartMousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			mSelectingIcon = foodIcon; 
			// 場所は後ほどTouch Moveで変更される.
			SetSelectingFood(
				AddFoodObject(mSelectingIcon.foodId,
				              mSelectingIcon.transform.position)
			);

			mCatchState.SetFoodObject(mSelectingFood);

		} else {



			// gudePanelの上にObjectを置いたら削除する
			if (mSelectingIcon != null) {
				// On release, an item dropped back onto the open food or gude panel is deleted and
				// its create command popped, which cancels the placement.
				if(foodPanel.gameObject.activeSelf) { 
					if(OnDragCollider(foodPanel.GetCollider())) {

						DeleteFoodObject(mSelectingFood);
						SetSelectingFood(null);
						undo.Pop();
					}
				}
				else if(gudePanel.gameObject.activeSelf) {
					if(OnDragCollider(gudePanel.GetCollider())) {

						DeleteFoodObject(mSelectingFood);
						SetSelectingFood(null);
						undo.Pop();
					}
				}
			}

			// The release then finishes as an object release (dust-box check and move command),
			// and the icon is forgotten.
			if (mSelectingFood != null) {
				OnPressFoodObject(mSelectingFood, false);
			}
			
			mSelectingIcon = null;
		}
	}

	/// <summary>
	/// The press snapshots the selected object so that the release can record one move command for
	/// the whole rotate/scale gesture.
	/// </summary>
	public void OnPressOperationButton(bool isPress) {

		if (isPress) {
			if (isMoving) {
				return;
			}
			if (mSelectingFood == null) {
				return;
			}

			IsPressingOperationButton = isPress;
			moveStartMousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			
			mIsCatch = true;
			mCatchState.SetFoodObject(mSelectingFood);
			mCatchInstanceId = mSelectingFood.mInstanceId;
		} else {
			IsPressingOperationButton = false;
			if(mIsCatch && mCatchInstanceId == mSelectingFood.mInstanceId) {
				if(IsMove(mSelectingFood, mCatchState)) {
					LunchBoxCommand.MoveFoodObject cmd = new LunchBoxCommand.MoveFoodObject(mSelectingFood, mCatchState);
					undo.PushCommand(cmd);
				}
			}
			mIsCatch = false;
		}
	}
	
	/// <summary>
	/// Converts a screen point to world space, then divides by this transform's lossy scale so it
	/// can be compared with an object's localPosition. For example, world x 0.5 with lossy scale
	/// 0.0025 gives 200.
	/// </summary>
	private Vector3 ScreenToLunchBox(Vector3 pos) {
		Vector3 result = Camera.main.ScreenToWorldPoint(pos);
		
		var lossyScale = transform.lossyScale;
		result.x /= lossyScale.x;
		result.y /= lossyScale.y;
		return result;
	}

	private void FoodObjectOperation() {
		if (mSelectingFood == null) {
			return;
		}

		if (!IsPressingOperationButton) {
			return;
		}
		// Scale is the touch distance from the object's centre divided by half the diagonal of its
		// unscaled rect. A 100×100 rect gives about 70.7, so a touch 141.4 away sets scale 2.
		// Rotation is the touch angle minus the handle's angle: a touch at 90° and a handle at 45°
		// give 45°.
		Vector2 originalSize = mSelectingFood.GetRawPixelRect() * 0.5f;
		Vector3 touchPosition = ScreenToLunchBox(Input.mousePosition) - mSelectingFood.transform.localPosition;
		float magnitude = touchPosition.magnitude;
		float originalMagnitude = originalSize.magnitude;
		float scale = magnitude / originalMagnitude;
		mSelectingFood.SetScale(scale);

		Vector3 position = operationPanel.GetOperationButtonPosition();
		
		//オペレーションパネルとタッチ位置との間の回転をかける
		float rad = Mathf.Atan2(touchPosition.y, touchPosition.x) - Mathf.Atan2(position.y, position.x);
		mSelectingFood.SetRotation(rad * Mathf.Rad2Deg);
		
		SetOperationPanelTransform(mSelectingFood.transform);
		SetOperatePanelScale(mSelectingFood);

	}

	/// <summary>
	/// Each frame it hides the header when no popup is open and the header is not updating, runs
	/// any drag and handle operation, and wakes the box colliders while something is moving.
	/// </summary>
	private void Update() {
		if(!SceneManager.Search().sceneRoot.IsOpenPopup()
		   && HeaderAccessor.headerUIObject.activeSelf
		   && !HeaderAccessor.header.IsUpdating()) {
			HeaderAccessor.headerUIObject.SetActive(false);
		}
		
		if (isMoving) {
			TouchMove();
		}
		
		FoodObjectOperation();

		if (isMoving || IsPressingOperationButton) {
			CheckIsOutAllFoodObject();
		}
	}

	/// <summary>
	/// Box definitions get a BoxIcon with no stock and are not registered. All other definitions
	/// get a FoodIcon with stock, which is added to foodIcons.
	/// </summary>
	private GameObject CreateFoodIcon(int id, int category, int have, string spriteName, GameObject parent) {

		GameObject instance = null;
		
		if (category == (int)DataLunchBox.eLUNCHBOX_CATEGORY.LUNCHBOX) {
			instance = (GameObject)Instantiate(boxIconBase);
			BoxIcon boxIcon = instance.GetComponent<BoxIcon>();
			boxIcon.Init(id, category, spriteName);
		}
		else {
			instance = (GameObject)Instantiate(foodIconBase);
			FoodIcon foodIcon = instance.GetComponent<FoodIcon>();
			foodIcon.Init(id, category, have, spriteName);
			
			foodIcons.Add(foodIcon);
		}

		instance.GoSetParent(parent);

		return instance;
	}

	/// <summary>
	/// Order matters: the singleton and the operation panel are set up before Load, and Load
	/// rebuilds the placed objects and the box before the colliders are woken.
	/// </summary>
	public void Init() {
		sInstance = this;

		operationPanel.Init();

		mFoodObjectLimitNum = g2User.GetUserData().mLunchBoxLimit;

		Transform tr = transform;
		tr.FindChild("FoodPanel/Pivot/LabelCategoryName").GetComponent<UILabel>().text = StaticDataLoader.GetCommonTextByKey("lunchbox_category_food");
		tr.FindChild("GudePanel/Pivot/LabelCategoryName").GetComponent<UILabel>().text = StaticDataLoader.GetCommonTextByKey("lunchbox_category_egg");
		tr.FindChild("BoxPanel/Pivot/LabelCategoryName" ).GetComponent<UILabel>().text = StaticDataLoader.GetCommonTextByKey("lunchbox_category_box");

		mSelectingBoxId = Constants.LUNCHBOX_BOX_INIT_ID;

		SetMelvazoNumLabel();

		Load();
		CheckIsOutAllFoodObject();
	}

	/// <summary>
	/// Saves while the instance is still registered, then unregisters it.
	/// </summary>
	public void Finish() {
		Save();
		sInstance = null;
	}

	/// <summary>
	/// Builds icons for the definitions that match the panel. DEFAULT_OPEN definitions get the
	/// global maximum as stock. Cooked or item definitions get the cooked count or the item count
	/// and are skipped when it is zero. Other open types keep 0. Stock is then capped, so a count
	/// of 120 with a maximum of 99 gives 99.
	/// </summary>
	private void initPlacement(ePlacementType placement_type = ePlacementType.UNKNOWN) {

		if(mObjectDatas == null) {
			mObjectDatas = DataLunchBox.GetLunchBoxObjectDatas();
		}
		foreach (DataLunchBox.Data data in mObjectDatas) {

			if (placement_type != ePlacementType.UNKNOWN) {
				if (placement_type == ePlacementType.GUDE_PANEL) {
					if (data.mCategory != (int)DataLunchBox.eLUNCHBOX_CATEGORY.GUDETAMA &&
					    data.mCategory != (int)DataLunchBox.eLUNCHBOX_CATEGORY.STAMP) {
						continue;
					}
				}
				else if(placement_type == ePlacementType.FOOD_PANEL) {
					if (data.mCategory != (int)DataLunchBox.eLUNCHBOX_CATEGORY.OKAZU &&
					    data.mCategory != (int)DataLunchBox.eLUNCHBOX_CATEGORY.SWEETS) {
						continue;
					}
				}
				else if (placement_type == ePlacementType.BOX_PANEL) {
					if (data.mCategory != (int)DataLunchBox.eLUNCHBOX_CATEGORY.LUNCHBOX) {
						continue;
					}
				}
			}

			int have = 0;
			switch (data.mOpen.mOpenType) {
				case (int)DataLunchBox.eOPEN_TYPE.DEFAULT_OPEN:
					have = GameCtrl.GetData().mLunchBoxLimitMax;
				break;

				case (int)DataLunchBox.eOPEN_TYPE.GUDETAMA_COOKING:
					have = UserEgg.GetMadeCount(data.mUnionId);
					if (have <= 0) {
						continue;
					}
				break;
				
				case (int)DataLunchBox.eOPEN_TYPE.HAVE_ITEM:
					have = UserItem.GetItemHaveCountById(data.mOpen.mOpenId);
					if (have <= 0) {
						continue;
					}
					break;
			}
			
			// 最大以上は設定しない.
			if (have > GameCtrl.GetData().mLunchBoxLimitMax) {
				have = GameCtrl.GetData().mLunchBoxLimitMax;
			}

			GameObject icon = null;

			switch (data.mCategory) {
				case (int)DataLunchBox.eLUNCHBOX_CATEGORY.GUDETAMA:
					icon = CreateFoodIcon(data.mId, data.mCategory, have, data.mSpData.mIconName, gudePanel.GetGrid().gameObject);
					break;

				case (int)DataLunchBox.eLUNCHBOX_CATEGORY.OKAZU:
				case (int)DataLunchBox.eLUNCHBOX_CATEGORY.SWEETS:
					icon = CreateFoodIcon(data.mId, data.mCategory, have, data.mSpData.mIconName, foodPanel.GetGrid().gameObject);
					break;
					
				case (int)DataLunchBox.eLUNCHBOX_CATEGORY.STAMP:
					icon = CreateFoodIcon(data.mId, data.mCategory, have, data.mSpData.mIconName, gudePanel.GetGrid().gameObject);
					break;
				case (int)DataLunchBox.eLUNCHBOX_CATEGORY.LUNCHBOX:
					icon = CreateFoodIcon(data.mId, data.mCategory, 0, data.mSpData.mIconName, boxPanel.GetGrid().gameObject);
					break;
			}

			// Objects already placed with this id are subtracted from the new icon's stock, so an
			// icon built late reflects what is already in the box.
			FoodIcon foodIcon = Common.ComponentFindChild<FoodIcon>(icon, string.Empty);
			if (null != foodIcon) {
				List<FoodObject> foods = foodObjects.FindAll(x => x.mFoodData.id == data.mId);
				if (null != foods) {
					foodIcon.Sub(foods.Count);
				}
			}
		}

		// Only the gude and food grids are repositioned after building.
		if(placement_type == ePlacementType.UNKNOWN || placement_type == ePlacementType.GUDE_PANEL) {
			UIGrid grid = gudePanel.GetGrid();
			grid.Reposition();
		}
		if(placement_type == ePlacementType.UNKNOWN || placement_type == ePlacementType.FOOD_PANEL) {
			UIGrid grid = foodPanel.GetGrid();
			grid.Reposition();
		}
	}

	/// <summary>
	/// Building icons for a panel is deferred until that panel is first enabled.
	/// </summary>
	private void setActiveGudePanel(bool is_enable) {
		gudePanel.gameObject.SetActive(is_enable);
		if(is_enable && ! isInitializedGude) {
			initPlacement(ePlacementType.GUDE_PANEL);
			isInitializedGude = true;
		}
	}
	private void setActiveFoodPanel(bool is_enable) {
		foodPanel.gameObject.SetActive(is_enable);
		if (is_enable && ! isInitializedFood) {
			initPlacement(ePlacementType.FOOD_PANEL);
			isInitializedFood = true;
		}
	}

	private void setActiveBoxPanel(bool is_enable) {
		boxPanel.gameObject.SetActive(is_enable);
		if (is_enable && ! isInitializedBox) {
			initPlacement(ePlacementType.BOX_PANEL);
			isInitializedBox = true;
		}
	}

	/// <summary>
	/// Each toggle closes its panel if it is open; otherwise it opens it and closes the other two.
	/// </summary>
	public void SetActiveEggPanel() {
		if (gudePanel.gameObject.activeSelf) {
			setActiveGudePanel(false);
		}
		else {
			setActiveGudePanel(true);
			setActiveFoodPanel(false);
			setActiveBoxPanel(false);
		}
	}
	public void SetActiveFoodPanel() {
		if(foodPanel.gameObject.activeSelf) {
			setActiveFoodPanel(false);
		}
		else {
			setActiveFoodPanel(true);
			setActiveGudePanel(false);
			setActiveBoxPanel(false);
		}
	}

	public void SetActiveBoxPanel() {
		if(boxPanel.gameObject.activeSelf) {
			setActiveBoxPanel(false);
		}
		else {

			setActiveBoxPanel(true);
			setActiveFoodPanel(false);
			setActiveGudePanel(false);

			// After opening the box panel, the icon of the currently shown box is highlighted.
			BoxIcon[] components = boxPanel.GetComponentsInChildren<BoxIcon>();

			foreach (BoxIcon bi in components) {
				if (bi.foodId == mSelectingBoxId) {
					bi.SetSelecting(true);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Reads the saved record and rebuilds the scene from its current box and objects.
	/// </summary>
	public void Load() {
		lunchBoxRecord = LunchBoxSaveData.Load();
		SetLoadedLunchbox(lunchBoxRecord.lunchbox_id, lunchBoxRecord.foodDataRecord);
	}

	public void SlotLoad(int slot_id) {

		foreach(var record in lunchBoxRecord.slot_save_datas) {
			if(slot_id == record.slot_id) {
				SlotLoad(record);
				break;
			}
		}
	}
	/// <summary>
	/// Works on clones of the slot's records, so SetCurrentLunchboxData receives a new list rather
	/// than the slot's own list.
	/// </summary>
	public void SlotLoad(LunchBoxSaveData.SlotData slot_data) {

		List<LunchBoxSaveData.FoodDataRecord> newFoodObjects = new List<LunchBoxSaveData.FoodDataRecord>();

		foreach(var foodObject in slot_data.foodObject_list) {
			newFoodObjects.Add(foodObject.Clone());
		}

		SetLoadedLunchbox(
			slot_data.box_id,
			newFoodObjects
		);

	}

	/// <summary>
	/// Overwrites the slot with this id if it exists, or appends a new one; either way the save
	/// file is written at once.
	/// </summary>
	public void SlotSave(int slot_id) {
		foreach (var record in lunchBoxRecord.slot_save_datas) {
			if (slot_id == record.slot_id) {
				SetSlotData(record);
				Save();
				return;
			}
		}
		LunchBoxSaveData.SlotData slotData = new LunchBoxSaveData.SlotData();
		lunchBoxRecord.slot_save_datas.Add(slotData);
		slotData.slot_id = slot_id;
		SetSlotData(slotData);
		Save();
	}

	/// <summary>
	/// Copies the current box id and one record per placed object, and uses the save time in
	/// "yyyy/MM/dd HH:mm" format as the default name.
	/// </summary>
	public void SetSlotData(LunchBoxSaveData.SlotData slot_data) {
		slot_data.box_id = mSelectingBoxId;
		slot_data.foodObject_list.Clear();
		foreach (FoodObject food in foodObjects) {
			slot_data.foodObject_list.Add(new LunchBoxSaveData.FoodDataRecord(food));
		}
		slot_data.save_time = System.DateTime.Now;
		slot_data.name = slot_data.save_time.ToString("yyyy/MM/dd HH:mm");
	}

	/// <summary>
	/// An unknown slot id changes nothing and does not save.
	/// </summary>
	public void SetSlotName(int slot_id, string name) {
		foreach(var record in lunchBoxRecord.slot_save_datas) {
			if(slot_id == record.slot_id) {
				record.name = name;
				
				Save();
				
				return;
			}
		}
	}

	/// <summary>
	/// Ignored while a popup is open. Otherwise the selection and all item panels are closed before
	/// the slot list opens.
	/// </summary>
	public void OnClickOpenSlotList() {


		if(SceneManager.Search().sceneRoot.IsOpenPopup()) {
			return;
		}
		
		SetSelectingFood(null);
		
		SetActiveSelectPanelAll(false);

		GameObject popup = Resources.Load<PopupController>("Panels/PopupLunchBoxSlotSaveList").OpenByChildAndGetInstance();

		PopupLunchBoxSlotSaveList popupScript = popup.GetComponent<PopupLunchBoxSlotSaveList>();
		popupScript.Init(this, lunchBoxRecord.slot_save_datas);
	}

	/// <summary>
	/// Returns null when there is no slot list or no slot with this id.
	/// </summary>
	public LunchBoxSaveData.SlotData FindSlotDataBySlotId(int slot_id) {

		if(lunchBoxRecord.slot_save_datas == null) {
			return null;
		}

		foreach(var slotData in lunchBoxRecord.slot_save_datas) {
			if(slotData.slot_id == slot_id) {
				return slotData;
			}
		}

		return null;

	}

	/// <summary>
	/// Sets the loaded lunchbox.
	/// </summary>
	/// <param name="_lunchbox_id">Lunchbox_id.</param>
	/// <param name="_recordList">Record list.</param>
	public void SetLoadedLunchbox(int _lunchbox_id, List<LunchBoxSaveData.FoodDataRecord> _recordList)
	{
		lunchBoxRecord.SetCurrentLunchboxData(_lunchbox_id, _recordList);
		DeleteAllFoodObject();
		foreach (var foodData in lunchBoxRecord.foodDataRecord) {
			AddFoodObject(foodData);
		}
		SetSelectingBox(lunchBoxRecord.lunchbox_id);

		undo.AllCommandClear();
	}

	/// <summary>
	/// The record's current list is emptied before LunchBoxSaveData.Save receives the box id and
	/// the placed objects.
	/// </summary>
	public void Save() {
		if(mIsCanSave) {
			lunchBoxRecord.foodDataRecord.Clear();
			LunchBoxSaveData.Save(mSelectingBoxId, foodObjects, lunchBoxRecord);
		}
	}

	/// <summary>
	/// Scales the box and the placed-object parent together so that placements stay aligned with
	/// the box.
	/// </summary>
	public void SetScale_LunchBoxObject(float scale) {
		// 拡張性とかは無視
		transform.FindChild(LUNCHBOX_OBJECT).localScale = new Vector3(scale, scale, 1f);
		transform.FindChild("FoodObjectParent").localScale = new Vector3(scale, scale, 1f);
	}

	public void SetActiveSelectPanelAll(bool isActive){
		setActiveGudePanel(isActive); 
		setActiveFoodPanel(isActive);
		setActiveBoxPanel(isActive);

	}

	public void OnClickButtonHelp()
	{
		SetActiveLunchBoxUI(false);
		SceneRoot sceneRoot = GameObject.FindGameObjectWithTag("SceneManager").GetComponent<SceneManager>().sceneRoot;
		if (sceneRoot != null) {
			sceneRoot.ClosePopupAll();
		}
		SceneManager.Search().OpenTScene("TSceneLunchboxHelp");
	}
	
	/// <summary>
	/// Wakes each box collider's Rigidbody so that physics contacts are checked again; every child
	/// must carry a Rigidbody.
	/// </summary>
	public void CheckIsOutAllFoodObject(){
		DebugGDUtility.Log("はみ出しチェック.");
		for(int i = 0;i < lunchBoxObject.transform.childCount; i++){
			lunchBoxObject.transform.GetChild(i).GetComponent<Rigidbody>().WakeUp();
		}
	}

	/// <summary>
	/// True once the count reaches the limit; with a limit of 0 it is always true.
	/// </summary>
	public bool IsFoodObjectLimited() {
		return foodObjects.Count >= mFoodObjectLimitNum;
	}

	/// <summary>
	/// Tapping the box hides the operation panel.
	/// </summary>
	public void OnClickBox() {
		SetSelectingFood(null);
	}
}
