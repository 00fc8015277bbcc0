/*
 * Fills an achievement detail popup from one achievement record and the current progress count.
 * The reward's content type chooses the subtitle name and which icon group is shown: chara,
 * recipe, item, lunch box or reform. Egg rewards are masked as secret until the achievement is
 * cleared, if their recipe-egg data is missing or marked secret. Init also sets the title,
 * description, quantity text, and a progress slider with a level message, then pushes Close on the
 * back stack. The close button runs that stack, and destroying the popup returns the manager to
 * IDLE.
 */
using UnityEngine;

public class PopupAchievement : PopupController
{
	/// <summary>
	/// Set in Init and read by DestroySelf, so Init must run before the popup is destroyed.
	/// </summary>
	private AchievementManager mManager;
	
	//--------------------------------------------------------------------------------
	// アチーブデータ、現在クリア数
	public void Init( AchievementManager manager, DataAchieve.Data data, int count )
	{
		mManager = manager;

		////////////////////////////////////////////
		// 可変テキスト
		////////////////////////////////////////////
		string subTitleText = string.Empty;
		// Item data for the fixed currency rewards, used only for their names.
		DataItem.Data originItemData = null;
		DataItem.Data itemData;
		DataEgg.Data eggData;
		DataRecipe.Data recipeData;
		// This first pass only picks the subtitle name; an unknown content type leaves it empty.
		switch( data.mPresent.mContentType )
		{
			case ( int )UserPresent.eCONTENT_TYPE.GP:
			{
				originItemData = DataItem.GetItemDataById( DataItem.ITEM_ID_GP );
				if( originItemData != null ){
					subTitleText = originItemData.mName;
				}
				break;
			}
			case ( int )UserPresent.eCONTENT_TYPE.GOLD_EGG:
			{
				originItemData = DataItem.GetItemDataById( DataItem.ITEM_ID_GOLD_EGG );
				if( originItemData != null ){
					subTitleText = originItemData.mName;
				}
				break;
			}
			case ( int )UserPresent.eCONTENT_TYPE.SILVER_EGG:
			{
				originItemData = DataItem.GetItemDataById( DataItem.ITEM_ID_SILVER_EGG );
				if( originItemData != null ){
					subTitleText = originItemData.mName;
				}
				break;
			}
			// Item and cookware rewards both look up their name in the item table by content id.
			case ( int )UserPresent.eCONTENT_TYPE.ITEM:
			case ( int )UserPresent.eCONTENT_TYPE.COOKWARE:
			{
				itemData = DataItem.GetItemDataById( data.mPresent.mContentId );
				if( itemData != null ){
					subTitleText = itemData.mName;
				}
				break;
			}
			case ( int )UserPresent.eCONTENT_TYPE.GUDETAMA:
			{
				eggData = DataEgg.GetEggDataById( data.mPresent.mContentId );
				if( eggData != null ){
					// Egg rewards use the short name.
					subTitleText = eggData.mShortName;
				}
				break;
			}
			case ( int )UserPresent.eCONTENT_TYPE.RECIPE:
			{
				recipeData = DataRecipe.GetRecipeDataById( data.mPresent.mContentId );
				if( recipeData != null ){
					subTitleText = recipeData.mName;
				}
				break;
			}
		}
		
		// Content情報（キャラ画像）
		GameObject goContentChara   = Common.GoFindChild( this.gameObject, "TransformObject/Icons/Chara" );
		GameObject goContentRecipe  = Common.GoFindChild( this.gameObject, "TransformObject/Icons/Recipe" );
		GameObject goContentItem    = Common.GoFindChild( this.gameObject, "TransformObject/Icons/Item" );
		GameObject goContentItemBack= Common.GoFindChild( goContentItem, "Back" );
		GameObject goContentLunch	= Common.GoFindChild( this.gameObject, "TransformObject/Icons/Lunch" );
		GameObject goContentLunchBack = Common.GoFindChild( goContentLunch, "Back" );//lunch-back
		GameObject goContentReform	= Common.GoFindChild( this.gameObject, "TransformObject/Icons/Reform" );
		// All icon groups are hidden first, so the switch below shows only the group for this
		// reward.
		goContentChara.gameObject.SetActive( false );
		goContentRecipe.gameObject.SetActive( false );
		goContentItem.gameObject.SetActive(  false );
		goContentLunch.gameObject.SetActive( false );
		goContentReform.gameObject.SetActive( false );
		
		// eggId stays 0 unless the reward is an egg or an egg item; a nonzero value turns on the
		// secret check below.
		int eggId = 0;
		// strMsgContent stays null for types that show no quantity text, and a null value hides
		// the count row.
		string strMsgContent = null;
		UISprite sprite = null;
		
		switch( data.mPresent.mContentType )
		{
			case ( int )UserPresent.eCONTENT_TYPE.GP:	// GP
			{
				goContentItem.gameObject.SetActive(  true );
				// Currency icons are shown without the item background.
				goContentItemBack.SetActive( false );
				sprite = Common.ComponentFindChild< UISprite >( goContentItem, "Icon" );
				globalObject.atlases.SetItemIconSprite( sprite, DataItem.ITEM_ID_GP );
				sprite.MakePixelPerfect();
				Common.GoSetColorWidget( Common.GoFindChild( this.gameObject, "TransformObject/Icons/Back" ), Constants.COLOR_BG_USEFUL_ITEM, false, true );
				strMsgContent = StaticDataLoader.GetCommonTextByKey( "achieve_announce_gp_title" );
				break;
			}
			case ( int )UserPresent.eCONTENT_TYPE.GOLD_EGG:	// ゴールドコイン
			{
				goContentItem.gameObject.SetActive(  true );
				goContentItemBack.SetActive( false );
				sprite = Common.ComponentFindChild< UISprite >( goContentItem, "Icon" );
				globalObject.atlases.SetItemIconSprite( sprite, DataItem.ITEM_ID_GOLD_EGG );
				sprite.MakePixelPerfect();
				strMsgContent = StaticDataLoader.GetCommonTextByKey( "achieve_announce_multiple_item" );
				break;
			}
			case ( int )UserPresent.eCONTENT_TYPE.SILVER_EGG:	// シルバーコイン
			{
				goContentItem.gameObject.SetActive(  true );
				goContentItemBack.SetActive( false );
				sprite = Common.ComponentFindChild< UISprite >( goContentItem, "Icon" );
				globalObject.atlases.SetItemIconSprite( sprite, DataItem.ITEM_ID_SILVER_EGG );
				sprite.MakePixelPerfect();
				Common.GoSetColorWidget( Common.GoFindChild( goContentItem, "Back" ), Constants.COLOR_BG_USEFUL_ITEM, false, true );
				strMsgContent = StaticDataLoader.GetCommonTextByKey( "achieve_announce_multiple_item" );
				break;
			}
			case ( int )UserPresent.eCONTENT_TYPE.ITEM:		// 物品
			{
				itemData = DataItem.GetItemDataById( data.mPresent.mContentId );
				// Non-unique items get a quantity line; unique items leave strMsgContent null,
				// which hides that line.
				if( itemData.mIsUnique != true )
				{
					strMsgContent = StaticDataLoader.GetCommonTextByKey( "achieve_announce_multiple_item" );
				}

				switch( itemData.mCategory )
				{
					case ( int )DataItem.eITEM_CATEGORY.ITEM_GUDETAMA:
					{
						goContentChara.gameObject.SetActive( true );
						sprite = Common.ComponentFindChild< UISprite >( goContentChara, "Icon" );
						// Egg items show the character whose egg id is the item's effect id, and
						// that id also drives the secret check.
						globalObject.atlases.SetSpriteByEggId( sprite, itemData.mEffect.mEffId, Atlases.eCharaSpriteType.SMALL );
						if( itemData.mCategory == ( int )DataItem.eITEM_CATEGORY.ITEM_GUDETAMA ){
							eggId = itemData.mEffect.mEffId;
						}
						if( sprite ){
							sprite.MakePixelPerfect();
						}
						break;
					}
					case ( int )DataItem.eITEM_CATEGORY.ITEM_LUNCHBOX:
					case ( int )DataItem.eITEM_CATEGORY.ITEM_LUNCHBOX_GUDETAMA:
						goContentLunch.gameObject.SetActive( true );
						//Lunch用の色作成
						SetIconBackColor( goContentLunchBack, Constants.COLOR_BG_LUNCH_BOX);//lunch-back
						// Lunch box items show the bento icon and lunch box egg items show the
						// character icon; the other icon is hidden.
						if(itemData.mCategory == ( int )DataItem.eITEM_CATEGORY.ITEM_LUNCHBOX){
							//お弁当
							Common.GoSetActive( Common.GoFindChild(goContentLunch,"GudetamaIcon"),false);
							sprite = Common.ComponentFindChild< UISprite >( goContentLunch, "BentoIcon" );
					
						}else{
							//ぐでたま
							Common.GoSetActive( Common.GoFindChild(goContentLunch,"BentoIcon"),false);
							sprite = Common.ComponentFindChild< UISprite >( goContentLunch, "GudetamaIcon" );
						}
						// The 3 (HAVE_ITEM) is not used by the lookup, which matches the id only; with no match
						// the icon sprite is left unchanged.
						DataLunchBox.Data lunchBoxData =  DataLunchBox.GetLunchBoxObjectByOpenId(itemData.mId,( int )DataLunchBox.eOPEN_TYPE.HAVE_ITEM);//3はアイテム所持(HAVE_ITEM)
						if(lunchBoxData!=null)
							globalObject.atlases.SetLunchboxSprite(sprite,Atlases.eLunchBoxAtlasType.ICON,lunchBoxData.mSpData.mIconName);
						break;
					case ( int )DataItem.eITEM_CATEGORY.REFORM:
						//リタマゴ設定変更券
						goContentReform.gameObject.SetActive( true );
						sprite = Common.ComponentFindChild< UISprite >( goContentReform, "Icon" );
						// Reform tickets take their icon from the reward's content id.
						globalObject.atlases.SetItemIconSprite( sprite, data.mPresent.mContentId );
						break;
					// Any other item category uses the plain item frame with the useful-item
					// background color.
					default:
						goContentItem.gameObject.SetActive( true );
						SetIconBackColor(goContentItemBack, Constants.COLOR_BG_USEFUL_ITEM);
						sprite = Common.ComponentFindChild< UISprite >( goContentItem, "Icon" );
						globalObject.atlases.SetItemIconSprite( sprite, data.mPresent.mContentId );
						if( sprite ){
							sprite.MakePixelPerfect();
						}
						break;
				}

				break;
			}
			case ( int )UserPresent.eCONTENT_TYPE.GUDETAMA:	// 卵
			{
				// Egg rewards use the content id directly as the egg id.
				eggId = data.mPresent.mContentId;
				goContentChara.gameObject.SetActive( true );
				sprite = Common.ComponentFindChild< UISprite >( goContentChara, "Icon" );
				globalObject.atlases.SetSpriteByEggId( sprite, data.mPresent.mContentId, Atlases.eCharaSpriteType.SMALL );
				sprite.MakePixelPerfect();
				break;
			}
			case ( int )UserPresent.eCONTENT_TYPE.COOKWARE:	// 調理器具
			{
				goContentItem.gameObject.SetActive(  true );
				SetIconBackColor(goContentItemBack, Constants.COLOR_BG_COOK_WARE);
				sprite = Common.ComponentFindChild< UISprite >( goContentItem, "Icon" );
				globalObject.atlases.SetItemIconSprite( sprite, data.mPresent.mContentId );
				sprite.MakePixelPerfect();
				break;
			}
			case ( int )UserPresent.eCONTENT_TYPE.RECIPE:	// レシピ
			{
				goContentRecipe.gameObject.SetActive( true );
				recipeData = DataRecipe.GetRecipeDataById( data.mPresent.mContentId );
				// The recipe subtitle is set here and then set again to the same name by the title
				// step below.
				Common.ComponentFindChild< UILabel >( this.gameObject, "TransformObject/LabelSubTitle" ).text = recipeData.mName;

				break;
			}
		}
		
		// 報酬テキスト
		if( string.IsNullOrEmpty( strMsgContent ) == true )
		{
			// GP, coins and non-unique items are the only cases that keep this row.
			Common.GoSetActive( Common.GoFindChild( this.gameObject, "TransformObject/Count" ), false );
		}else{
			// Example: a content number of 3 fills the text key's format slot with "3".
			Common.GoSetLabelText( Common.GoFindChild( this.gameObject, "TransformObject/Count/Label" ), string.Format( strMsgContent, data.mPresent.mContentNum.ToString() ) );
		}
		
		// タイトル
		if( ( eggId > 0 ) && ( UserAchieve.IsAchieveClear( data.mId ) == false ) )
		{
			// For an uncleared achievement with an egg reward, a missing or SECRET recipe-egg
			// entry tints the icon black and swaps the subtitle for the secret text.
			DataRecipeEgg.Data recipeEggData	= DataRecipeEgg.GetRecipeEggDataById( eggId );
			if( ( recipeEggData == null ) || ( recipeEggData.mDispType == ( int )DataRecipeEgg.eDISP_TYPE.SECRET)  )	// リタマゴ
			{
				sprite.color = Color.black;
				Common.GoSetLabelText( Common.GoFindChild( this.gameObject, "TransformObject/LabelSubTitle" ), StaticDataLoader.GetCommonTextByKey( "secret_gudetama" ) );
			}else{
				Common.GoSetLabelText( Common.GoFindChild( this.gameObject, "TransformObject/LabelSubTitle" ), subTitleText );
			}
		}else{
			// Cleared achievements and rewards that are not eggs always show the plain name.
			Common.GoSetLabelText( Common.GoFindChild( this.gameObject, "TransformObject/LabelSubTitle" ), subTitleText );
		}
		// The title uses the display id, not mId.
		Common.GoSetLabelText( Common.GoFindChild( this.gameObject, "TransformObject/LabelTitle" ), "チャレンジNo." + data.mDispId.ToString() );
		// The description is wrapped in an NGUI color tag that closes with [-].
		Common.GoSetLabelText( Common.GoFindChild( this.gameObject, "TransformObject/Explain/LabelExplain" ), "[3F1D0CFF]" + data.mDesc + "[-]" );
		
		// 達成度メーター
		GameObject goPoint = Common.GoFindChild( this.gameObject, "TransformObject/Slider/Point/MaxValue" );
		// The goal count comes from DataAchieve for this record and is also the divisor below.
		Common.GoSetLabelText( goPoint, DataAchieve.GetNeedAchieveCount( data ).ToString() );
		
		GameObject goCount = Common.GoFindChild( this.gameObject, "TransformObject/Slider/Point/CurrentValue" );
		Common.GoSetLabelText( goCount, count.ToString() );
        
        string challenge_text_level = "challenge_text_level_1";
		// Example with goal 5: count 2 gives 0.4 and level 1, count 3 gives 0.6 and level 2, and
		// count 4 gives 0.8 and level 3. Count 5 or more shows the clear mark and clamps the
		// slider to 1.
		float percent = ( float )count / ( float )DataAchieve.GetNeedAchieveCount( data );
        if (percent >= 1f)
        {
            // 達成
			percent = 1.0f;
			Common.GoFindChild( this.gameObject, "TransformObject/Slider/Clear" ).SetActive( true );
            
            challenge_text_level = "challenge_text_level_complete";
        }else if(percent >= 0.8f)
        {
            challenge_text_level = "challenge_text_level_3";
        }else if(percent >= 0.5f)
        {
            challenge_text_level = "challenge_text_level_2";
        }
		Common.GoSetLabelText( Common.GoFindChild( this.gameObject, "TransformObject/Description/LabelDescription"), "[3F1D0CFF]" + StaticDataLoader.GetCommonTextByKey(challenge_text_level) + "[-]");
		
		UISlider slider = Common.ComponentFindChild< UISlider >( this.gameObject, "TransformObject/Slider" );
		slider.value = percent;
		
		// Close is pushed on the back stack; OnClickClose pops and runs that entry.
		BackButtonDispatcher.Add (this.Close, false);
	}

	//--------------------------------------------------------------------------------
	public void OnClickClose()
	{
		// Runs the top back-stack entry, which is this popup's Close when nothing was pushed after
		// Init.
		BackButtonDispatcher.PopAndExecute ();
	}
    public override void DestroySelf ()
    {
        // Base cleanup runs first, then the manager is set back to IDLE.
        base.DestroySelf();
        mManager.SetState( AchievementManager.eState.IDLE );
    }
	private void SetIconBackColor( GameObject go_back, Color color )
    {
        Common.GoSetColorWidget( go_back, color, false, true );
    }
}
