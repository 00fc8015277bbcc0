/*
 * Sizes the operation frame sprite around a requested area and places its Button child at the
 * frame's corner. GetOperationButtonPosition reports that child's local position.
 */
using UnityEngine;

public class OperationPanel : MonoBehaviour
{
    private Vector3 moveStartPosition = new Vector3();
    private Vector3 moveStartMousePosition = new Vector3();

    private Transform mOperationButton = null;
    private Transform operationButton
    {
        get
        {
            if (mOperationButton == null)
            {
                mOperationButton = transform.FindChild("Button");
            }
            return mOperationButton;
        }
    }

    private UISprite mPanel = null;
    private UISprite panel
    {
        get
        {
            if (mPanel == null)
            {
                mPanel = transform.FindChild("Panel").GetComponent<UISprite>();
            }
            return mPanel;
        }
    }

    private Vector2 buttonSize = new Vector2();

    //-------------------------------------
    // 初期化
    //-------------------------------------
    public void Init()
    {
    }

    //-------------------------------------
    // パネルサイズ設定
    //-------------------------------------
    public void SetOperationPanelSize(int width, int height)
    {
        // The frame is the requested size plus half the border, truncated to int: width 200 with
        // border.x 41 gives 200 + 20 = 220.
        panel.width = width + (int)(panel.border.x * 0.5f);
        // The button then sits at the positive x and y corner, inset by a quarter of the border.
        // For width 220 and border.x 41, x is 110 - 10.25 = 99.75, and the Vector2 conversion sets
        // z to 0.
        panel.height = height + (int)(panel.border.y * 0.5f);

        // コーナー位置に配置
        operationButton.localPosition = new Vector2(panel.width * 0.5f - panel.border.x * 0.25f,
                                                    panel.height * 0.5f - panel.border.y * 0.25f);
    }

    //-------------------------------------
    // 操作ボタン位置取得
    //-------------------------------------
    public Vector3 GetOperationButtonPosition()
    {
        return operationButton.localPosition;
    }
}
