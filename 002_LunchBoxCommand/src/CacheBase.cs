/*
 * Finds one Unity object by name or tag on first use and keeps it. CacheBase.Cache calls the
 * virtual finder. CacheGameObject and CacheComponent override finder and choose the search from
 * their FindType and an optional base transform. CacheComponent then takes component T from the
 * object it finds.
 */
using UnityEngine;

/**
 * キャッシュベース クラス.
 */
public class CacheBase <T> where T : UnityEngine.Object
{
	/**
	 * ターゲット名.
	 */
	protected string targetName;
	
	/**
	 * ターゲットキャッシュ.
	 */
	private T targetCache;
	
	/**
	 * コンストラクタ.
	 * @brief
	 * @param tagName 
	 * @return CacheBase 
	 */
	public CacheBase(string targetName)
	{
		this.targetName = targetName;	
	}

	/**
	 * ターゲットキャッシュを取得.
	 * @brief
	 * @return T 
	 */
	public T Cache
	{
		get
		{
			// Unity's bool conversion treats a destroyed object like null, so a target destroyed
			// since the last read is searched again. A failed search is not remembered and is
			// repeated on every access.
			if(!this.targetCache)
			{
				//必要になった時点でロードしてキャッシュする
				this.targetCache = this.finder();
			}
			return this.targetCache;
		}	
	}
	
	/**
	 * キャッシュを取得する.
	 * @brief
	 * @return T 
	 */
	public virtual T finder()
	{
		Debug.LogError("Cache<T>::finder() not implement.");
		// Base fallback: logs and returns null, so Cache stays empty unless a subclass overrides
		// finder.
		return (T)((object)null);
	}
}

/**
 * ゲームオブジェクトのキャッシュクラス.
 */
public class CacheGameObject : CacheBase<GameObject>
{
	/**
	 * 検索タイプ.
	 */
	private FindType findType;
	
	/**
	 * 起点トランスフォーム.
	 */
	private Transform baseTransform;
	
	/**
	 * コンストラクタ.
	 * @brief
	 * @param tagName 
	 * @param findType 
	 * @param baseTransform 
	 * @return CacheGameObject 
	 */
	public CacheGameObject(string tagName, FindType findType, Transform baseTransform = null)
		: base(tagName)
	{
		this.findType = findType;
		this.baseTransform = baseTransform;
	}
	
	/**
	 * ゲームオブジェクトを検索する.
	 * @brief
	 * @return GameObject 
	 */
	public override GameObject finder()
	{
		GameObject obj = null;
		switch (this.findType)
		{
			case FindType.Find:
			{
				// Without a base transform the name is searched across the scene. With one,
				// Transform.Find treats it as a path below that transform.
				if(this.baseTransform == null)
				{
					obj = GameObject.Find(this.targetName);
				}
				else
				{
					Transform t = this.baseTransform.Find(this.targetName);
					if(t)
					{
						obj = t.gameObject;
					}
				}
				break;
			}
			case FindType.FindChild:
			{
				// FindChild has no scene-wide form, so a missing base transform logs and returns
				// null.
				if(this.baseTransform == null)
				{
					Debug.LogError("Error: FindChild needs baseTransform.");
				}
				else
				{
					Transform t = this.baseTransform.FindChild(this.targetName);
					if(t)
					{
						obj = t.gameObject;
					}
				}
				break;
			}
			case FindType.FindGameOBjectWithTag:
			{
				obj = GameObject.FindGameObjectWithTag(this.targetName);
				break;
			}		
			// Any other findType, FindType.Self included, logs and returns null here. Self is
			// handled only by CacheComponent.
			default:
			{
				Debug.LogError(string.Format("CacheGameObject::finder() : Invalid findType({0})", this.findType));
				break;
			}
		}
		return obj;
	}
}

/**
 * コンポーネントのキャッシュクラス.
 */
public class CacheComponent <T> : CacheBase<T> where T : UnityEngine.Behaviour
{
	/**
	 * 検索タイプ.
	 */
	private FindType findType;
	
	/**
	 * 起点トランスフォーム.
	 */
	private Transform baseTransform;
	
	/**
	 * コンストラクタ.
	 * @brief
	 * @param tagName 
	 * @param findType 
	 * @param baseTransform 
	 * @return CacheGameObject 
	 */
	public CacheComponent(string tagName, FindType findType, Transform baseTransform = null)
		: base(tagName)
	{
		this.findType = findType;
		this.baseTransform = baseTransform;
	}
	
	/**
	 * コンストラクタ.
	 * @brief
	 * @param baseTransform 
	*/
	public CacheComponent(Transform baseTransform)
		: base(string.Empty)
	{
		// Self ignores targetName and reads T from the base transform's own object.
		this.findType = FindType.Self;
		this.baseTransform = baseTransform;
	}

	/**
	 * ゲームオブジェクトを検索して、指定コンポーネントを取得する.
	 * @brief
	 * @return T 
	 */
	public override T finder()
	{
		T component = (T)((object)null);
		switch (this.findType)
		{
			case FindType.Self:
			{
				// A null base transform gives null without logging.
				if(this.baseTransform != null)
				{
					component = this.baseTransform.GetComponent<T>();
				}
				break;
			}
			case FindType.Find:
			{
				if(this.baseTransform == null)
				{
					GameObject obj = GameObject.Find(this.targetName);
					if(obj)
					{
						component = obj.GetComponent<T>();
					}
				}
				else
				{
					Transform t = this.baseTransform.Find(this.targetName);
					if(t)
					{
						component = t.GetComponent<T>();
					}
				}
				break;
			}
			case FindType.FindChild:
			{
				if(this.baseTransform == null)
				{
					Debug.LogError("Error: FindChild needs baseTransform.");
				}
				else
				{
					Transform t = this.baseTransform.FindChild(this.targetName);
					if(t)
					{
						component = t.GetComponent<T>();
					}
				}
				break;
			}
			case FindType.FindGameOBjectWithTag:
			{
				// Uses the single object returned for the tag. If that object lacks T, the result
				// is null.
				GameObject obj = GameObject.FindGameObjectWithTag(this.targetName);
				if(obj)
				{
					component = obj.GetComponent<T>();
				}
				break;
			}		
			default:
			{
				Debug.LogError(string.Format("CacheGameObject::finder() : Invalid findType({0})", this.findType));
				break;
			}
		}
		return component;
	}
}
