/*
 * Tip-master power button: activates the tip-master power-up when unlocked, otherwise shows the
 * locked-level popup.
 */
using UnityEngine;

public class UIGoalTipMasterHolder : UIGoalPowerBase 
{
    protected override void OnClickButton()
    {
        if (m_isEnabled == true)
        {
            Singleton<LevelGenerator>.Instance.ActivateTipMasterPowerUp();
        }
        else
        {
            ShowMessage();
        }
    }
}
