/*
 * Runs the reform scene's start-up: shows the footer, makes the back button return Home, waits for
 * ReformController to finish Start, and then marks the scene as loaded.
 */
using System.Collections;
using UnityEngine;

public class ReformManager:GMonoBehaviour
{
    private bool isLoaded;
    private ReformController mReformController;
    public bool IsLoaded
    {
        get
        {
            return isLoaded;
        }
        set
        {
            if(value)
            {
                // Both messages go to this GameObject's components before the field is set, so a
                // receiver still reads IsLoaded as false.
                SendMessage("AnnounceLoaded");
                SendMessage("OnSceneLoaded");
            }
            isLoaded = value;
        }
    }
    private ReformController reformController
    {
        get
        {
            if(!mReformController)
            {
                mReformController = GetComponent<ReformController>();
            }
            return mReformController;
        }
    }
    private IEnumerator Start()
    {
        HeaderAccessor.footerObject.SetActive(true);
        HeaderAccessor.footerObject_ReloadHomeButton.SetActive(false);
        // Clearing the dispatcher first leaves backHome as the bottom back-button entry.
        BackButtonDispatcher.Clear();
        BackButtonDispatcher.Add(backHome,false);
        // Waits one frame at a time until ReformController.Start has run.
        while(!reformController.IsInitialized)
        {
            yield return null;
        }
        IsLoaded = true;
    }
    void Update()
    {
    }
    private void backHome()
    {
        SceneManager.Search().ChangeSceneWithAnimation("Home");
    }
    private void OnSceneChanged()
    {
        // The reform tutorial scene opens every time until its end flag in the save cache equals
        // 1.
        if(globalObject.cacheSave.GetFlagValue(StaticDataLoader.GetTutorialFlagNameById((int)TSceneIds.eFlagID.TUTORIAL_REFORM_END)) != 1)
        {
            SceneManager.Search().OpenTScene("TSceneReform");
        }
        globalObject.blinderPanel.inputStealer.SetActive(false);
    }
    private void OnSceneLoaded()
    {
    }
}
