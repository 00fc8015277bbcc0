/*
 * Maps game ids and names to sprite names and points NGUI sprites at the atlas that holds them.
 * Each atlas group is a list field that Awake clears and nulls through Release. The first read of
 * the group's private property then fetches its records from StaticDataLoader by an
 * eAssetBundleAtlas id and loads them through LoadAtlases and ABLoader. The public Set methods
 * build a sprite name, assign it, and pick the atlas with GetAtlasBySpriteName, which scans one
 * group for the first atlas that contains that name. Calling Release again drops every group, so
 * the next lookup loads it again.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 *	Atlasesクラス.
 */
public class Atlases : MonoBehaviour
{
    /// <summary>
    /// AB化したAtlasの列挙型
    /// ここで追加したAtlasたちはs_ab_atlases.xlsxにも情報を追加する必要がある
    /// </summary>
    public enum eAssetBundleAtlas
    {
        /// <summary>
        /// Values run from 0 in declaration order, so adding a member anywhere but the end shifts
        /// the id of every member after it.
        /// </summary>
        AB_ATLAS_ID_EGG = 0,
        AB_ATLAS_ID_EGG_SMALL,
        AB_ATLAS_ID_EGG_200,
        AB_ATLAS_ID_EGG_BUTTON,
        AB_ATLAS_ID_EGG_SERIF,
        AB_ATLAS_ID_LUNCHBOX,
		AB_ATLAS_ID_HELP,
        AB_ATLAS_ID_SHOP_ICON,
		AB_ATLAS_ID_GACHA_ITEM,
        AB_ATLAS_ID_COOKWARE_ICON,
        AB_ATLAS_ID_LUNCHBOX_ICON,
    }

	/**
	 * キャラタイプ.
	 */
	public enum eCharaSpriteType
	{
		/// <summary>
		/// The numbers are given explicitly, so the source order differs from the numeric order.
		/// SetSpriteByEggId switches on the names, so the numbers do not matter there.
		/// </summary>
		NORMAL = 0,
		CHARA200 = 2,
		SMALL = 1,
		ICON = 3,
	}

	/// <summary>
	/// SetLunchboxSprite treats FOOD as one case and every other value as the icon group.
	/// </summary>
	public enum eLunchBoxAtlasType
	{
		FOOD,
		ICON,
	}

	//AabリソースのAtlasパス.
	private const string AB_ATLAS_PATH = "Atlases/";
    
    //private variable
    [SerializeField]
	private List<UIAtlas> mAtlasChara;

	[SerializeField]
	private List<UIAtlas> mAtlasCharasmall;

	[SerializeField]
	private List<UIAtlas> mAtlasChara200;

	[SerializeField]
	private List<UIAtlas> mAtlasCharaButton;

	[SerializeField]
	private List<UIAtlas> mAtlasSerif;

    [SerializeField]
    private List<UIAtlas> mCookwareIconAtlasses;

    [SerializeField]
    private List<UIAtlas> mItemIconAtlasses;

	[SerializeField]
	private List<UIAtlas> mLunchboxAtlases;

    [SerializeField]
    private List<UIAtlas> mLunchboxIconAtlases;

    //cache object
    private List<UIAtlas> atlasChara
	{
		// Loads only while the field is null. An empty list from LoadAtlases is kept and is not
		// retried until Release nulls the field again.
		get
		{
			if(this.mAtlasChara == null)
			{
				var dirList = StaticDataLoader.GetABAtlasNamesById(eAssetBundleAtlas.AB_ATLAS_ID_EGG);
				this.mAtlasChara = Atlases.LoadAtlases(dirList);
			}
			return this.mAtlasChara;
		}
	}

	private List<UIAtlas> atlasCharasmall
	{
		get
		{
			if(this.mAtlasCharasmall == null)
			{
				var dirList = StaticDataLoader.GetABAtlasNamesById(eAssetBundleAtlas.AB_ATLAS_ID_EGG_SMALL);
				this.mAtlasCharasmall = Atlases.LoadAtlases(dirList);
			}
			return this.mAtlasCharasmall;
		}
	}

	private List<UIAtlas> atlasChara200
	{
		get
		{
			if(this.mAtlasChara200 == null)
			{
				var dirList = StaticDataLoader.GetABAtlasNamesById(eAssetBundleAtlas.AB_ATLAS_ID_EGG_200);
				this.mAtlasChara200 = Atlases.LoadAtlases(dirList);
			}
			return this.mAtlasChara200;
		}
	}

	private List<UIAtlas> atlasCharaButton
	{
		get
		{
			if(this.mAtlasCharaButton == null)
			{
				var dirList = StaticDataLoader.GetABAtlasNamesById(eAssetBundleAtlas.AB_ATLAS_ID_EGG_BUTTON);
				this.mAtlasCharaButton = Atlases.LoadAtlases(dirList);
			}
			return this.mAtlasCharaButton;
		}
	}

	private List<UIAtlas> atlasSerif
	{
		get
		{
			if(this.mAtlasSerif == null)
			{
				var dirList = StaticDataLoader.GetABAtlasNamesById(eAssetBundleAtlas.AB_ATLAS_ID_EGG_SERIF);
				this.mAtlasSerif = Atlases.LoadAtlases(dirList);
			}
			return this.mAtlasSerif;
		}
	}

    private List<UIAtlas> cookwareIconAtlasses
	{
		get
		{
			if(this.mCookwareIconAtlasses == null)
			{
				var dirList = StaticDataLoader.GetABAtlasNamesById(eAssetBundleAtlas.AB_ATLAS_ID_COOKWARE_ICON);
				var ret = Atlases.LoadAtlases(dirList);
				this.mCookwareIconAtlasses = ret;
			}
			return this.mCookwareIconAtlasses;
		}
	}

	//ガチャアイテムアイコン用Atlas.
	private List<UIAtlas> itemIconAtlasses
	{
		get
		{
			if(this.mItemIconAtlasses == null)
			{
                var dirList = StaticDataLoader.GetABAtlasNamesById (eAssetBundleAtlas.AB_ATLAS_ID_SHOP_ICON);
				var ret = Atlases.LoadAtlases(dirList);
				dirList = null;
				this.mItemIconAtlasses = ret;
			}
			return this.mItemIconAtlasses;
		}
	}

	private List<UIAtlas> lunchboxAtlases
	{
		get
		{
			if(this.mLunchboxAtlases == null)
			{
				var dirList = StaticDataLoader.GetABAtlasNamesById(eAssetBundleAtlas.AB_ATLAS_ID_LUNCHBOX);
				var ret = Atlases.LoadAtlases(dirList);
				this.mLunchboxAtlases = ret;
			}
			return this.mLunchboxAtlases;
		}
	}

    private List<UIAtlas> lunchboxIconAtlases
    {
        get
        {
            if(this.mLunchboxIconAtlases == null)
            {
                var dirList = StaticDataLoader.GetABAtlasNamesById(eAssetBundleAtlas.AB_ATLAS_ID_LUNCHBOX_ICON);
                var ret = Atlases.LoadAtlases(dirList);
                this.mLunchboxIconAtlases = ret;
            }
            return this.mLunchboxIconAtlases;
        }
    }
    //public function
	public static List<UIAtlas> LoadAtlases(List<s_ab_atlases.Record> nameList)
	{
		// Builds a new list on each call. Records whose atlas ABLoader cannot load are skipped, so
		// the result can be shorter than nameList, or empty. A null nameList throws in the
		// foreach.
		List<UIAtlas> atlasList = new List<UIAtlas>();
		foreach(var r in nameList)
		{
			var atlas = ABLoader.Load<UIAtlas>(Atlases.AB_ATLAS_PATH + r.path, r.atlas_name);
            if (atlas == null)
            {
                continue;
            }

			atlasList.Add(ABLoader.Load<UIAtlas>(Atlases.AB_ATLAS_PATH + r.path, r.atlas_name));
		}
		return atlasList;
	}
	
	public static UIAtlas GetAtlasBySpriteName(string spriteName, List<UIAtlas> atlasses)
	{
		// Returns null when the list is null, when no atlas has the sprite, or when the scan
		// reaches a null entry before a match. In that last case later atlases are not searched:
		// with [A, null, B] and the sprite only in B, the result is null.
		if(atlasses == null)
		{
			return null;
		}
		foreach(UIAtlas atlas in atlasses)
		{
			if(atlas == null)
			{
				return null;
			}
			if(atlas.GetSprite(spriteName) != null)
			{
				return atlas;
			}
		}
		return null;
	}
	
	//unity event
	public void Awake()
	{
		// Clears and nulls every group on wake, including lists filled in the Inspector, so the
		// atlases come from the lazy loaders instead.
		this.Release();
	}
	
	public void Release()
	{
		// Clear empties the list object in place before the field is dropped, so any caller still
		// holding that list sees it empty as well.
		this.Release(this.mAtlasChara);
		this.mAtlasChara = null;

		this.Release(this.mAtlasCharasmall);
		this.mAtlasCharasmall = null;
		
		this.Release(this.mAtlasChara200);
		this.mAtlasChara200 = null;
		
		this.Release(this.mAtlasCharaButton);
		this.mAtlasCharaButton = null;
		
		this.Release(this.mAtlasSerif);
		this.mAtlasSerif = null;

		//ガチャアイテムアイコン用Atlas.
		this.Release(this.mItemIconAtlasses);
		this.mItemIconAtlasses = null;

        this.Release(this.mCookwareIconAtlasses);
        this.mCookwareIconAtlasses = null;
		
		this.Release(this.mLunchboxAtlases);
		this.mLunchboxAtlases = null;

        this.Release(this.mLunchboxIconAtlases);
        this.mLunchboxIconAtlases = null;
	}

    private void Release(List<UIAtlas> atlases)
	{
		if(atlases == null)
		{
			return;
		}
		atlases.Clear();
	}
    
    /// <summary>
    /// タマゴIDから利用するSpriteを設定
    /// </summary>
    public void SetSpriteByEggId(UISprite sprite, int egg_id, eCharaSpriteType spriteType)
    {
        if (!sprite)
        {
            return;
        }
        // The name is assigned before the atlas lookup, which reads it back. A spriteType value
        // not named in the switch leaves the atlas as it was.
        sprite.spriteName = GetSpriteNameByEggId(egg_id);
        switch (spriteType)
		{
		case eCharaSpriteType.NORMAL:
			// Each branch can set the atlas to null when no atlas in the chosen group holds the
			// name.
			sprite.atlas = GetAtlasBySpriteName(sprite.spriteName, this.atlasChara);
			break;
		case eCharaSpriteType.CHARA200:
			sprite.atlas = GetAtlasBySpriteName(sprite.spriteName, this.atlasChara200);
			break;
		case eCharaSpriteType.SMALL:
			sprite.atlas = GetAtlasBySpriteName(sprite.spriteName, this.atlasCharasmall);
			break;
		case eCharaSpriteType.ICON:
			sprite.atlas = GetAtlasBySpriteName(sprite.spriteName, this.atlasCharaButton);
			break;
		}
    }

    /// <summary>
    /// タマゴIDからSpriteの名前を取ってくる
    /// </summary>
    public string GetSpriteNameByEggId(int egg_id)
    {
        // D4 pads to at least four digits: egg 7 gives Chara_0007, and egg 12345 gives Chara_12345
        // without truncation.
        return "Chara_" + egg_id.ToString("D4");
    }

    /// <summary>
    /// セリフIDからSpriteの名前を取ってくる
    /// </summary>
    public string GetSpriteNameBySerifId(int serif_id)
    {
        // No prefix or padding is added: serif 12 gives the sprite name 12.
        return serif_id.ToString();
    }

    public void SetSpriteBySerifId(UISprite sprite, int serif_id)
    {
        if (!sprite)
        {
            return;
        }
        sprite.spriteName = GetSpriteNameBySerifId(serif_id);
        sprite.atlas = GetAtlasBySpriteName(sprite.spriteName, this.atlasSerif);
    }

	

	public string GetItemIconSpriteName(int item_id)
	{
		// Same four-digit padding: item 42 gives ItemIcon_0042.
		return "ItemIcon_" + item_id.ToString("D4");
	}

    /// <summary>
    /// アイテムアイコンのSpriteを設定
    /// </summary>
    public void SetItemIconSprite(UISprite sprite, int item_id)
	{
        if (!sprite)
        {
            return;
        }
		sprite.spriteName = this.GetItemIconSpriteName(item_id);
		// The lookup uses the group loaded under the AB_ATLAS_ID_SHOP_ICON id.
		sprite.atlas = GetAtlasBySpriteName(sprite.spriteName, this.itemIconAtlasses);
	}

    public string GetCookwareIconSpriteName(int cookware_icon_id)
    {
        // Same four-digit padding as the other icon names: id 35 gives CookwareIcon_0035.
        return string.Format("CookwareIcon_{0:D4}", cookware_icon_id);
    }

    public void SetCookwareIconSprite(UISprite sprite, int cookware_icon_id)
    {
        if (!sprite)
        {
            return;
        }
        sprite.spriteName = this.GetCookwareIconSpriteName(cookware_icon_id);
        sprite.atlas = GetAtlasBySpriteName(sprite.spriteName, this.cookwareIconAtlasses);
    }

	public void SetLunchboxSprite(UISprite sprite, eLunchBoxAtlasType type, string name)
    {
        if (!sprite)
        {
            return;
        }
        sprite.spriteName = name;
		// FOOD reads lunchboxAtlases, and every other type value reads lunchboxIconAtlases. The
		// name is used as given, with no formatting.
		if(type == eLunchBoxAtlasType.FOOD){
			sprite.atlas = GetAtlasBySpriteName(name, this.lunchboxAtlases);
		}else{
			sprite.atlas = GetAtlasBySpriteName(name, this.lunchboxIconAtlases);
		}
    }
}
