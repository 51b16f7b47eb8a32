/*
 * Confirmation window that resets the player profile and then calls GoToMainManu on the global
 * controller.
 */
using UnityEngine;

public class ResetProgressWindowUI : WindowUI
{
    public void OnClickResetButton()
    {
        var ggc = GlobalGameController.instance;
        ggc.ResetProfile();
        ggc.GoToMainManu();
    }
}
