/*
 * Each home button handler boots one scene root assigned in the inspector. The shop handler also
 * starts its BGM, passing 2.0 as the second argument. The two achievement handlers first store
 * USUALLY or DAILY in AchievementManager.gReserveAchievementTab, then boot the same achievement
 * scene.
 */
using UnityEngine;

public class HomeSceneChanger : GMonoBehaviour
{

    /// <summary>
    /// Every field must be assigned in the inspector; a handler whose field is left empty throws a
    /// null reference when invoked.
    /// </summary>
    [SerializeField]
    SceneRoot shopScene;
    [SerializeField]
    SceneRoot optionScene;
    [SerializeField]
    SceneRoot achievementScene;
    [SerializeField]
    SceneRoot lunchBoxScene;
    [SerializeField]
    SceneRoot dictionaryScene;
    [SerializeField]
    SceneRoot gachaScene;
    [SerializeField]
    SceneRoot reformScene;
    [SerializeField]
    SceneRoot itemBoxScene;
    [SerializeField]
    SceneRoot collaboScene;
    [SerializeField]
    SceneRoot eventScene;

    public void OnChangeShop()
    {
        globalObject.soundManager.PlayBGM("BGM_Shop", 2.0f);
        shopScene.Boot();
    }
    public void OnChangeOption()
    {
        optionScene.Boot();
    }
    public void OnChangeAchievement()
    {
        AchievementManager.gReserveAchievementTab = AchievementManager.eTab.USUALLY;
        achievementScene.Boot();
    }
    public void OnChangeDailyAchievement()
    {
        AchievementManager.gReserveAchievementTab = AchievementManager.eTab.DAILY;
        achievementScene.Boot();
    }
   
    public void OnChangeLunchBox()
    {
        lunchBoxScene.Boot();
    }
   
    public void OnChangeDictionary()
    {
        dictionaryScene.Boot();
    }
    public void OnChangeGacha()
    {
        gachaScene.Boot();
    }
    public void OnChangeReform()
    {
        reformScene.Boot();
    }
    public void OnChangeItemBox()
    {
        itemBoxScene.Boot();
    }
    public void OnChangeCollabo()
    {
        collaboScene.Boot();
    }
    public void OnChangeEvent()
    {
        eventScene.Boot();
    }
}
