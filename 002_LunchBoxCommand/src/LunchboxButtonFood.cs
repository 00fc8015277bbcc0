/*
 * On click, activates the manager's food panel, ignoring clicks while the left button is still
 * held or a popup is open.
 */
using UnityEngine;

public class LunchboxButtonFood : MonoBehaviour
{
    private void OnClick()
    {
        if (Input.GetMouseButton(0))
        {
            return;
        }

        if (SceneManager.Search().sceneRoot.IsOpenPopup())
        {
            // ポップアップ表示状態
            return;
        }

        LunchBoxManager.GetInstance().SetActiveFoodPanel();
    }
}
