/*
 * Walks the player through the dictionary screen and reboots the scene root when it closes.
 * InitScene sets up each step by switching tabs, moving nisetamaNavi and showing mask objects,
 * while Update advances DICTIONARY_8 and DICTIONARY_11 once the player makes the matching change.
 * In those two steps the tutorial collider goes off and a mask shows, and EndScene undoes both, so
 * the two methods must stay paired.
 */
using UnityEngine;

public class TSceneDictionary : TSceneBase
{
	private DictionaryManager mDictionaryManager = null;

	/// <summary>
	/// Resolved once through a fixed path under the scene root and cached; the path must match the
	/// scene hierarchy.
	/// </summary>
	private DictionaryManager
		dictionaryManager
	{
		get
		{
			if( mDictionaryManager == null )
			{
				mDictionaryManager = Common.ComponentFindChild<DictionaryManager>( SceneManager.Search().sceneRoot.gameObject, "Camera(00)Main/2DOpacity/Panel(00)back/DictionaryManager" );
			}
			return mDictionaryManager;
		}
	}
	

	public override void Start()
	{
		base.Start();
		nextScene = TSceneIds.eTutorialScene.DICTIONARY_1;
		HeaderAccessor.footerObject.SetActive(false);

	}

	public override void Update()
	{
		base.Update();

		switch( currScene )
		{
		case TSceneIds.eTutorialScene.DICTIONARY_8:
			// CurrentDisplayType is read statically, so if the gudetama tab already shows icons
			// when the step starts, it advances on the first frame.
			if( DictionaryTabGudetama.CurrentDisplayType == DictionaryTabGudetama.eDisplaytype.Icon )
			{
				nextScene = (TSceneIds.eTutorialScene)GetNextScene();
			}
			break;

		case TSceneIds.eTutorialScene.DICTIONARY_11:
			if( dictionaryManager.currentTab == DictionaryManager.eTab.SerifList )
			{
				nextScene = (TSceneIds.eTutorialScene)GetNextScene();
			}
			break;
		default:
			break;
		}
	}
	
	public override void EndText()
	{
		base.EndText();
	}

	protected override void InitScene()
	{
		base.InitScene();

		switch( currScene )
		{
		case TSceneIds.eTutorialScene.DICTIONARY_2:
			// popup nisetama overrideしている高さを元に戻す
			nisetamaNavi.transform.localPosition = new Vector2( 0.0f, 0.0f );

			// Selects the serif list tab by calling its click handler, as a tap would.
			dictionaryManager.OnClickTabSerifList();

			GameObject arrow = Common.GoFindChild( base.gameObject, "Camera(70)Main/2DOpacity/Panel(70)back/Serifbutton" );
			arrow.SetActive( true );

			break;
		case TSceneIds.eTutorialScene.DICTIONARY_3:
			nisetamaNavi.transform.localPosition = new Vector2( 0.0f, 0.0f );		// popup nisetama overrideしている高さを元に戻す
			// Returns to the gudetama tab and hides the Serifbutton arrow that DICTIONARY_2
			// showed.
			dictionaryManager.OnClickTabGudetama();

			GameObject arrow1 = Common.GoFindChild( base.gameObject, "Camera(70)Main/2DOpacity/Panel(70)back/Serifbutton" );
			arrow1.SetActive( false );

			break;
		case TSceneIds.eTutorialScene.DICTIONARY_5:
		case TSceneIds.eTutorialScene.DICTIONARY_6:
		case TSceneIds.eTutorialScene.DICTIONARY_7:
			// Assigning a Vector2 sets z to 0, so the navi sits 450 units up with no depth offset.
			nisetamaNavi.transform.localPosition = new Vector2( 0.0f, 450.0f );		// popupの上に来てしまうため、上に離す
			break;
		case TSceneIds.eTutorialScene.DICTIONARY_8:
			GameObject list = Common.GoFindChild( base.gameObject, "Camera(70)Main/2DOpacity/Panel(70)back/ButtonChangeListMaskCollider" );
			list.SetActive( true );
			SetActiveTSceneCollider( false );
			nisetamaNavi.transform.localPosition = new Vector2( 0.0f, 450.0f );		// popupの上に来てしまうため、上に離す

			break;
		case TSceneIds.eTutorialScene.DICTIONARY_10:
			DictionaryTabGudetama tabGudetama = Common.ComponentFindChild<DictionaryTabGudetama>( dictionaryManager.gameObject, "Tab/TabGudetama" );
			// Forces the list view again after DICTIONARY_8 waited for the icon view.
			tabGudetama.switchDisplayType( DictionaryTabGudetama.eDisplaytype.List, true );
			break;
		case TSceneIds.eTutorialScene.DICTIONARY_11:
			GameObject serif = Common.GoFindChild( base.gameObject, "Camera(70)Main/2DOpacity/Panel(70)back/ButtonChangeSerifMaskCollider" );
			serif.SetActive( true );
			SetActiveTSceneCollider( false );
			nisetamaNavi.transform.localPosition = new Vector2( 0.0f, 0.0f );		// popup nisetama overrideしている高さを元に戻す
			break;
		case TSceneIds.eTutorialScene.DICTIONARY_12:
			GameObject serifbutton = Common.GoFindChild( base.gameObject, "Camera(70)Main/2DOpacity/Panel(70)back/Serifbutton" );
			serifbutton.SetActive( true );
			GameObject serifmaskbutton = Common.GoFindChild( base.gameObject, "Camera(70)Main/2DOpacity/Panel(70)back/Serifbutton/0mask" );
			serifmaskbutton.SetActive( true );
			nisetamaNavi.transform.localPosition = new Vector2( 0.0f, 0.0f );		// popup nisetama overrideしている高さを元に戻す
			
			break;
		default:

			// Each step without its own case also returns the navi to the origin, which clears the
			// 450 offset from steps 5 to 8.
			nisetamaNavi.transform.localPosition = new Vector2( 0.0f, 0.0f );		// popup nisetama overrideしている高さを元に戻す
			break;
		}
	}

	public void OnClickButtonSerif()
	{
		// Restores the tutorial collider, then plays voice 1 and requests the next step.
		SetActiveTSceneCollider( true );
		PlayVoice( 1 );
		nextScene = (TSceneIds.eTutorialScene)GetNextScene();
	}

	protected override void EndScene()
	{
		base.EndScene();

		switch( currScene )
		{
		case TSceneIds.eTutorialScene.DICTIONARY_8:
			// Hides the list mask and restores the tutorial collider that InitScene turned off for
			// DICTIONARY_8.
			GameObject list = Common.GoFindChild( base.gameObject, "Camera(70)Main/2DOpacity/Panel(70)back/ButtonChangeListMaskCollider" );
			list.SetActive( false );
			SetActiveTSceneCollider( true );
			break;
		case TSceneIds.eTutorialScene.DICTIONARY_11:
			GameObject serif = Common.GoFindChild( base.gameObject, "Camera(70)Main/2DOpacity/Panel(70)back/ButtonChangeSerifMaskCollider" );
			serif.SetActive( false );
			SetActiveTSceneCollider( true );
			break;
		default:
			break;
		}
	}

	protected override void CloseScene()
	{
		base.CloseScene();
		SceneManager.Search().sceneRoot.ReBoot();
	}

	/// <summary>
	/// 音を再生
	/// </summary>
	/// <param name="voice_id">Voice ID</param>
	public void PlayVoice( int voice_id )
	{
		// Closes the current serif, stores voice_id as the pending voice, then plays it by its id
		// as text, e.g. 1 becomes "1".
		this.globalObject.soundManager.EggSerifClose();
		this.globalObject.soundManager.SetEggSerifVoiceByVoiceId( voice_id );
		//ボイス保留の音声に取得したvoice_idを入れる

		this.globalObject.soundManager.PlayVoice( voice_id.ToString() );
	}
}
