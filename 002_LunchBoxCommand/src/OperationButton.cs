/*
 * Passes every press and release of this button to the LunchBoxManager instance.
 */
using UnityEngine;

public class OperationButton : MonoBehaviour
{
    void OnPress(bool isPress)
    {
        LunchBoxManager.GetInstance().OnPressOperationButton(isPress);
    }
}
