using UnityEngine;
using Xunit;
using static FirstScene;

/// <summary>
/// The tutorial on the home scene, opened as HomeStateInitialize opens it: its steps from s_tutorial,
/// the flag it saves and what its server calls leave in the kept user.
/// </summary>
public class TutorialTests
{
	/// <summary>
	/// The home scene in place of the start's scene: its root (tagged SceneRoot) and the egg table
	/// (tagged Gudetama) with the children the table finds.
	/// </summary>
	private static GameObject home()
	{
		GameObject start = GameObject.Find("StartScene");
		start.tag = "Untagged";
		Object.Destroy(start);

		GameObject root = new GameObject("Home");
		root.tag = "SceneRoot";
		GameObject table = child(root, "Kitchen/EggTable");
		table.tag = "Gudetama";
		GameObject sprite = child(table, "GudeAdult/Pivot/Sprite1");
		foreach (string name in new[] { "SerifSpawn", "Plate", "Fever", "StartFeverSign", "PororiParent/PrefabAttach", "PororiParent/HeavenAttach" }) child(table, name);
		child(table, "GudeAdult").AddComponent<Animation>();
		sprite.AddComponent<UISprite>();
		sprite.AddComponent<BoxCollider>();
		sprite.AddComponent<GudetamaSprite>();
		table.AddComponent<GameEggTable>();
		root.AddComponent<SceneRoot>();
		return root;
	}

	/// <summary>Taps the tutorial's guide text once it has been drawn: the tap that ends it moves the step on.</summary>
	private static void tapText(string tscene)
	{
		GameText text = null;
		Assert.True(GameStart.RunUntil(() => GameObject.Find(tscene) != null
			&& (text = GameObject.Find(tscene).GetComponentInChildren<GameText>()) != null
			&& text.transform.Find("Message").GetComponent<UILabel>().text.Length > 0 && text.transform.Find("TapNext").gameObject.activeSelf));
		text.SendMessage("OnClick");
	}

	[Fact]
	public void TheGoldEggStepSendsTheGiftOnceAndTheGoldEggsRiseByIt()
	{
		GameStart.NewDevice();
		GlobalObject global = GameStart.Start();
		home();
		int gold_egg = g2User.GetUserData().mGoldEgg;
		int from = GameStart.Server.Calls.Count;

		SceneManager.Search().OpenTScene("TSceneGoldEgg");
		tapText("TSceneGoldEgg");
		// The step that shows the gold egg waits for the gift's reply.
		tapText("TSceneGoldEgg");
		Assert.True(GameStart.RunUntil(() => !SceneManager.Search().IsTutorialMode()));

		Assert.Equal(1, GameStart.CallCount("user/tutorial_present", from));
		Assert.Equal(gold_egg + 10, g2User.GetUserData().mGoldEgg);
		Assert.Equal(1, global.cacheSave.GetFlagValue(StaticDataLoader.GetTutorialFlagNameById(7)));
	}
}
