/*
 * Spawns the food stuff sprites of an egg's recipe around a cookware and removes them again. Init
 * puts the i-th food stuff at the i-th position record, staggers their entry and tracks each
 * object in a list. ClearFoodStuff destroys the objects in that list and empties it.
 */
using UnityEngine;
	using System.Collections.Generic;

public class CookingFoodStuffs : MonoBehaviour {

	private s_food_stuff_positions.Record[] cookingFoodStuffPositions;
	private List<GameObject> foodStuffObjectList;

  void Awake() {
    foodStuffObjectList = new List<GameObject> ();
  }

	public void Init (int eggId, int cookWareId, bool isAlreadyCooking = false) {
		this.cookingFoodStuffPositions = StaticDataLoader.GetFoodStuffPositionByID (cookWareId);

		float foodStuffDelaySecond = 0.0f;
		GameObject foodStuffPrefab = Resources.Load<GameObject> ("Scenes/Home/CookingUI/FoodStuff");

		List<int> foodStuffIdList = DataFoodStuff.GetFoodStuffsByEggId (eggId);

		for (int cnt = 0; cnt < foodStuffIdList.Count; ++cnt) {
			int foodStuffId = foodStuffIdList [cnt];

			GameObject foodStuffGameObject = GameObject.Instantiate (foodStuffPrefab) as GameObject;
			Transform foodStuffTransform = foodStuffGameObject.transform;

			foodStuffTransform.parent = transform;
			foodStuffTransform.localScale = Vector3.one;

			// There must be at least as many position records as food stuffs, since they are
			// matched by index.
			foodStuffTransform.localPosition = new Vector2(this.cookingFoodStuffPositions[cnt].x, this.cookingFoodStuffPositions[cnt].y);
			
			UISprite uiSprite = foodStuffTransform.GetComponentInChildren<UISprite> ();
			uiSprite.depth = this.cookingFoodStuffPositions[cnt].depth;

			// Items left of centre (x below 0) use SetLeft and the others SetRight; an already
			// cooking cookware uses Idle for all of them.
			FoodStuff.AnimeType animeType = FoodStuff.AnimeType.SetRight;
			if (foodStuffTransform.localPosition.x < 0) {
				animeType = FoodStuff.AnimeType.SetLeft;
			}
			if (isAlreadyCooking) {
				animeType = FoodStuff.AnimeType.Idle;
			}
			foodStuffGameObject.GetComponent<FoodStuff> ().Init (foodStuffId, animeType, foodStuffDelaySecond);

			// The delays grow per item as 0, D, 2D and so on, where D is the configured entry
			// delay.
			foodStuffDelaySecond += Constants.DELAY_FOODSTUFF_ENTRY_SECOND;
			this.foodStuffObjectList.Add (foodStuffGameObject);
		}
	}

	public void ClearFoodStuff() {
		foreach (GameObject foodStuff in this.foodStuffObjectList) {
			GameObject.Destroy (foodStuff);
		}
		foodStuffObjectList.Clear ();
	}

	void Update () {
	}
}
