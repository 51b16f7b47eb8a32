/*
 * Main menu window that closes itself whenever the window manager opens another window and reopens
 * once all windows have closed. On start it may open the stats window or the game-complete window,
 * depending on how the controller says the menu was reached. Every 0.25 seconds it reads the ads
 * flag from the global controller and updates the layout spacing and the disable-ads button; a
 * non-consumable purchase turns ads off.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuWindowUI : WindowUI
{
    [SerializeField]
    private GameObject disableAdsButton;
    [SerializeField]
    private VerticalLayoutGroup verticalLayout;

    /// <summary>
    /// Spacing 36 applies while the disable-ads button is visible and 60 while it is hidden.
    /// </summary>
    private readonly byte spacingAds = 36;
    private readonly byte spacingWithoutAds = 60;

    void Start()
    {
        var uiwm = UIWindowsManager.instance;
        if (uiwm)
        {
            // These listeners make the menu close when the manager opens any window and reopen
            // after the last window closes.
            uiwm.AnyWindowOpened.AddListener(CloseWindow);
            uiwm.AllWindowsClosed.AddListener(OpenWindow);
        }

        // The menu opens first, so a stats window opened next raises AnyWindowOpened and closes
        // the menu again.
        OpenWindow();

        var ggc = GlobalGameController.instance;
        if (ggc && ggc.IsReturnFromGameplay())
            UIWindowsManager.OpenWindow<CafeStatsWindowUI>();
        else if (ggc && ggc.IsReturnFromOutro())
            UIWindowsManager.OpenWindow<GameCompleteWindowUI>();


        // The event is accessed through the type, so it is removed in OnDestroy to stop calls
        // reaching a destroyed object.
        IAPManager.OnPurchaseNonConsumable += IAPManager_OnPurchaseNonConsumable;
    }

    private void IAPManager_OnPurchaseNonConsumable(UnityEngine.Purchasing.PurchaseEventArgs args)
    {
        SetAds(false);
        Debug.Log("Purchase " + args.purchasedProduct.definition.id);
    }

    public void OnEnable()
    {
        // Unity stops these coroutines when the object is disabled, and they start again on each
        // enable.
        StartCoroutine(SetAdsDelay());
        StartCoroutine(UpdateCheckBuyMM());
    }

    private IEnumerator UpdateCheckBuyMM()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.25f);
            // This writes the same flag back to the controller and reapplies the spacing and
            // button visibility if another path changed the flag.
            SetAds(GlobalGameController.instance.GetAdsEnabled());
        }
    }

    private IEnumerator SetAdsDelay()
    {
        yield return new WaitForEndOfFrame();
        SetAds(GlobalGameController.instance.GetAdsEnabled());
    }

    public void OnClickStartButton()
    {
        UIWindowsManager.OpenWindow<CafeStatsWindowUI>();
    }

    public void OnClickOptionsButton()
    {
        UIWindowsManager.OpenWindow<OptionsWindowUI>();
    }

    public void OnClickScoresButton()
    {
        UIWindowsManager.OpenWindow<HighScoresWindowUI>();
    }

    public void OnClickExitButton()
    {
        UIWindowsManager.OpenWindow<MainExitWindowUI>();
    }

    public void OnClickLogoButton()
    {
        try
        {
            // Any exception from opening the store link is silently ignored.
            Application.OpenURL("market://search?q=pub:DalreVik");
        }
        catch
        {
        }
    }

    public void OnClickAdsButton()
    {
        GoogleAdManager.ShowAd();
    }

    public void OnClickDisableAdsButton()
    {

        AnalyticsManager.NoAdsButtonClicked();
        UIWindowsManager.OpenWindow<IAPWindows>();
    }

    public void SetAds(bool enabled)
    {
        if (enabled)
            verticalLayout.spacing = spacingAds;
        else
            verticalLayout.spacing = spacingWithoutAds;

        GlobalGameController.instance.SetAdsEnabled(enabled);
        disableAdsButton.SetActive(enabled);
    }

    private void OnDestroy()
    {
        IAPManager.OnPurchaseNonConsumable -= IAPManager_OnPurchaseNonConsumable;
    }
}
