/*
 * Shows a locked recipe's unlock price and opens a purchase popup when its book button is tapped.
 * Init stores the recipe and its parent SelectRecipeObject, shows either the gold-egg or the
 * G-point price, and registers OnClick on the book button. The purchase popup is handed this
 * object; OpenRecipe forwards to the parent's RecipeOpen.
 */
using UnityEngine;

/// <summary>
/// 素材エリアのオブジェクト.
/// </summary>
public class LockingRecipeObject : MonoBehaviour
{
	/// <summary>
	/// 必要GポイントUILabel.
	/// </summary>
	UILabel mLabelGPPrice;
	/// <summary>
	/// The four price and icon accessors and the book button accessor each resolve a child by path
	/// on first use and cache it.
	/// </summary>
	UILabel labelGPPrice
	{
		get 
		{
			if(mLabelGPPrice == null)
				mLabelGPPrice = transform.FindChild("Price/LabelGP").GetComponent<UILabel>();
			return mLabelGPPrice; 
		}
	}

	/// <summary>
	/// 必要ゴールデンエッグUILabel.
	/// </summary>
	UILabel mLabelGoldEggPrice;
	UILabel labelGoldEgg
	{
		get 
		{
			if(mLabelGoldEggPrice == null)
				mLabelGoldEggPrice = transform.FindChild("Price/LabelGoldEgg").GetComponent<UILabel>();
			return mLabelGoldEggPrice; 
		}
	}

	/// <summary>
	/// G pointpriceアイコン.
	/// </summary>
	UISprite mIconGP;
	UISprite iconGP
	{
		get 
		{
			if(mIconGP == null)
				mIconGP = transform.FindChild("IconGP").GetComponent<UISprite>();
			return mIconGP; 
		}
	}

	/// <summary>
	/// ゴールデンエッグpriceアイコン.
	/// </summary>
	UISprite mIconGoldEgg;
	UISprite iconGoldEgg
	{
		get 
		{
			if(mIconGoldEgg == null)
				mIconGoldEgg = transform.FindChild("IconGoldEgg").GetComponent<UISprite>();
			return mIconGoldEgg; 
		}
	}

	/// <summary>
	/// 図鑑ボタン.
	/// </summary>
	UIButton mIconBook;
	UIButton iconBook
	{
		get 
		{
			if(mIconBook == null)
				mIconBook = transform.FindChild("SpriteBook").GetComponent<UIButton>();
			return mIconBook; 
		}
	}

	/// <summary>
	/// 対応レシピ.
	/// </summary>
	DataRecipe.Data mRecipe;

	/// <summary>
	/// 親オブジェクト SelectRecipeObject.
	/// </summary>
	SelectRecipeObject mSelectRecipeObject;

	/// <summary>
	/// Lockingレシピオブジェクトの初期化.
	/// </summary>
	/// <param name="selectRecipeObject">親オブジェクト SelectRecipeObject.</param>
	/// <param name="_recipe">レシピデータ.</param>
	/// <param name="recipeName">レシピ名.</param>
	public void Init(SelectRecipeObject selectRecipeObject, DataRecipe.Data _recipe, string recipeName)
	{
		//記憶.
		mRecipe = _recipe;
		mSelectRecipeObject = selectRecipeObject;

		//GP購入か、GE購入へ分岐.
		if (_recipe.mCondition.mCookingCondition == (int)DataRecipe.eCOOKING_CONDITION.NEED_JEWEL)
		{
			iconGP.gameObject.SetActive(false);
			iconGoldEgg.gameObject.SetActive(true);
			labelGPPrice.gameObject.SetActive(false);
			labelGoldEgg.gameObject.SetActive(true);
		
			// "#,0" prints the value with group separators and no decimals, for example 12345
			// becomes "12,345".
			labelGoldEgg.text = _recipe.mCondition.mCookingConditionValue.ToString("#,0");
		}
		else
		{
			iconGP.gameObject.SetActive(true);
			iconGoldEgg.gameObject.SetActive(false);
			labelGoldEgg.gameObject.SetActive(false);
			labelGPPrice.gameObject.SetActive(true);

			labelGPPrice.text = _recipe.mCondition.mCookingConditionValue.ToString("#,0");
		}

		//コールバック登録.
		iconBook.onClick.Add(new EventDelegate(this, "OnClick"));
	}

	/// <summary>
	/// 図鑑ボタン押下時の処理.
	/// </summary>
	void OnClick()
	{
		// Nothing opens while another popup is shown.
		if (!SceneManager.Search().sceneRoot.IsOpenPopup())
		{
			// It also waits until the home move controller is IDLE.
			if(SceneManager.Search().sceneRoot.GetComponent<SceneHome>().moveController.state != HomeMoveController.eState.IDLE)
				return;

			PopupController popupController = Resources.Load<PopupController>("Panels/PopupBuyRecipe");
			// The prefab is loaded from Resources and opened as a new instance.
			GameObject popupGameObject = popupController.OpenAndGetInstance();
			// ポップアップの初期化.
			PopupBuyRecipe popup = popupGameObject.GetComponent<PopupBuyRecipe>();
			// リストの初期化.
			popup.Init(this, mRecipe);
		}
	}

	/// <summary>
	/// 素材を開放する処理を行って、SelectRecipeをOpen状態にする.
	/// </summary>
	public void OpenRecipe()
	{
		//レシピをOpenする
		mSelectRecipeObject.RecipeOpen();
	}
}
