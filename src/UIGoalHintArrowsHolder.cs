/*
 * Hint-arrow power button: activates the hint power-up when unlocked, otherwise shows the
 * locked-level popup.
 */
using UnityEngine;

public class UIGoalHintArrowsHolder : UIGoalPowerBase 
{

    protected override void OnClickButton()
    {
        if (m_isEnabled == true)
        {
            Singleton<LevelGenerator>.Instance.ActivateHintPowerUp();
        }
        else
        {
            ShowMessage();
        }
    }
}
