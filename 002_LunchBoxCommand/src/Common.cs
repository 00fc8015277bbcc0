/*
 * Static helpers shared by the game: constants and render-layer ids, path joining, Unix-time
 * conversion, GameObject and transform wrappers, UI widget setters, random numbers and 2D angle
 * math. Most GameObject helpers test the object with Unity's bool conversion first, and do nothing
 * or return a neutral value when it is missing or destroyed. The angle section uses two
 * conventions, a degree from Atan2 and an angle offset from it by 90. Point3, PointXZ and Point2
 * turn an angle from Angle3, AngleXZ or Angle2 back into a position along the same direction.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//==================================================================================================
//Common
//==================================================================================================
public static class Common
{
	//定数.
	public const float DURATION_DEFAULT = 0.25f;
	public const int FRAME_INTERVAL = 30;
	public const int FRAME_RATE = 2;
	public const float FRAME_DELTA_TIME = 1.0f / FRAME_INTERVAL;
	public const int LOAD_DELAY = 2;
	public const uint RETRY_MAX = 128;

	//レイヤー.
	public enum eUserLayer
	{
		/// <summary>
		/// Values are Unity layer indices (0 to 31) that GoSetLayer assigns to GameObject.layer.
		/// </summary>
		BACK_SCREEN_2D = 9,
		MAIN_3D = 10,
		SCREEN_EFFECT = 11,
		MAIN_2D = 12,
		FORE_MAIN_3D = 13,
		FORE_MAIN_2D = 14,
		POPUP_2D = 15,
		POPUP_3D = 16,
		BLINDER = 17,
		DEBUG = 18,
		AR = 19,
		HEADER = 20,
		GAME_NOTICE  = 21,
		BANNER = 23,
		T_MAIN_3D = 25,
		T_MAIN_2D = 26,
		T_POPUP_2D = 27,
		T_OVERRIDE = 28,
	};

	//=======================================================================
	//パス操作関係
	//=======================================================================
	//パス結合
	public static string PathCombine(string path1, string path2)
	{
		// A null side returns the other unchanged. A '/' is inserted only when path1 does not
		// already end with one, so "data" and "data/" joined with "a.txt" both give "data/a.txt".
		// An empty path1 gets no slash, because LastIndexOf returns -1 and Length-1 is also -1.
		if (path1 == null && path2 == null)
		{
			return null;
		}
		if (path1 == null)
		{
			return path2;
		}
		if (path2 == null)
		{
			return path1;
		}
		if (path1.LastIndexOf('/') != (path1.Length-1))
		{
			path1 += "/";
		}
		return path1 + path2;
	}

	//=======================================================================
	//DateTime関係
	//=======================================================================
	public static DateTime GetDateTime(long unix_time)
	{
		// Builds a DateTime of unspecified kind from the Unix epoch plus unix_time seconds: 86400
		// gives the epoch plus one day, and negative values go back before the epoch.
		DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0);
		dt = dt.AddSeconds(unix_time);

		return dt;
	}

	//=======================================================================
	//GameObject
	//=======================================================================
	//GameObject操作関係
	public static void GoSetLayer(GameObject go, int layer, bool is_children = true)
	{
		if (!go) return;

		// The recursive call leaves is_children at its default of true, so a true argument covers
		// the whole subtree and false touches only go itself.
		go.layer = layer;
		if (is_children)
		{
			for (int i = 0; i < go.transform.childCount; i++)
			{
				GameObject child_go = go.transform.GetChild(i).gameObject;
				GoSetLayer(child_go, layer);
			}
		}

		return;
	}
	public static void GoSetLayer(GameObject go, eUserLayer user_layer, bool is_children = true)
	{
		GoSetLayer(go, (int)user_layer, is_children);

		return;
	}
	public static void GoSetLayer(GameObject go, string layer_str, bool is_children = true)
	{
		GoSetLayer(go, LayerMask.NameToLayer(layer_str), is_children);

		return;
	}

	public static GameObject GoLoadPrefab(GameObject parent, string name, eUserLayer user_layer, Vector3 pos, Vector3 scale, float angle = 0)
	{
		// Loads the prefab by Resources path and instantiates it, then parents it if parent is
		// given. It then applies pos, scale and a rotation about Z only in local space, and sets
		// the layer on the whole instance subtree. When the path does not resolve, it logs and
		// returns null.
		GameObject loaded_go = Resources.Load<GameObject>(name);
		if (!loaded_go)
		{
			//意図的なデバッグ出力なので注意.
			Debug.Log("/GoLoadPrefab/Resources.Load ERROR! name="+name);
			return null;
		}

		GameObject instance_go = GameObject.Instantiate(loaded_go) as GameObject;
		if (!instance_go) return null;

		if (parent)
		{
			instance_go.transform.parent = parent.transform;
		}

		instance_go.transform.localPosition = pos;
		instance_go.transform.localScale = scale;
		instance_go.transform.localEulerAngles = new Vector3(0, 0, angle);

		//GameObjectのレイヤーを指定する.
		GoSetLayer(instance_go, user_layer);

		return instance_go;
	}

	public static GameObject GoLoadPrefab(GameObject parent, string name, eUserLayer user_layer = eUserLayer.MAIN_2D)
	{
		return GoLoadPrefab(parent, name, user_layer, Vector3.zero, Vector3.one, 0);
	}

	public static GameObject GoLoadPrefab(GameObject parent, string name, eUserLayer user_layer, Vector3 pos)
	{
		return GoLoadPrefab(parent, name, user_layer, pos, Vector3.one, 0);
	}

	public static GameObject GoLoadPrefab(GameObject parent, string name, Vector3 pos)
	{
		return GoLoadPrefab(parent, name, eUserLayer.MAIN_2D, pos, Vector3.one, 0);
	}

	public static void GoKill(GameObject go)
	{
		if (!go) return;
		
		// Deactivating first hides the object at once, since Destroy takes effect only at the end
		// of the frame.
		go.SetActive(false);
		GameObject.Destroy(go.gameObject);

		return;
	}

	public static void GoKillChild(GameObject go)
	{
		if (!go) return;

		// Index-based looping works because Destroy is deferred, so childCount and child order do
		// not change during the loop; only direct children are removed.
		for (int i= 0; i < go.transform.childCount; i++)
		{
			GameObject child_go = go.transform.GetChild(i).gameObject;
			child_go.SetActive(false);
			GameObject.Destroy(child_go.gameObject);
		}

		return;
	}

	public static bool GoIsActiveSelf(GameObject go)
	{
		if (!go) return false;

		return go.activeSelf;
	}
	
	public static bool GoSetActive(this GameObject go, bool is_enable)
	{
		if (!go) return false;

		if (go.activeSelf != is_enable)
		{
			go.SetActive(is_enable);
			return true;
		}

		return false;
	}

	public static bool GoSetActiveChild(GameObject go, bool is_enable)
	{
		if (!go) return false;

		bool ret = false;

		// Only direct children are visited; the result is true if at least one child changed.
		for (int i = 0; i < go.transform.childCount; i++)
		{
			GameObject child_go = go.transform.GetChild(i).gameObject;
			if (child_go.activeSelf != is_enable)
			{
				child_go.SetActive(is_enable);
				ret = true;
			}
		}

		return ret;
	}

	public static Vector3 GoGetLocalPos(GameObject go)
	{
		if (!go) return Vector3.zero;
		
		return go.transform.localPosition;
	}

	public static void GoSetLocalPos(GameObject go, Vector3 pos)
	{
		if (!go) return;
		
		go.transform.localPosition = pos;

		return;
	}

	public static Vector3 GoGetWorldPos(GameObject go)
	{
		if (!go) return Vector3.zero;
		
		return go.transform.position;
	}

	public static void GoSetWorldPos(GameObject go, Vector3 pos)
	{
		if (!go) return;
		
		go.transform.position = pos;

		return;
	}

	public static Vector3 GoGetLocalScale(GameObject go)
	{
		if (!go) return Vector3.one;
		
		return go.transform.localScale;
	}

	public static void GoSetLocalScale(GameObject go, Vector3 scale)
	{
		if (!go) return;
		
		go.transform.localScale = scale;

		return;
	}

	public static Vector3 GoGetLocalEulerAngles(GameObject go)
	{
		if (!go) return Vector3.zero;
		
		return go.transform.localEulerAngles;
	}
	
	public static void GoSetLocalEulerAngles(GameObject go, Vector3 euler_angles)
	{
		if (!go) return;
		
		go.transform.localEulerAngles = euler_angles;

		return;
	}

	public static bool GoSetParent(GameObject go, GameObject go_parent, Vector3 pos, Vector3 scale, float angle = 0)
	{
		if (!go) return false;

		// A null go_parent detaches go to the scene root, where the local values below act as
		// world values. Setting parent keeps the world position, which the next lines overwrite.
		if (go_parent)
		{
			go.transform.parent = go_parent.transform;
		}
		else
		{
			go.transform.parent = null;
		}
		
		go.transform.localPosition = pos;
		go.transform.localScale = scale;
		go.transform.localEulerAngles = new Vector3(0, 0, angle);

		return true;
	}

	public static bool GoSetParent(GameObject go, GameObject go_parent, Vector3 pos)
	{
		return GoSetParent(go, go_parent, pos, Vector3.one, 0);
	}

	public static bool GoSetParent(this GameObject go, GameObject go_parent)
	{
		return GoSetParent(go, go_parent, Vector3.zero, Vector3.one, 0);
	}


	public static GameObject GoFindChild(this GameObject go, string child_name)
	{
		if (child_name == null) return null;
		if (!go) return null;

		// Transform.Find matches direct children by name and accepts a slash path such as
		// "panel/button" for deeper ones.
		Transform child = go.transform.Find(child_name);
		if (child)
		{
			return child.gameObject;
		}

		return null;
	}

	public static T ComponentFindChild<T>(this GameObject go, string child_name)
	{
		GameObject child = GoFindChild(go, child_name);
		// Returns default(T), which is null for a component type, when the child is missing.
		if (!child) return default(T);

		return (T)((object)child.GetComponent(typeof(T)));
	}


	//=======================================================================
	//NGUI関係
	//=======================================================================
	public static bool GoIsEnableButton(GameObject go)
	{
		if (!go) return false;

		UIButton button = go.GetComponent<UIButton>();
		if (button)
		{
			return button.isEnabled;
		}

		return false;
	}

	public static bool GoEnableButton(GameObject go, bool is_enable)
	{
		if (!go) return false;

		UIButton button = go.GetComponent<UIButton>();
		if (button)
		{
			button.isEnabled = is_enable;
			return true;
		}

		return false;
	}

	public static bool GoSetCallBackButtonOnClickEvent(GameObject go, MonoBehaviour target, string method_name)
	{
		if (!go || !target || method_name == null) return false;

		UIButton button = go.GetComponent<UIButton>();
		if (button)
		{
			//登録済みのEventDelegteを削除しておく.
			button.onClick.Clear();
			//イベントを登録.
			EventDelegate.Add(button.onClick, new EventDelegate(target, method_name));
			return true;
		}

		return true;
	}

	public static bool GoSetLabelText(this GameObject go, string text)
	{
		if (!go || text == null) return false;

		UILabel label = go.GetComponent<UILabel>();
		if (label)
		{
			label.text = text;
			return true;
		}
		
		return false;
	}

	//------------------------
	//UIWidget
	//------------------------
	public static void GoSetDepthUIPanel(GameObject go, int depth)
	{
		if (!go) return;

		UIPanel panel = go.GetComponent<UIPanel>();
		if (panel)
		{
			panel.depth = depth;
		}

		return;
	}
	
	public static void GoSetUISprite(GameObject go, string spr_name, UIAtlas ui_atlas = null, bool is_pixel_perfect = false)
	{
		if (!go || string.IsNullOrEmpty(spr_name)) return;

		UISprite sprite = go.GetComponent<UISprite>();
		if (!sprite) return;

		//UIAtlasを再設定する場合は値を指定されていた場合.
		if (ui_atlas)
		{
			sprite.atlas = ui_atlas;
		}
		//UIAtlasが指定されていない物を変更する事は何も出来ない.
		if (!sprite.atlas) return;
		
		//リストを取得.
		List<UISpriteData> spr_l = sprite.atlas.spriteList;
		if (spr_l == null) return;
		
		// The sprite name is set only when spr_name matches an entry in the atlas list by
		// string.CompareTo; with no match the sprite keeps its current name.
		foreach (UISpriteData data in spr_l)
		{
			if (0 == spr_name.CompareTo(data.name))
			{
				sprite.spriteName = data.name;
				if (is_pixel_perfect)
				{
					sprite.MakePixelPerfect();
				}
				break;
			}
		}
	}

	public static void GoSetUISprite(GameObject go, string spr_name, bool is_pixel_perfect)
	{
		GoSetUISprite(go, spr_name, (UIAtlas)null, is_pixel_perfect);
	}

	public static void GoSetUISprite(GameObject go, string spr_name, string atlas_path, bool is_pixel_perfect = false)
	{
		UIAtlas ui_atlas = Resources.Load<UIAtlas>(atlas_path);
		if (!ui_atlas) return;

		GoSetUISprite(go, spr_name, ui_atlas, is_pixel_perfect);
	}

	public static void GoSetFillAmountUISprite(GameObject go, float fill_amount)
	{
		if (!go) return;
		
		UISprite sprite = go.GetComponent<UISprite>();
		if (!sprite) return;

		sprite.fillAmount = fill_amount;

		return;
	}

	public static void GoSetValueUISlider(GameObject go, float value)
	{
		if (!go) return;
		
		UISlider slider = go.GetComponent<UISlider>();
		if (!slider) return;

		slider.value = value;

		return;
	}

	public static void GoSetDepthWidget(GameObject go, int depth)
	{
		if (!go) return;
		
		// The true argument includes inactive widgets, and every widget in the subtree, go's own
		// included, gets the same depth.
		UIWidget[] widget_l = go.GetComponentsInChildren<UIWidget>(true);
		foreach (UIWidget widget in widget_l)
		{
			widget.depth = depth;
		}

		return;
	}

	public static void GoAddDepthWidget(GameObject go, int depth)
	{
		if (!go) return;
		
		// Shifts every widget by the same amount, so depths 3 and 5 become 8 and 10 with depth 5,
		// keeping their relative order.
		UIWidget[] widget_l = go.GetComponentsInChildren<UIWidget>(true);
		foreach (UIWidget widget in widget_l)
		{
			widget.depth += depth;
		}

		return;
	}

	public static Color GoGetColorWidget(GameObject go)
	{
		if (!go) return Color.white;

		UIWidget widget = go.GetComponent<UIWidget>();
		if (widget)
		{
			return widget.color;
		}

		return Color.white;
	}

	public static bool GoSetColorWidget(GameObject go, Color color, bool is_children = false, bool is_set_diactive = true)
	{
		if (!go) return false;

		// With is_children, the whole subtree is set, and is_set_diactive decides whether inactive
		// widgets are included; otherwise only go's own widget changes. Returns true when at least
		// one widget was set.
		bool ret = false;
		if (is_children)
		{
			UIWidget[] widget_l = go.transform.GetComponentsInChildren<UIWidget>(is_set_diactive);
			foreach (UIWidget widget in widget_l)
			{
				widget.color = color;
				ret = true;
			}
		}
		else
		{
			UIWidget widget = go.GetComponent<UIWidget>();
			if (widget)
			{
				widget.color = color;
				ret = true;
			}
		}

		return ret;
	}


	//------------------------
	//UIScrollView
	//------------------------
	public static void GoScrollViewReset(GameObject go)
	{
		if (!go) return;

		UIScrollView scroll_view = go.GetComponent<UIScrollView>();
		if (scroll_view)
		{
			scroll_view.ResetPosition();
		}
		
		return;
	}

	public static void GoGridReset(GameObject go)
	{
		if (!go) return;

		UIGrid grid = go.GetComponent<UIGrid>();
		if (grid)
		{
			grid.Reposition();
		}
		
		return;
	}

	//=======================================================================
	//乱数関係
	//=======================================================================
	//1-seed = 0,new seed != 0
	public static void RandReset(int seed = 0)
	{
		// A seed of 0 reseeds from Environment.TickCount, milliseconds since system start, so runs
		// differ; any other value gives a repeatable sequence.
		if (seed == 0)
		{
			UnityEngine.Random.seed = Environment.TickCount;
		}
		else
		{
			UnityEngine.Random.seed = seed;
		}
	}

	//指定数以下の数値をランダムで取得.
	public static int RandGet(int max)
	{
		// Returns 0 to max-1, so max 10 gives 0 to 9; a max of 1 or less always gives 0.
		if (max <= 1) return 0;

		//UnityEngine.Randomのmaxは指定数-1である.
		return UnityEngine.Random.Range(0, max);
	}

	//指定数以下の数値をランダムで取得.
	public static float RandGet(float max)
	{
		// The float overload of Random.Range can return max itself, so RandGet(1f) may return
		// exactly 1; zero or negative max gives 0.
		if (max <= 0) return 0;

		return UnityEngine.Random.Range(0, max);
	}

	//範囲内でランダム.
	public static int RandRange(int min, int max)
	{
		//用意してあるRand関係を使用し、第二パラメーターに0を指定したら0.xxが常に発生するので
		//利用側の事を考えこの関数を用意した.
		if (min > max)
		{
			//min/maxの大小関係修正.
			int tmp = min;
			min = max;
			max = tmp;
		}
		
		// Adding 1 makes max inclusive with the int Random.Range: RandRange(5, 2) swaps to 2 and 5
		// and returns 2 to 5.
		return UnityEngine.Random.Range(min, max + 1);
	}
	public static float RandRange(float min, float max)
	{
		if (min > max)
		{
			//min/maxの大小関係修正.
			float tmp = min;
			min = max;
			max = tmp;
		}
		
		return UnityEngine.Random.Range(min, max);
	}

	//指定値以下か判定.
	public static bool RandPer(int per)
	{
		// rand is 0 to 99, so per 30 is true for 30 of the 100 values; per 0 or less never passes
		// and per 100 or more always does.
		int rand = UnityEngine.Random.Range(0, 100);
		if (rand < per) return true;
		
		return false;
	}

	//=======================================================================
	//角度関係
	//=======================================================================
	//角度を範囲内に補正(360以下に補正).
	public static float AngleNormalize(float angle)
	{
		// Only the integer part is wrapped; the fraction left after Floor is in [0,1) and is added
		// back. For -30.5, Floor gives -31 and fraction 0.5; -31 wraps to 329, giving 329.5 in
		// [0,360).
		int angle_int = Mathf.FloorToInt(angle);
		float angle_deg = angle - angle_int;

		for (;angle_int < 0; angle_int += 360){}
		for (;angle_int >= 360; angle_int -= 360){}

		return (angle_int + angle_deg);
	}
	

	//Degree(UIや、AngleXxxで取得した角度) => angle(3点計算やpyhthagoras等に使用される0度が3時方向の角度)に変換.
	public static float Degree2Angle(float degree)
	{
		// Subtracts 90 and normalizes: Atan2 degree 0, toward +x, becomes angle 270, and degree
		// 90, toward +y, becomes 0.
		return AngleNormalize(degree - 90);
	}

	//angle(3点計算やpyhthagoras等に使用される0度が3時方向の角度) => Degree(UIや、AngleXxxで取得した角度)に変換.
	public static float Angle2Degree(float angle)
	{
		return AngleNormalize(angle + 90);
	}

	//Degree=>Rad(Degreeはangleに変換してから計算する)
	public static float Angle2Radian(float angle)
	{
		// Adds the 90 back before converting, so the radian follows the Atan2 direction: angle 270
		// becomes 0 degrees, then 0 radians.
		return Angle2Degree(angle) * Mathf.Deg2Rad;
	}
	
	//Rad=>Degree(戻り値はangleで返ってくる)
	public static float Radian2Angle(float radian)
	{
		return Degree2Angle(radian * Mathf.Rad2Deg);
	}
	
	//Degreeを算出.
	public static float Degree3(Vector3 src_pos, Vector3 dst_pos)
	{
		float dx = dst_pos.x - src_pos.x;
		float dy = dst_pos.y - src_pos.y;
		
		// Atan2 gives -180 to 180 degrees, measured from +x toward +y; a target straight below
		// yields -90.
		return Mathf.Atan2(dy, dx) * Mathf.Rad2Deg;
	}
	public static float DegreeXZ(Vector3 src_pos, Vector3 dst_pos)
	{
		float dx = dst_pos.x - src_pos.x;
		float dy = dst_pos.z - src_pos.z;
		
		return Mathf.Atan2(dy, dx) * Mathf.Rad2Deg;
	}
	public static float Degree2(Vector2 src_pos, Vector2 dst_pos)
	{
		float dx = dst_pos.x - src_pos.x;
		float dy = dst_pos.y - src_pos.y;
		
		return Mathf.Atan2(dy, dx) * Mathf.Rad2Deg;
	}
	
	//angleを算出(pythagoras等に使用出来るように角度補正).
	public static float Angle3(Vector3 src_pos, Vector3 dst_pos)
	{
		// Returns the angle in [0,360) that Point3 accepts; a target straight to the right of src
		// gives 270.
		return Degree2Angle(Degree3(src_pos, dst_pos));
	}
	public static float AngleXZ(Vector3 src_pos, Vector3 dst_pos)
	{
		return Degree2Angle(DegreeXZ(src_pos, dst_pos));
	}
	public static float Angle2(Vector2 src_pos, Vector2 dst_pos)
	{
		return Degree2Angle(Degree2(src_pos, dst_pos));
	}

	//原点から任意の角度への始点2D(XYZ) => pitagoras原点へ座標を戻す(原点:float angle, 距離: float dist)
	public static Vector3 Point3(Vector3 origin, float angle, float dist)
	{
		// Trace: angle 270 becomes 0 radians, so cos 1 and sin 0 move the point dist along +x,
		// while angle 0 moves it along +y. Passing Angle3(a, b) places the result on the line from
		// a toward b.
		float radian = Angle2Radian(angle);
		Vector3 ret = new Vector3(origin.x, origin.y , origin.z);
		ret.x += (dist * Mathf.Cos(radian));
		ret.y += (dist * Mathf.Sin(radian));
		
		return ret;
	}
	public static Vector3 Point3(float angle, float dist)
	{
		return Point3(Vector3.zero, angle, dist);
	}
	/// <summary>
	/// Same as Point3, but offsets x and z and keeps y from origin, matching AngleXZ.
	/// </summary>
	public static Vector3 PointXZ(Vector3 origin, float angle, float dist)
	{
		float radian = Angle2Radian(angle);
		Vector3 ret = new Vector3(origin.x, origin.y , origin.z);
		ret.x += (dist * Mathf.Cos(radian));
		ret.z += (dist * Mathf.Sin(radian));
		
		return ret;
	}
	public static Vector3 PointXZ(float angle, float dist)
	{
		return PointXZ(Vector3.zero, angle, dist);
	}
	public static Vector2 Point2(Vector2 origin, float angle, float dist)
	{
		float radian = Angle2Radian(angle);
		Vector2 ret = new Vector2(origin.x, origin.y);
		ret.x += (dist * Mathf.Cos(radian));
		ret.y += (dist * Mathf.Sin(radian));
		
		return ret;
	}
	public static Vector2 Point2(float angle, float dist)
	{
		return Point2(Vector2.zero, angle, dist);
	}
}
