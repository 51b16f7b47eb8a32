/*
 * Purchase window whose buy button handler only writes a log message.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPWindows : WindowUI
{
    public void OnClickBuy()
    {
        Debug.Log("click buy");
    }
}
