using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;
using static FirstScene;

/// <summary>
/// The lunch-box editor's undo: each step the editor records (create, select, move, delete) is
/// taken back by LunchBoxUndo in reverse order, each to the state before it.
/// </summary>
public class LunchBoxUndoTests
{
	private const int FOOD_ID = 1001;

	/// <summary>
	/// The objects of the lunch-box scene that LunchBoxManager looks up by name. The UI root scales
	/// world units to pixels, as NGUI's does (a 1280-high screen).
	/// </summary>
	private static LunchBoxManager createScene()
	{
		Engine.Reset();
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();

		GameObject root = new GameObject("LunchBox");
		child(root, "FoodObjectParent");
		child(root, "FoodObjectSourcesParent");
		GameObject operation = child(root, "OperationPanel");
		child(operation, "Panel").AddComponent<UISprite>();
		child(operation, "Button");
		operation.AddComponent<OperationPanel>();
		child(root, "GudePanel").AddComponent<FoodPanel>();
		child(root, "FoodPanel").AddComponent<FoodPanel>();
		child(root, "BoxPanel").AddComponent<FoodPanel>();
		GameObject dust = child(root, "DustPanel/Dustbox");
		dust.transform.localPosition = new Vector3(0f, 560f, 0f);
		dust.AddComponent<BoxCollider>();
		dust.AddComponent<LunchBoxDustBox>();
		GameObject count = child(root, "CountObject");
		child(count, "ButtonIcon/Labels/LabelNum").AddComponent<UILabel>();
		child(count, "ButtonIcon/Labels/LabelMax").AddComponent<UILabel>();
		count.AddComponent<LunchBoxLabelObjectCount>();
		LunchBoxUndo undo = child(root, "Undo").AddComponent<LunchBoxUndo>();
		root.transform.localScale = new Vector3(1f / 640f, 1f / 640f, 1f);

		// LunchBoxUndo starts itself on its first frame.
		Engine.RunFrame(1f / 60f);
		Assert.Same(undo, LunchBoxUndo.GetInstance());

		new GameObject("Global").AddComponent<GlobalObject>();
		new GameObject("SoundManager").AddComponent<SoundManager>();
		LunchBoxManager manager = root.AddComponent<LunchBoxManager>();

		// What Init and the food prefab would give: Init also loads the saved box, its art and its
		// colliders from the downloaded data, and the prefab is scene content that is not written,
		// so the test sets the instance and hands in the food template built by FoodObject itself.
		typeof(LunchBoxManager).GetField("sInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, manager);
		GameObject template = new GameObject("FoodObject");
		template.AddComponent<BoxCollider>();
		FoodObject source = template.AddComponent<FoodObject>();
		UISprite sprite = new GameObject("FoodSprite0").AddComponent<UISprite>();
		sprite.width = 100;
		sprite.height = 80;
		source.CreateSource(FOOD_ID, (int)DataLunchBox.eLUNCHBOX_TYPE.NORMAL, (int)DataLunchBox.eLUNCHBOX_CATEGORY.OKAZU,
			1f, 0.5f, 2f, new List<UISprite> { sprite });
		template.transform.parent = root.transform.Find("FoodObjectSourcesParent");
		template.SetActive(false);
		LinkedList<FoodObject> sources = new LinkedList<FoodObject>();
		sources.AddLast(source);
		typeof(LunchBoxManager).GetField("mFoodObjectSources", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(manager, sources);
		return manager;
	}

	/// <summary>
	/// A finger drag of a placed food: press, the food follows to the new place, release.
	/// </summary>
	private static void drag(LunchBoxManager manager, FoodObject food, Vector2 to, float rotation)
	{
		manager.OnPressFoodObject(food, true);
		food.SetPosition(to);
		food.SetRotation(rotation);
		manager.OnPressFoodObject(food, false);
	}

	[Fact]
	public void UndoTakesBackDeleteMoveAndCreateStepByStep()
	{
		LunchBoxManager manager = createScene();
		LunchBoxUndo undo = LunchBoxUndo.GetInstance();

		FoodObject food = manager.AddFoodObject(FOOD_ID, new Vector2(0f, 0.2f));
		int instance_id = food.mInstanceId;
		drag(manager, food, new Vector2(0.3f, 0.5f), 30f);
		// Dropped above the dust limit: deleted.
		drag(manager, food, new Vector2(0.3f, 1f), 30f);
		Assert.Empty(manager.foodObjects);

		// 1: the delete - the food is back where it was dropped before, with its instance id.
		undo.Undo();
		FoodObject restored = Assert.Single(manager.foodObjects);
		Assert.NotSame(food, restored);
		Assert.Equal(instance_id, restored.mInstanceId);
		Assert.Equal(new Vector2(0.3f, 0.5f), restored.mPosition);
		Assert.Equal(30f, restored.mRotation);
		Assert.Equal(1f, restored.mScale);

		// 2: the move - back to where it was created.
		undo.Undo();
		Assert.Same(restored, Assert.Single(manager.foodObjects));
		Assert.Equal(new Vector2(0f, 0.2f), restored.mPosition);
		Assert.Equal(0f, restored.mRotation);

		// 3: the selection - nothing moves.
		undo.Undo();
		Assert.Same(restored, Assert.Single(manager.foodObjects));
		Assert.Equal(new Vector2(0f, 0.2f), restored.mPosition);

		// 4: the create - the box is empty again, and nothing is left to undo.
		undo.Undo();
		Assert.Empty(manager.foodObjects);
		undo.Undo();
		Assert.Empty(manager.foodObjects);
	}
}
