/*
 * Happy-time power button: activates the power-up when unlocked, otherwise shows the locked-level
 * popup.
 */
using UnityEngine;

public class UIGoalHappyTimeHolder : UIGoalPowerBase 
{
    protected override void OnClickButton()
    {
        if (m_isEnabled)
        {
            Singleton<LevelGenerator>.Instance.ActivateHappyTimePowerUp();
        }
        else
        {
            ShowMessage();
        }
    }
}
