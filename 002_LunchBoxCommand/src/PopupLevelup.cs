using UnityEngine;

/// <summary>
/// PopupLevelupクラス.
/// </summary>
public class PopupLevelup : PopupController {
    /// <summary>
    /// Override of StartOpenAnimation();
    /// </summary>
    public override void StartOpenAnimation() {
        // Plays the level up sound once, after the base open animation has started.
        base.StartOpenAnimation();

        this.globalObject.soundManager.PlaySE( SoundManager.eSEName.level_up.ToString(),false);
	}
}
