/*
 * Quit confirmation without ads. Init saves, refreshes local notifications and registers Close for
 * the back key. Yes quits the app and No runs that handler. The back-key flag is forced on after
 * opening and restored from Init's saved value on Close.
 */
using UnityEngine;

public class PopupQuitNonAd : PopupController
{
    bool bBackKeyEnable = false;

    public void Init()
    {
        bBackKeyEnable = BackButtonDispatcher.bTempoTemporarilyEffective;

	    globalObject.cacheSave.ReqSaveLocal();
        globalObject.localNotification.Refresh();

        BackButtonDispatcher.Add(this.Close, false);
    }

    public void OnClickYes()
    {
        Application.Quit();
    }

    public void OnClickNo()
    {
        BackButtonDispatcher.PopAndExecute();
    }

    public override void Close()
    {
        BackButtonDispatcher.bTempoTemporarilyEffective = bBackKeyEnable;

        base.Close();
    }

    public override void FinishOpen()
    {
        base.FinishOpen();
        BackButtonDispatcher.bTempoTemporarilyEffective = true;
    }
}
