/*
 * Shows the version-update popup. Init replaces its title and body text and hides the blinder's
 * input stealer. The update button opens the store URL from GameCtrl, or a system-text fallback
 * when that URL is null or empty.
 */
using UnityEngine;

public class PopupGameVersionUpdateNotice : PopupController
{
	public void Init()
	{
		// テキストを差し替え
		var labelTitle = transform.FindChild("TransformObject/LabelTitle").GetComponent<UILabel>();
		labelTitle.text = StaticDataLoader.GetSystemTextByKey("varsion_up_title");

		var labelExplain = transform.FindChild("TransformObject/Explain/Label").GetComponent<UILabel>();
		labelExplain.text = StaticDataLoader.GetSystemTextByKey("varsion_up_desc");

        // 入力無効にしないと引っかかってしまう
		globalObject.blinderPanel.inputStealer.SetActive(false);
	}

    public void OnClickUpdate(){
        string url = GameCtrl.GetStoreUrl();
        if(!string.IsNullOrEmpty(url)){
		    Application.OpenURL(url);
		    return;
        }

        // それでもDLURLが取れなかったらストアへ飛ばす
        Application.OpenURL(StaticDataLoader.GetSystemTextByKey("store_to_au_google_play"));
    }
}
