/*
 * Shows one announcement popup whose title, optional subtitle, explanation and icon depend on an
 * announce type. Init saves the back-key flag, registers Close with the back dispatcher, hides the
 * subtitle, then hands off to a per-type initializer. Each initializer reads an announce text
 * record, mostly found by the type's integer value as category id. It formats that record with
 * names from item, recipe, cookware or egg data and adds an icon prefab under the Item node. On
 * destruction the popup restores the back-key flag and asks userAnnounce to check the same place
 * again, so queued announcements open one after another.
 */
using System;
using UnityEngine;

public class PopupAnnounce : PopupController
{
	/// <summary>
	/// Value of bTempoTemporarilyEffective at Init. FinishOpen sets the flag to true, and
	/// DestroySelf restores this saved value.
	/// </summary>
	private bool bBackKeyEnable;

	/// <summary>
	/// Makes OnClickBackButton act only once per popup.
	/// </summary>
	private bool is_click;

	private UILabel mTitle;

	private UILabel mSubTitle;

	private UILabel mExplain;

	private Transform mItemParent;

	/// <summary>
	/// Passed to CheckPopupAnnounce on destroy so the next announcement for the same place is
	/// shown.
	/// </summary>
	private UserAnnounce.eAnnouncePlace mPlace;

	/// <summary>
	/// The label properties below each find their child by a fixed path on first use and cache it.
	/// </summary>
	private UILabel title
	{
		get
		{
			if (this.mTitle == null)
			{
				this.mTitle = base.transform.FindChild("TransformObject/LabelTitle").GetComponent<UILabel>();
			}
			return this.mTitle;
		}
	}

	private UILabel subTitle
	{
		get
		{
			if (this.mSubTitle == null)
			{
				this.mSubTitle = base.transform.FindChild("TransformObject/LabelSubTitle").GetComponent<UILabel>();
			}
			return this.mSubTitle;
		}
	}

	private UILabel explain
	{
		get
		{
			if (this.mExplain == null)
			{
				this.mExplain = base.transform.FindChild("TransformObject/Explain/LabelExplain").GetComponent<UILabel>();
			}
			return this.mExplain;
		}
	}

	private Transform itemParent
	{
		get
		{
			if (this.mItemParent == null)
			{
				this.mItemParent = base.transform.FindChild("TransformObject/Item");
			}
			return this.mItemParent;
		}
	}

	public override void StartOpenAnimation()
	{
		base.StartOpenAnimation();
		// The sound effect is looked up by the enum member's name as a string.
		this.globalObject.soundManager.PlaySE(SoundManager.eSEName.MaxComboSuccess.ToString(), false);
	}

	public void Init(CacheSave.eAnnounceType type, int id, int num, UserAnnounce.eAnnouncePlace place)
	{
		// Saved before FinishOpen changes the flag.
		this.bBackKeyEnable = BackButtonDispatcher.bTempoTemporarilyEffective;
		this.is_click = false;
		BackButtonDispatcher.Add(new BackButtonDispatcher.BackDelegate(base.Close), false);
		this.mPlace = place;
		// The subtitle starts hidden. Each initializer shows it only when the record's sub_title
		// is not the literal text "NULL".
		this.subTitle.gameObject.SetActive(false);
		// Any type without a case here leaves the prefab's labels unchanged.
		switch (type)
		{
		case CacheSave.eAnnounceType.COOK_WARE:
			this.InitCookwareOpen(type, id);
			break;
		case CacheSave.eAnnounceType.GET_RECIPE:
			this.InitRecipeOpen(type, id);
			break;
		case CacheSave.eAnnounceType.SECRET_EGG:
			this.InitSecretGudetama(type, id);
			break;
		case CacheSave.eAnnounceType.GET_ITEM:
			this.InitItemGet(type, id, num);
			break;
		case CacheSave.eAnnounceType.GET_LUNCH_BOX:
			// This type is shown by a different popup. Here it only logs an error, and no text or
			// icon is set.
			UnityEngine.Debug.LogError("PopupAnnounceGetLunchBoxObjectを呼んでください:" + type + "\nid:" + id);
			break;
		case CacheSave.eAnnounceType.SYSTEM_OPEN:
			this.InitSystemOpen(type, id);
			break;
		case CacheSave.eAnnounceType.EGG_LEVELUP:
			this.InitLevelup(type, id);
			break;
		case CacheSave.eAnnounceType.SILVER_COMPLETE:
			this.InitRecipeCompleteSilver(type, id);
			break;
		case CacheSave.eAnnounceType.GOLD_COMPLETE:
			this.InitRecipeCompleteGold(type, id);
			break;
		case CacheSave.eAnnounceType.DAILY_ACHIEVEMENT_OPEN:
			this.InitDailyChallengeOpen(type, id);
			break;
		case CacheSave.eAnnounceType.CLEAR_LINK_FOUNDATION:
			this.InitLinkOpen(type, id);
			break;
		}
	}

	/// <summary>
	/// Loads a prefab by name from Resources/AnnounceItems and places it under Item with unit
	/// scale, zero position and zero rotation. Each call adds another instance.
	/// </summary>
	private GameObject CreateItemIcon(string prefabName)
	{
		GameObject prefab = Resources.Load("AnnounceItems/" + prefabName) as GameObject;
		GameObject instance = UnityEngine.Object.Instantiate(prefab) as GameObject;
		Transform transform = instance.transform;
		transform.parent = this.itemParent;
		transform.localScale = Vector3.one;
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.Euler(Vector3.zero);
		prefab = null;
		return instance;
	}

	/// <summary>
	/// Explanation arguments are {0} silver egg name, {1} num, {2} gold egg name and {3} num / id.
	/// That last value uses integer division, so num 25 with id 10 gives 2.
	/// </summary>
	private void InitSilverEggExchange(CacheSave.eAnnounceType type, int id, int num)
	{
		DataItem.Data silverEggData = DataItem.GetItemDataById(DataItem.ITEM_ID_SILVER_EGG);
		DataItem.Data goldEggData = DataItem.GetItemDataById(DataItem.ITEM_ID_GOLD_EGG);
		s_announce_text.Record record = null;
		int announceTextIdByCategoryId = StaticDataLoader.GetAnnounceTextIdByCategoryId((int)type);
		record = StaticDataLoader.GetAnnounceText(announceTextIdByCategoryId);
		if (record != null)
		{
			this.title.text = record.title;
			if (record.sub_title != "NULL")
			{
				// The subtitle reads as the silver name, an arrow, then the gold name.
				this.subTitle.text = string.Format(record.sub_title, silverEggData.mName + "→" + goldEggData.mName);
				this.subTitle.gameObject.SetActive(true);
			}
			this.explain.text = string.Format(record.text, new object[]
			{
				silverEggData.mName,
				num,
				goldEggData.mName,
				num / id
			});
		}
	}

	/// <summary>
	/// Here id is an item id. The explanation gets {0} item name and {1} num, and the icon sprite
	/// is chosen by the same id.
	/// </summary>
	private void InitItemGet(CacheSave.eAnnounceType type, int id, int num)
	{
		DataItem.Data itemDataById = DataItem.GetItemDataById(id);
		s_announce_text.Record record = null;
		string itemName = itemDataById.mName;
		int announceTextIdByCategoryId = StaticDataLoader.GetAnnounceTextIdByCategoryId((int)type);
		record = StaticDataLoader.GetAnnounceText(announceTextIdByCategoryId);
		if (record != null)
		{
			this.title.text = record.title;
			if (record.sub_title != "NULL")
			{
				this.subTitle.text = string.Format(record.sub_title, itemName);
				this.subTitle.gameObject.SetActive(true);
			}
			this.explain.text = string.Format(record.text, itemName, num);
		}
		GameObject gameObject = this.CreateItemIcon("GetItemIcon");
		UISprite sprite = Common.ComponentFindChild<UISprite>(gameObject, "Icon");
		this.globalObject.atlases.SetItemIconSprite(sprite, id);
	}

	private void InitSystemOpen(CacheSave.eAnnounceType type, int id)
	{
		// Here id is an item effect type, not an item id. The text record is found by that effect
		// id rather than by category, and the explanation is used unformatted.
		DataItem.Data itemDataByEffType = DataItem.GetItemDataByEffType(id);
		s_announce_text.Record record = null;
		string itemName = itemDataByEffType.mName;
		int announceTextIdByItemEffectId = StaticDataLoader.GetAnnounceTextIdByItemEffectId(id);
		record = StaticDataLoader.GetAnnounceText(announceTextIdByItemEffectId);
		if (record != null)
		{
			this.title.text = record.title;
			if (record.sub_title != "NULL")
			{
				this.subTitle.text = string.Format(record.sub_title, itemName);
				this.subTitle.gameObject.SetActive(true);
			}
			this.explain.text = record.text;
		}
		AnnounceItemSystemOpen component = this.CreateItemIcon("SystemOpen").GetComponent<AnnounceItemSystemOpen>();
		// The icon is set up from the resolved item's own id, not from the effect id.
		component.Init(itemDataByEffType.mId);
	}

	private void InitLinkOpen(CacheSave.eAnnounceType type, int id)
	{
		// Here id is an item id. Its name fills the subtitle and explanation, and the same id sets
		// up the system-open icon.
		DataItem.Data itemDataById = DataItem.GetItemDataById(id);
		s_announce_text.Record record = null;
		string itemName = itemDataById.mName;
		int announceTextIdByCategoryId = StaticDataLoader.GetAnnounceTextIdByCategoryId((int)type);
		record = StaticDataLoader.GetAnnounceText(announceTextIdByCategoryId);
		if (record != null)
		{
			this.title.text = record.title;
			if (record.sub_title != "NULL")
			{
				this.subTitle.text = string.Format(record.sub_title, itemName);
				this.subTitle.gameObject.SetActive(true);
			}
			this.explain.text = string.Format(record.text, itemName);
		}
		AnnounceItemSystemOpen component = this.CreateItemIcon("SystemOpen").GetComponent<AnnounceItemSystemOpen>();
		component.Init(itemDataById.mId);
	}

	private void InitDailyChallengeOpen(CacheSave.eAnnounceType type, int id)
	{
		// Turns on the prefab's Daily child. All text comes straight from the record, and no icon
		// is created.
		GameObject gameObject = Common.GoFindChild(base.gameObject, "TransformObject/Daily");
		gameObject.SetActive(true);
		int announceTextIdByCategoryId = StaticDataLoader.GetAnnounceTextIdByCategoryId((int)type);
		s_announce_text.Record record;
		record = StaticDataLoader.GetAnnounceText(announceTextIdByCategoryId);
		if (record != null)
		{
			this.title.text = record.title;
			if (record.sub_title != "NULL")
			{
				this.subTitle.text = record.sub_title;
				this.subTitle.gameObject.SetActive(true);
			}
			this.explain.text = record.text;
		}
	}

	/// <summary>
	/// This is the only case that formats the title as well. Text is set only when both the record
	/// and the item exist.
	/// </summary>
	private void InitCookwareOpen(CacheSave.eAnnounceType type, int id)
	{
		int announceTextIdByCategoryId = StaticDataLoader.GetAnnounceTextIdByCategoryId((int)type);
		s_announce_text.Record announceText = StaticDataLoader.GetAnnounceText(announceTextIdByCategoryId);
		if (announceText != null)
		{
			DataItem.Data itemDataById = DataItem.GetItemDataById(id);
			if (itemDataById != null)
			{
				string itemName = itemDataById.mName;
				this.title.text = string.Format(announceText.title, itemName);
				if (announceText.sub_title != "NULL")
				{
					this.subTitle.text = string.Format(announceText.sub_title, itemName);
					this.subTitle.gameObject.SetActive(true);
				}
				this.explain.text = string.Format(announceText.text, itemName);
			}
		}
		// The cookware icon is created and set up with id even if the text lookup failed.
		AnnounceItemCookware component = this.CreateItemIcon("Cookware").GetComponent<AnnounceItemCookware>();
		component.Init(id);
	}

	/// <summary>
	/// Here id is a recipe id. The explanation gets {0} the recipe's cookware name and {1} the
	/// recipe name.
	/// </summary>
	private void InitRecipeOpen(CacheSave.eAnnounceType type, int id)
	{
		this.CreateItemIcon("Recipe");
		int announceTextIdByCategoryId = StaticDataLoader.GetAnnounceTextIdByCategoryId((int)type);
		s_announce_text.Record announceText = StaticDataLoader.GetAnnounceText(announceTextIdByCategoryId);
		if (announceText != null)
		{
			DataRecipe.Data recipeDataById = DataRecipe.GetRecipeDataById(id);
			int num = recipeDataById.mCookWareId;
			string cookwareNameById = StaticDataLoader.GetCookwareNameById(num);
			string recipeName = recipeDataById.mName;
			this.title.text = announceText.title;
			if (announceText.sub_title != "NULL")
			{
				this.subTitle.text = string.Format(announceText.sub_title, recipeName);
				this.subTitle.gameObject.SetActive(true);
			}
			this.CreateItemIcon("Recipe");
			this.explain.text = string.Format(announceText.text, cookwareNameById, recipeName);
		}
	}

	/// <summary>
	/// Here id is the new level, so the subtitle gets the previous and new level; for example, id 5
	/// gives 4 and 5.
	/// </summary>
	private void InitLevelup(CacheSave.eAnnounceType type, int id)
	{
		this.CreateItemIcon("LevelUp");
		int announceTextIdByCategoryId = StaticDataLoader.GetAnnounceTextIdByCategoryId((int)type);
		s_announce_text.Record announceText = StaticDataLoader.GetAnnounceText(announceTextIdByCategoryId);
		if (announceText != null)
		{
			this.title.text = announceText.title;
			if (announceText.sub_title != "NULL")
			{
				this.subTitle.text = string.Format(announceText.sub_title, id - 1, id);
				this.subTitle.gameObject.SetActive(true);
			}
			this.explain.text = announceText.text;
		}
		// Refreshes the header's level display and reports the stored user level through
		// TapJoyHelper.
		HeaderAccessor.panelObject.GetComponent<Header>().ReflectLevel();
		TapJoyHelper.SetUserLevel(g2User.GetUserData().mLevel);
	}

	/// <summary>
	/// Same text layout as recipe open, with the silver completion icon.
	/// </summary>
	private void InitRecipeCompleteSilver(CacheSave.eAnnounceType type, int id)
	{
		this.CreateItemIcon("CompleteRecipeSilver");
		int announceTextIdByCategoryId = StaticDataLoader.GetAnnounceTextIdByCategoryId((int)type);
		s_announce_text.Record announceText = StaticDataLoader.GetAnnounceText(announceTextIdByCategoryId);
		if (announceText != null)
		{
			DataRecipe.Data recipeDataById = DataRecipe.GetRecipeDataById(id);
			string cookwareNameById = StaticDataLoader.GetCookwareNameById(recipeDataById.mCookWareId);
			string recipeName = recipeDataById.mName;
			this.title.text = announceText.title;
			if (announceText.sub_title != "NULL")
			{
				this.subTitle.text = string.Format(announceText.sub_title, recipeName);
				this.subTitle.gameObject.SetActive(true);
			}
			this.explain.text = string.Format(announceText.text, cookwareNameById, recipeName);
		}
	}

	/// <summary>
	/// Same as the silver case, with the gold completion icon.
	/// </summary>
	private void InitRecipeCompleteGold(CacheSave.eAnnounceType type, int id)
	{
		this.CreateItemIcon("CompleteRecipeGold");
		int announceTextIdByCategoryId = StaticDataLoader.GetAnnounceTextIdByCategoryId((int)type);
		s_announce_text.Record announceText = StaticDataLoader.GetAnnounceText(announceTextIdByCategoryId);
		if (announceText != null)
		{
			DataRecipe.Data recipeDataById = DataRecipe.GetRecipeDataById(id);
			string cookwareNameById = StaticDataLoader.GetCookwareNameById(recipeDataById.mCookWareId);
			string recipeName = recipeDataById.mName;
			this.title.text = announceText.title;
			if (announceText.sub_title != "NULL")
			{
				this.subTitle.text = string.Format(announceText.sub_title, recipeName);
				this.subTitle.gameObject.SetActive(true);
			}
			this.explain.text = string.Format(announceText.text, cookwareNameById, recipeName);
		}
	}

	private void InitSecretGudetama(CacheSave.eAnnounceType type, int id)
	{
		// Here id is an egg id. The icon uses the egg's small sprite at pixel-perfect size.
		GameObject gameObject = this.CreateItemIcon("SecretEgg");
		UISprite component = gameObject.transform.FindChild("Icon").GetComponent<UISprite>();
		this.globalObject.atlases.SetSpriteByEggId(component, id, Atlases.eCharaSpriteType.SMALL);
		component.MakePixelPerfect();
		int announceTextIdByCategoryId = StaticDataLoader.GetAnnounceTextIdByCategoryId((int)type);
		s_announce_text.Record announceText = StaticDataLoader.GetAnnounceText(announceTextIdByCategoryId);
		if (announceText != null)
		{
			string eggName = DataEgg.GetEggDataById(id).mName;
			this.title.text = announceText.title;
			if (announceText.sub_title != "NULL")
			{
				this.subTitle.text = string.Format(announceText.sub_title, eggName);
				this.subTitle.gameObject.SetActive(true);
			}
			// The egg's recipe is found through the recipe-egg link. The explanation gets {0}
			// cookware name, {1} recipe name and {2} egg name.
			DataRecipeEgg.Data recipeEggDataById = DataRecipeEgg.GetRecipeEggDataById(id);
			DataRecipe.Data recipeDataById = DataRecipe.GetRecipeDataById(recipeEggDataById.mRecipeId);
			string cookwareNameById = StaticDataLoader.GetCookwareNameById(recipeDataById.mCookWareId);
			string recipeName = recipeDataById.mName;
			this.explain.text = string.Format(announceText.text, cookwareNameById, recipeName, eggName);
		}
	}

	/// <summary>
	/// The flag is restored before the base teardown, and the next announcement check runs after
	/// it.
	/// </summary>
	public override void DestroySelf()
	{
		BackButtonDispatcher.bTempoTemporarilyEffective = this.bBackKeyEnable;
		base.DestroySelf();
		this.globalObject.userAnnounce.CheckPopupAnnounce(this.mPlace);
	}

	public void OnClickBackButton()
	{
		// Stops a repeated tap from popping more than one entry off the back dispatcher.
		if (this.is_click)
		{
			return;
		}
		this.is_click = true;
		BackButtonDispatcher.PopAndExecute();
	}

	public override void FinishOpen()
	{
		base.FinishOpen();
		// The back key is enabled only once the open animation has finished.
		BackButtonDispatcher.bTempoTemporarilyEffective = true;
	}
}
