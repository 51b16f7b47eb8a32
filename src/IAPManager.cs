using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Passes the store's completed purchases on to the game; every product sold here is a
/// non-consumable.
/// </summary>
public class IAPManager : MonoBehaviour
{
    public static event Action<PurchaseEventArgs> OnPurchaseNonConsumable;

    private void Awake()
    {
        Store.PurchaseCompleted += Store_PurchaseCompleted;
    }

    private void Store_PurchaseCompleted(PurchaseEventArgs args)
    {
        OnPurchaseNonConsumable?.Invoke(args);
    }
}
