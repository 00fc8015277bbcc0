/*
 * Draws one wedge of the double-up wheel from a DataDoubleup row. The wedge is a filled sprite
 * sized to the row's angle, tinted with its colour and rotated to its start angle, and a rate
 * label sits at the wedge's middle.
 */
using UnityEngine;

public class DoubleupPanel : MonoBehaviour {
	private DataDoubleup.Data mPanelData = null;
	
	//-----------------------------------------------------------------------
	/// ダイアログの表示処理
	///	@param[in]	panel_id	パネルID
	///	@return	なし
	//-----------------------------------------------------------------------
	public void Init(DataDoubleup.Data panel_data, float rotate)
	{
		mPanelData = panel_data;
		
		//================================
		// パネルサイズとカラー設定
		//================================
		UISprite panel = Common.ComponentFindChild<UISprite>(this.gameObject, "TransformObject/PanelSprite");
		// The fill fraction matches the wedge angle: 90° gives 0.25.
		panel.fillAmount = mPanelData.mAngle / 360f;
		panel.color = new Color(panel_data.mColorR/255f, panel_data.mColorG/255f, panel_data.mColorB/255f);
		
		// Rotation sets the start angle. The rate label below truncates to one decimal: mGPRate
		// 250 shows "x2.5", 125 shows "x1.2" and 200 shows "x2".
		Common.GoSetLocalEulerAngles(Common.GoFindChild(this.gameObject, "TransformObject"), new Vector3(0, 0, rotate));

		//================================
		// 倍率アイコンの設置
		//================================
		Common.GoSetLabelText( Common.GoFindChild( gameObject, "Icon/LabelValue" ), "x"+((int)((mPanelData.mGPRate / 100f) * 10)/10f).ToString() );

		SetIconPosition();
	}
	//-----------------------------------------------------------------------
	/// アイコン設置処理
	///	@param[in]	なし
	///	@return	なし
	//-----------------------------------------------------------------------
	private void SetIconPosition()
	{
		// The pivot turns half the wedge inside the already rotated TransformObject, so a 90°
		// wedge points its icon marker at 45° past the start.
		float angle = mPanelData.mAngle / 2;
		Common.GoSetLocalEulerAngles(Common.GoFindChild(this.gameObject, "TransformObject/Pivot"), new Vector3(0, 0, angle));
		// The icon copies the marker's world position, so the label sits mid-wedge.
		Vector3 position = Common.GoGetWorldPos(Common.GoFindChild(this.gameObject, "TransformObject/Pivot/IconPosition"));
		Common.GoSetWorldPos(Common.GoFindChild(this.gameObject, "Icon"),position);
	}
}
