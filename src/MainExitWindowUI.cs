/*
 * Exit confirmation: Confirm asks the global controller to quit and logs an error when no
 * controller exists.
 */
using UnityEngine;

public sealed class MainExitWindowUI : WindowUI
{
    public void Confirm()
    {
        var ggc = GlobalGameController.instance;
        if (ggc)
            ggc.Quit();
        else
            Debug.LogErrorFormat("{0} not found", typeof(GlobalGameController).FullName);
    }
}
