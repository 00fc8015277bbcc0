using UnityEngine;

/// <summary>
/// Switches this object's sprite between the normal and golden camera sprites and records which one
/// is shown in state. Start applies the normal one.
/// </summary>
public class TableCamera : GMonoBehaviour
{

    public enum eState
    {
        NORMAL_MODE,
        GOLDEN_MODE,
    }

    public eState state;

    private const string OBJ_CAMERA_GOLDEN_NAME = "MainCameraGold";
    private const string OBJ_CAMERA_NAME = "MainCamera";

    private UISprite cameraSprite;

    // Use this for initialization
    void Start()
    {
        InitTableCamera();
    }

    void InitTableCamera()
    {
        cameraSprite = GetComponent<UISprite>();
        SetNormalCamera();
    }

    /// <summary>
    /// cameraSprite is assigned in Start, so calling either setter before Start runs finds it null.
    /// </summary>
    public void SetGoldenCamera()
    {
        cameraSprite.spriteName = OBJ_CAMERA_GOLDEN_NAME;
        state = eState.GOLDEN_MODE;
    }

    public void SetNormalCamera()
    {
        cameraSprite.spriteName = OBJ_CAMERA_NAME;
        state = eState.NORMAL_MODE;
    }

}
