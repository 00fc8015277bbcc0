/*
 * Maps an Escape key release to a back press with a cancel sound. The press is skipped while input
 * is blocked or the footer is hidden, unless the temporary override flag is set.
 */
using UnityEngine;


public class BackButtonEmulation : GMonoBehaviour
{
	void Update()
	{
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			if( globalObject.blinderPanel.inputStealer.activeSelf ||
				globalObject.connectionPanel.inputStealer.activeSelf ||
				HeaderAccessor.footerObject.activeInHierarchy == false )
			{
				if(!BackButtonDispatcher.bTempoTemporarilyEffective)
				{
					return;
				}
			}
			globalObject.soundManager.PlaySE("cancel",false);
			BackButtonDispatcher.PopAndExecute();
		}
	}
}
