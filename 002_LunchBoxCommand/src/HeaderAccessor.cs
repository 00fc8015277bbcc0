/*
 * Gives static access to header and footer objects under the object tagged HeaderPanel, looking
 * each up on first read and caching it in a static field. Unity's null check is true for destroyed
 * objects, so a cached object destroyed with its scene is looked up again on the next read.
 */
using UnityEngine;

public class HeaderAccessor : GMonoBehaviour
{
	private static GameObject _panelObject = null;

	public static GameObject panelObject
	{
		get{
			if(_panelObject == null){
				// FindGameObjectWithTag only finds active objects, so the first read of each
				// tag-based property needs the HeaderPanel active; cached references keep working
				// afterwards.
				_panelObject = GameObject.FindGameObjectWithTag("HeaderPanel");
			}
			return _panelObject;
		}
	}

	private static GameObject _headerObject;
	public static GameObject headerObject
	{
		get{
			if(_headerObject == null){
                GameObject parent = GameObject.FindGameObjectWithTag("HeaderPanel");
                _headerObject = parent.transform.FindChild("Header").gameObject;
			}
			return _headerObject;
		}
	}

	private static GameObject _footerObject;
	public static GameObject footerObject
	{
		get{
			if(_footerObject == null){
				GameObject parent = GameObject.FindGameObjectWithTag("HeaderPanel");
				_footerObject = parent.transform.FindChild("Footer").gameObject;
			}
			return _footerObject;
		}
	}

	private static GameObject _headerUIObject;
	public static GameObject headerUIObject
	{
		get{
			if(_headerUIObject == null){
				GameObject parent = GameObject.FindGameObjectWithTag("HeaderPanel");
				// The slash path finds HeaderUI nested inside Header.
				_headerUIObject = parent.transform.FindChild("Header/HeaderUI").gameObject;
			}
			return _headerUIObject;
		}
	}

	private static GameObject _footerObject_BackButton;
	public static GameObject footerObject_BackButton
	{
		get{
			if(_footerObject_BackButton == null){
				// Footer buttons resolve through footerObject, so reading one also fills the
				// footer cache.
				_footerObject_BackButton = footerObject.transform.FindChild("BackButton").gameObject;
			}
			return _footerObject_BackButton;
		}
	}

	private static GameObject _footerObject_HomeButton;
	public static GameObject footerObject_HomeButton
	{
		get{
			if(_footerObject_HomeButton == null){
				_footerObject_HomeButton = footerObject.transform.FindChild("HomeButton").gameObject;
			}
			return _footerObject_HomeButton;
		}
	}

	private static GameObject _footerObject_ReloadHomeButton;
	public static GameObject footerObject_ReloadHomeButton
	{
		get{
			if(_footerObject_ReloadHomeButton == null){
				_footerObject_ReloadHomeButton = footerObject.transform.FindChild("ReloadHomeButton").gameObject;
			}
			return _footerObject_ReloadHomeButton;
		}
	}

	private static GameObject _bottom_PR;
	public static GameObject bottom_PR
	{
		get{
			if(_bottom_PR == null){
				_bottom_PR = Common.GoFindChild(headerObject.gameObject, "BGBottom/Line/PR");
			}
			return _bottom_PR;
		}
	}


	private static Header _header;
	public static Header header
	{
		get{
			if(_header == null){
				_header = panelObject.GetComponent<Header>();
			}
			return _header;
		}
	}

	public static void SetActiveAll(bool flag)
	{
		// HeaderUI is a child of Header, so while Header is inactive it stays hidden whatever its
		// own flag.
		headerObject.SetActive (flag);
		footerObject.SetActive (flag);
		headerUIObject.SetActive (flag);
	}
}
