/*
 * Shows course item descriptions as one block of text in a single label. When there are two or
 * more entries, Init uses the first as the header, the second as the footer, and lists the rest
 * between them. Closing through the back button or the dispatcher notifies the manager.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupGachaItemInfo : PopupController 
{
	public enum eState
	{
		IDLE = 0,
		OPEN_POPUP,
		CLOSE,
	};
	[SerializeField] private eState m_eState = eState.IDLE;

	private GachaManager mGachaManager;

	public void Init(List<GachaTypes.CourseItemData> infos, GachaManager manager)
	{

		// Initialize
		m_eState = eState.IDLE;
		mGachaManager = manager;
		
		BackButtonDispatcher.Add(Close);
		
		UILabel label =Common.ComponentFindChild<UILabel>(gameObject, "TransformObject/ScrollView/Text");
		
		string header_text = string.Empty;
		string footer_text = string.Empty;
		
		int startIndex = 0;

		// With fewer than two entries there is no header or footer, and a single entry is listed
		// as a body item. With four entries, entry 0 is the header, entry 1 is the footer, and
		// entries 2 and 3 form the body.
		if (infos.Count >= 2)
		{
			header_text = infos[0].info + "\n";
			if (!string.IsNullOrEmpty(infos[0].item_name))
			{
				header_text += infos[0].item_name + "\n";
			}

			footer_text = infos[1].info;
			if (!string.IsNullOrEmpty(infos[1].item_name))
			{
				footer_text += "\n" + infos[1].item_name;
			}

			startIndex += 2;
		}

		string tmp_text = string.Empty;
		for( int i = startIndex; i < infos.Count; i++ )
		{
			// Each body entry ends with a blank line, even when item_name is empty.
			tmp_text += infos[i].info + "\n" +  infos[i].item_name + "\n\n";
		}
		
		// The whole text is wrapped in an NGUI colour tag and closed with "[-]".
		label.text = "[3F1D0CFF]" + header_text + tmp_text + footer_text +"[-]";
		
	}

	public override void FinishOpen()
	{
		base.FinishOpen();
	}
	
	// setter & getter
	public eState GetState()
	{
		return m_eState;
	}
	
	public void SetNewState(eState new_satate)
	{
		m_eState = new_satate;
	}

	public override void Close()
	{
		base.Close();

		mGachaManager.ClosePopup();
	}

	/// <summary>
	/// Called when object destroy.
	/// </summary>
	private void OnDestroy()
	{
	}
	
	/// <summary>
	/// Raises the click close event.
	/// </summary>
	public void OnClickBackButton()
	{
		// Only the first tap closes the popup; later taps are ignored once the state is CLOSE.
		if(m_eState != eState.CLOSE)
		{
			m_eState = eState.CLOSE;

			BackButtonDispatcher.PopAndExecute();
		}

	}
}
