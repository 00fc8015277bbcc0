/*
 * Sets up the summary/options popup. Start shows the footer without its home buttons and raises
 * the scroll view one depth above the panel. It then shows or hides grid entries based on owned
 * unlock items, the serial setting, the challenge tutorial flag, and active collaboration and
 * cooking-party events, and sets the new-collaboration icon. Finally it re-lays out the grid and
 * wires each entry's button to open a further popup or a yes/no confirmation. The back button is
 * registered to hide the footer and close the popup.
 */
using System.Collections.Generic;
using UnityEngine;

public class PopupSummary : GMonoBehaviour {
	private const string GO_GRID = "TransformObject/ScrollView/Grid";

	private static PopupCommon.OnTapYes mp;

	// Use this for initialization
	void Start () {
		// フッタ表示
		HeaderAccessor.footerObject.SetActive(true);

		// フッタのボタン非表示
		HeaderAccessor.footerObject_HomeButton.SetActive(false);
		HeaderAccessor.footerObject_ReloadHomeButton.SetActive(false);

		// Dept設定
		int baseDepth = this.GetComponent<UIPanel>().depth;
		// One above the popup's own panel depth, so the scroll view draws above the popup
		// background.
		Common.ComponentFindChild<UIPanel>(this.gameObject, "TransformObject/ScrollView").depth = baseDepth + 1;

		// Boxごとの所持チェック
		DataItem.Data item_data;
		item_data = DataItem.GetItemDataByEffType((int)DataItem.eEFF_TYPE.DICTIONARY_OPEN);
		// When no item has this effect type, the entry keeps the visibility it had in the prefab.
		if (item_data != null) Common.GoSetActive(Common.GoFindChild(this.gameObject, "TransformObject/ScrollView/Grid/Dictionary"), UserItem.IsHave(item_data.mId));

		item_data = DataItem.GetItemDataByEffType((int)DataItem.eEFF_TYPE.LUNCH_BOX_OPEN);
		if (item_data != null) Common.GoSetActive(Common.GoFindChild(this.gameObject, "TransformObject/ScrollView/Grid/LunchBox"), UserItem.IsHave(item_data.mId));

		item_data = DataItem.GetItemDataByEffType((int)DataItem.eEFF_TYPE.GACHA);
		if (item_data != null) Common.GoSetActive(Common.GoFindChild(this.gameObject, "TransformObject/ScrollView/Grid/Gacha"), UserItem.IsHave(item_data.mId));

		// シリアルコード
		Common.GoSetActive(Common.GoFindChild(this.gameObject, "TransformObject/ScrollView/Grid/SerialCode"), GameCtrl.GetData().mIsSerial);

		// チャレンジ
		string flag_name = StaticDataLoader.GetTutorialFlagNameById((int)TSceneIds.eFlagID.TUTORIAL_CHALLENGE_END);
		// The challenge entry appears only once the tutorial flag for finishing the challenge
		// tutorial is above zero.
		Common.GoSetActive(Common.GoFindChild(this.gameObject, "TransformObject/ScrollView/Grid/Challenge"), globalObject.cacheSave.GetFlagValue(flag_name) > 0);

		// コラボレーション
		List<DataEvent.Data> event_list = DataEvent.GetEnableDatas(DataEvent.eEVENT_CATEGORY.COLLABO);
		Common.GoSetActive(Common.GoFindChild(this.gameObject, "TransformObject/ScrollView/Grid/Collabo"), event_list.Count != 0);

		// コラボレーション新着
		bool is_collabo_new = false;
		// The icon shows if any published collaboration is unread; the loop stops at the first one
		// found.
		List<CollaboServer.CollaboInfo> collabo_infos = CollaboServer.GetEnableInfos();
		foreach (CollaboServer.CollaboInfo info in collabo_infos) {
			if (info.mCollaboId == 0) continue; // 未公開のコラボ情報を指している場合は、スルー
			if (globalObject.cacheSave.IsNewCollaboRead(info.mCollaboId) != true) {
				is_collabo_new = true;
				break;
			}
		}
		Common.GoSetActive(Common.GoFindChild(this.gameObject, "TransformObject/ScrollView/Grid/Collabo/NewIcon"), is_collabo_new);

		// 料理パーティ
		bool is_cook_event_show = false;
		// The cooking-party entry needs both the gacha unlock item and at least one enabled
		// cooking-party event; the collaboration result is no longer needed, so event_list is
		// reused.
		DataItem.Data gacha_item_data = DataItem.GetItemDataByEffType((int)DataItem.eEFF_TYPE.GACHA);
		// Like the boxes above, this lookup is null-checked before reading mId; the cooking
		// party entry also needs the gacha unlock item.
		if (gacha_item_data != null && UserItem.IsHave(gacha_item_data.mId) == true) {
			event_list = DataEvent.GetEnableDatas(DataEvent.eEVENT_CATEGORY.COOKING_PARTY);
			is_cook_event_show = event_list.Count != 0;
		}
		Common.GoSetActive(Common.GoFindChild(this.gameObject, "TransformObject/ScrollView/Grid/EventPage"), is_cook_event_show);
		
		// リセット
		Common.GoGridReset(Common.GoFindChild(this.gameObject, GO_GRID));

		// お知らせ・プレゼントボックス
		Common.GoSetCallBackButtonOnClickEvent(Common.GoFindChild(this.gameObject, "TransformObject/ScrollView/Grid/NewsAndPresentBox/Button"), this, "onTapNewsAndPresentBox");
		// ヘルプ
		Common.GoSetCallBackButtonOnClickEvent(Common.GoFindChild(this.gameObject, "TransformObject/ScrollView/Grid/Help/Button"), this, "onTapHelp");
		// タイトルへ戻る
		Common.GoSetCallBackButtonOnClickEvent(Common.GoFindChild(this.gameObject, "TransformObject/ScrollView/Grid/Title/Button"), this, "onTapTitle");
		// シリアルコード入力
		Common.GoSetCallBackButtonOnClickEvent(Common.GoFindChild(this.gameObject, "TransformObject/ScrollView/Grid/SerialCode/Button"), this, "onTapSerialCode");
		// サポートに問い合わせ
		Common.GoSetCallBackButtonOnClickEvent(Common.GoFindChild(this.gameObject, "TransformObject/ScrollView/Grid/Contact/Button"), this, "onTapContact");

		// The back button runs popupClose, which both hides the footer and closes this popup.
		BackButtonDispatcher.Add(popupClose);
	}
	
	private void popupClose(){
		// フッタ非表示
		HeaderAccessor.footerObject.SetActive(false);

		PopupController controller = this.GetComponent<PopupController>();
		if( controller != null ){
			controller.Close();
		}
	}

	private void onTapNewsAndPresentBox() {
		// The component is added if the prefab lacks it, and Init is given false for both flags.
		GameObject popup = Resources.Load<PopupController>("Panels/PopupOptionInformation").OpenByChildAndGetInstance();
		if (popup) {
			PopupOptionInformation target = popup.GetComponent<PopupOptionInformation>();
			if (!target) {
				target = popup.AddComponent<PopupOptionInformation>();
			}
			if (target) {
				target.Init(false, false);
			}
		}
	}
	
	private void onTapHelp(){
		PopupCommon.Open(	PopupCommon.eType.YES_NO,
							StaticDataLoader.GetCommonTextByKey("goto_help_page"),
							StaticDataLoader.GetCommonTextByKey("goto_help_page_text"),
							() => {
								string url = StaticDataLoader.GetSystemTextByKey("help_page_web_url");
								// With no help URL configured, confirming the dialog does nothing.
								if( string.IsNullOrEmpty(url) ){
									return;
								}
								Application.OpenURL(url);
							});
	}

	private void onTapTitle(){
		PopupCommon.Open(	PopupCommon.eType.YES_NO,
							StaticDataLoader.GetSystemTextByKey("option_title_boot_title"),
							StaticDataLoader.GetSystemTextByKey("option_title_boot_explain"),
							() => {
								// Confirming restarts the whole app, which is how this entry
								// returns to the title.
								globalObject.AppRestart();
							});
	}

	private void onTapSerialCode(){
		GameObject popup = Resources.Load<PopupController>("Panels/PopupInputPresentCode").OpenByChildAndGetInstance();
		popup.GetComponent<PopupInputPresentCode>().Init();
	}

	private void onTapContact(){
		GameObject popup = Resources.Load<PopupController>("Panels/PopupOptionSupport").OpenByChildAndGetInstance();
		popup.GetComponent<PopupOptionSupport>().Init();
	}
}
