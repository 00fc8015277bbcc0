/*
 * Sets up a mini game scene: shows the footer and home button, and routes back presses to the Home
 * scene. Start then polls once per frame until the sibling MiniGameController reports
 * IsInitialized, and sets IsLoaded. Setting IsLoaded to true sends AnnounceLoaded and
 * OnSceneLoaded to this GameObject's components.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.EventSystems;

public class MiniGameManager : GMonoBehaviour
{
    private bool isLoaded;

    public bool IsLoaded
    {
        get
        {
            return isLoaded;
        }
        set
        {
            if (value)
            {
                SendMessage("AnnounceLoaded");
                SendMessage("OnSceneLoaded");
            }
            // The field changes after the messages, so receivers that read IsLoaded during them
            // still see the old value.
            isLoaded = value;
        }
    }

    MiniGameController mMiniGameController;

    MiniGameController miniGameController
	{
		get
		{
            if (!mMiniGameController)
            {
				mMiniGameController = GetComponent<MiniGameController>();
			}
			return mMiniGameController;
		}
	}

	// Use this for initialization
	IEnumerator Start()
	{
        HeaderAccessor.footerObject.SetActive(true);
        HeaderAccessor.footerObject_HomeButton.SetActive(true);
        HeaderAccessor.footerObject_ReloadHomeButton.SetActive(false);

        // Clearing first leaves backHome as the only registered back handler.
        BackButtonDispatcher.Clear();
        BackButtonDispatcher.Add(backHome, false);
        // Yielding null waits one frame per check.
        while (!miniGameController.IsInitialized)
        {
            yield return null;
        }
        IsLoaded = true;

        yield break;
	}

	// Update is called once per frame
	void Update()
	{
	}

    void backHome()
    {
        SceneManager.Search().ChangeSceneWithAnimation("Home");
    }

    void OnSceneChanged()
    {
        globalObject.blinderPanel.inputStealer.SetActive(false);
    }

    void OnSceneLoaded()
    {
    }
}
