/*
 * On click, asks the LunchBoxManager instance to activate its box panel.
 */
using UnityEngine;

public class LunchboxButtonBox : MonoBehaviour
{
    private void OnClick()
    {
        LunchBoxManager.GetInstance().SetActiveBoxPanel();
    }
}
