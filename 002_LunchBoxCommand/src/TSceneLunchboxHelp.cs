/*
 * Runs the lunchbox report help as a step loop of its own instead of inheriting TSceneBase. Each
 * frame it first waits while the Animator's current state is still playing. If nextScene differs
 * from currScene, it loads that record, shows its text and plays its animation. Otherwise it
 * counts up to the record's delay and then takes the record's next ID. A negative ID ends the loop
 * in CloseScene, and the close button can end it at any time by setting the help flag.
 */
using UnityEngine;

public class TSceneLunchboxHelp : GMonoBehaviour
{
	[SerializeField]
	private TSceneIds.eTutorialScene currScene;
	[SerializeField]
	private TSceneIds.eTutorialScene nextScene;

	private s_tutorial.Record mTutorial;
	private float delayTime;
	private float currentTime;

	private Animator mTutorialAnimator;
	private UILabel mExplainText;

	private Animator tutorialAnimator
	{
		get
		{
			if(mTutorialAnimator == null)
			{
				mTutorialAnimator = transform.FindChild("Camera(70)Main/2DOpacity/Panel(71)pop/Anim").GetComponent<Animator>();
			}
			return mTutorialAnimator;
		}
	}
	
	private UILabel explainText
	{
		get
		{
			if(mExplainText == null)
			{
				mExplainText = transform.FindChild("Camera(70)Main/2DOpacity/Panel(71)pop/Anim/Explain/LabelExplain").GetComponent<UILabel>();
			}
			return mExplainText;
		}
	}

	// Use this for initialization
	void Start () 
	{
		currScene = TSceneIds.eTutorialScene.INVALID;
		nextScene = TSceneIds.eTutorialScene.LUNCHBOX_HELP_1;
	}

	private void NextScene()
	{
		nextScene = (TSceneIds.eTutorialScene)GetNextScene();
	}

	// Update is called once per frame
	void Update()
	{
		// 操作部アニメーション再生中
		if(tutorialAnimator != null)
		{
			AnimatorStateInfo info = tutorialAnimator.GetCurrentAnimatorStateInfo(0);
			// A normalizedTime below 1 means the first pass of the state has not finished. Neither
			// the delay count nor a scene change starts until it has.
			if(info.normalizedTime < 1f)
			{
				return;
			}
		}

		if(currScene != nextScene)
		{
			InitScene();
		}
		else
		{
			currentTime += Time.deltaTime;
			if(currentTime < delayTime)
			{
				return;
			}
			NextScene();
		}
	}

	private int GetNextScene()
	{
		if(mTutorial == null)
		{
			// With no record loaded this returns -1, which InitScene treats as the end of the
			// help.
			return -1;
		}
		return mTutorial.next;
	}
	
	// シーンの初期化
	private void InitScene()
	{
		EndScene();
		if((int)nextScene < 0)
		{
			CloseScene();
			return;
		}
		mTutorial = StaticDataLoader.GetTutorialById((int)nextScene);
		currScene = nextScene;

		// A record whose text is the literal NULL leaves the previous explanation on screen.
		if(mTutorial.text != "NULL")
		{
			explainText.text = mTutorial.text;
		}

		currentTime = 0;
		// deley_time is in milliseconds, so 1500 gives a 1.5 second wait, counted only after the
		// animation has finished.
		delayTime = mTutorial.deley_time / 1000f;

		// 操作部アニメーション再生
		string animName = "LunchboxHelp" + mTutorial.union_int.ToString("D2");
		// For union_int 3 this plays the state LunchboxHelp03.
		tutorialAnimator.Play(animName);
	}
	
	// シーン終点
	private void EndScene()
	{
	}
	
	// チュートリアルの終了
	private void CloseScene()
	{
		if(mTutorial.save_flag_id >= 0)
		{
			string tutorialSceneName =StaticDataLoader.GetTutorialFlagNameById(mTutorial.save_flag_id);
			if(globalObject.cacheSave.GetFlagValue(tutorialSceneName) != 1)
			{
				globalObject.cacheSave.SetFlagValue( tutorialSceneName, 1);
				globalObject.cacheSave.ReqSaveLocal();
				Close();
			}
			else
			{
				// If the flag was already set, the help starts again from its first step instead
				// of closing.
				nextScene = TSceneIds.eTutorialScene.LUNCHBOX_HELP_1;
			}
		}
	}

	private void Close()
	{
		SceneManager.Search().CloseTScene();
		LunchBoxManager.GetInstance().SetActiveLunchBoxUI(true);
	}

	public void OnClickButtonClose() 
	{
		string tutorialSceneName =StaticDataLoader.GetTutorialFlagNameById((int)TSceneIds.eFlagID.TUTORIAL_LUNCHBOX_HELP_END);
		globalObject.cacheSave.SetFlagValue( tutorialSceneName, 1);
		globalObject.cacheSave.ReqSaveLocal();
		Close();
	}
}
