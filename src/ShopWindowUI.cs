/*
 * Machine upgrade shop that shows one page per shop item, sorted by price, together with a
 * mechanic dialogue that reacts to the current item. Opening subscribes to dialogue completion,
 * starts at the first item not yet owned and renders that page. Buying goes through the global
 * controller and the page is then re-rendered. The page arrows wrap around. The arrows and the
 * back button stay unavailable until CoffeeMachineBlack is owned, which is rechecked after each
 * purchase and each completed dialogue. Prices, levels and cash are wrapped in TMP color tags
 * built from the serialized colors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ShopWindowUI : WindowUI
{
    /// <summary>
    /// Number of coin particles emitted for each purchase.
    /// </summary>
    [SerializeField, Range(1, 100)]
    private int _coinsAmount = 10;

    [SerializeField]
    private GameObject _parentWindow;
    [SerializeField]
    private DialogueDisplay _dialogue;
    [SerializeField]
    private Button _buyButton;

    [SerializeField]
    private Image _proview;
    [SerializeField]
    private TMP_Text _purchasedText;
    [SerializeField]
    private TMP_Text _machineLevelText;
    [SerializeField]
    private TMP_Text _priceText;
    [SerializeField]
    private TMP_Text _yourLevelText;
    [SerializeField]
    private Color _avaliableColor;
    [SerializeField]
    private Color _unavaliableColor;
    [SerializeField]
    private Color _priceColor;

    [SerializeField]
    private TMP_Text _nameText;
    [SerializeField]
    private TMP_Text _descrText;

    [Space(10)]
    [SerializeField]
    private ParticleSystem _coinsBurst;
    [SerializeField]
    private Button _backButton;
    [SerializeField]
    private Button _incButton;
    [SerializeField]
    private Button _decButton;

    /// <summary>
    /// Rebuilt in ascending price order on each opening, and _currentPage indexes into it.
    /// </summary>
    private List<ShopItemObject> shopItems;
    private int _currentPage;
    private GlobalGameController ggc;

    /// <summary>
    /// TMP rich-text color tag, where {0} is the text and {1} the RGBA hex. For example, 5 with
    /// opaque white gives &lt;#FFFFFFFF&gt;5&lt;/color&gt;.
    /// </summary>
    public const string COLOR_FMT = "<#{1}>{0}</color>";
    public const string MONEY_FMT = "${0}";
    public const string NODE_PRICE = "upgrade/cost_0";
    public const string NODE_CASH = "upgrade/cost_1";
    public const string NODE_MACHINE_LEVEL = "upgrade/level_0";
    public const string NODE_YOUR_LEVEL = "upgrade/level_1";
    public const string NODE_NAME_FMT = "upgrade/{0}_name";
    public const string NODE_DESCR_FMT = "upgrade/{0}_description";

    private static readonly string dialogueNoQualification = "upgrade/mechanic_low_qualification";
    private static readonly string dialogueNoMoney = "upgrade/mechanic_no_money";
    private static readonly string dialogueCanBuy = "upgrade/mechanic_can_buy";
    private static readonly string dialogueAfterBuy = "upgrade/mechanic_buy";

    /// <summary>
    /// Closing, including by escape, is blocked while the back button is not interactable.
    /// </summary>
    public override bool CanClose => base.CanClose && _backButton.interactable;

    public override void OpenWindow()
    {
        base.OpenWindow();

        // Перехватываем событие окончания диалога
        DialogueDisplay.OnDialogueComplete += DialogueDisplay_OnDialogueComplete;
        _dialogue.Init();

        ggc = GlobalGameController.instance;
        _currentPage = 0;

        shopItems = GlobalGameController.instance.GetShopItemObjects().OrderBy(t => t.price).ToList();
        // Skips owned items starting from the cheapest. If every item is owned, _currentPage ends
        // at Count, which ShowPage and SetDialogue clamp back to the last item.
        while (_currentPage < shopItems.Count && ggc.CheckIfAvailible(shopItems[_currentPage].machineType))
            _currentPage++;

        SetDialogue();
        ShowPage(_currentPage);
        CheckButtonsAccessibility();
    }

    /// <summary>
    /// Does nothing, so the start and end of a dialogue leave this window as it is.
    /// </summary>
    public override void HideWindow(bool mode)
    {
    }

    private void DialogueDisplay_OnDialogueComplete()
    {
        // A finished dialogue is one of the two points where the ownership-based button state is
        // refreshed.
        CheckButtonsAccessibility();
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        // Pairs with the subscription in OpenWindow, so repeated openings do not stack handlers.
        DialogueDisplay.OnDialogueComplete -= DialogueDisplay_OnDialogueComplete;
    }

    public void OnClickPurchaseButton()
    {
        ggc.Purchase(shopItems[_currentPage]);
        // Redrawing after the purchase updates the owned label, cash colors and buy button state.
        ShowPage(_currentPage);
        
        _dialogue.ShowDefaultDialogue(dialogueAfterBuy);

        _coinsBurst.Emit(_coinsAmount);

        CheckButtonsAccessibility();
    }

    public void OnClickPageInc()
    {
        _currentPage++;
        // Wraps forward. With 4 items, page 3 goes to 4 and then back to 0.
        _currentPage = _currentPage < shopItems.Count ? _currentPage : 0;
        ShowPage(_currentPage);
        SetDialogue();
    }

    public void OnClickPageDec()
    {
        _currentPage--;
        // Wraps backward. Page 0 goes to -1 and then to Count - 1.
        _currentPage = _currentPage >= 0 ? _currentPage : shopItems.Count - 1;
        ShowPage(_currentPage);
        SetDialogue();
    }

    private void ShowPage(int ind)
    {
        // The clamp keeps an index equal to Count, possible after OpenWindow's skip, on the last
        // item.
        int i = Mathf.Clamp(ind, 0, shopItems.Count - 1);
        var item = shopItems[i];

        var ggc = GlobalGameController.instance;

        bool isPurchased = ggc.CheckIfAvailible(item.machineType);
        bool isEnoughMoney = item.price <= ggc.GetMoney();
        bool isEnoughMastery = item.masteryLevel <= ggc.GetQualification();

        _proview.sprite = item.sprite;

        string name_node = string.Format(NODE_NAME_FMT, item.itemName);
        _nameText.text = XmlManager.GetText(name_node);
        string descr_node = string.Format(NODE_DESCR_FMT, item.itemName);
        _descrText.text = XmlManager.GetText(descr_node);

        _purchasedText.enabled = isPurchased;

        string machine_level_text = XmlManager.GetText(NODE_MACHINE_LEVEL);
        _machineLevelText.text = string.Format(machine_level_text, GetColoredString(item.masteryLevel, _priceColor));
        // Level requirement and price are shown only for items not yet owned, and the purchased
        // label only for owned ones.
        _machineLevelText.enabled = !isPurchased;

        string price_text = XmlManager.GetText(NODE_PRICE);
        _priceText.text = string.Format(price_text, GetMoneyString(item.price, _priceColor));
        _priceText.enabled = !isPurchased;

        string qual = ggc.GetQualification().ToString();
        string cash = ggc.GetMoney().ToString();
        // For owned items, qualification and cash stay uncolored. Otherwise each one takes the
        // available or unavailable color depending on whether its own requirement is met.
        string colored_qual = isPurchased ? qual : GetColoredString(qual, isEnoughMastery ? _avaliableColor : _unavaliableColor);
        string colored_cash = isPurchased ? GetMoneyString(cash) : GetMoneyString(cash, isEnoughMoney ? _avaliableColor : _unavaliableColor);

        string your_level_text = XmlManager.GetText(NODE_YOUR_LEVEL);
        string cash_text = XmlManager.GetText(NODE_CASH);

        string level_info = string.Format(your_level_text, colored_qual);
        string money_info = string.Format(cash_text, colored_cash);

        _yourLevelText.text = string.Format("{0}\t{1}", level_info, money_info); // Level: x   Cash: y

        // Buying requires all three conditions at once. For example, a price of 50 with 40 cash
        // disables the button even when the item is unowned and the qualification suffices.
        _buyButton.interactable = !isPurchased && isEnoughMoney && isEnoughMastery;
    }

    private bool HasEnoughMoney()
    {
        int i = Mathf.Clamp(_currentPage, 0, shopItems.Count - 1);
        return shopItems[i].price <= ggc.GetMoney();
    }

    private bool HasEnoughMastery()
    {
        int i = Mathf.Clamp(_currentPage, 0, shopItems.Count - 1);
        return shopItems[i].masteryLevel <= ggc.GetQualification();
    }

    private void SetDialogue()
    {
        // Restarts the waiter on the optional UIAutoHide component each time the dialogue is set.
        var autoHide = GetComponent<UIAutoHide>();
        if (autoHide)
            autoHide.StartWaiter();

        int i = Mathf.Clamp(_currentPage, 0, shopItems.Count - 1);

        // The order of checks decides the message. Owned items clear the dialogue, and low
        // qualification is reported before lack of money, so an item failing both shows the
        // qualification line.
        if (ggc.CheckIfAvailible(shopItems[i].machineType))
            _dialogue.ShowDefaultDialogue(String.Empty);
        else if (!HasEnoughMastery())
            _dialogue.ShowDefaultDialogue(dialogueNoQualification);
        else if (!HasEnoughMoney())
            _dialogue.ShowDefaultDialogue(dialogueNoMoney);
        else
            _dialogue.ShowDefaultDialogue(dialogueCanBuy);
    }

    public DialogueDisplay GetDialogueDisplay() => _dialogue;

    
    private string GetColoredString<T>(T value, Color color)
    {
        return string.Format(COLOR_FMT, value, ColorUtility.ToHtmlStringRGBA(color));
    }

    private string GetMoneyString<T>(T value, Color? color = null)
    {
        string money = string.Format(MONEY_FMT, value);
        // Without a color the plain string is returned. For example, 120 gives $120.
        return color != null ? GetColoredString(money, color.Value) : money;
    }

    private void CheckButtonsAccessibility()
    {
        // Owning this machine unlocks the page arrows and the back button.
        bool blackCoffeeOwned = GlobalGameController.instance.GetAvailbleMachines().Contains(MachineType.CoffeeMachineBlack);

        _backButton.interactable = blackCoffeeOwned;
        _incButton.gameObject.SetActive(blackCoffeeOwned);
        _decButton.gameObject.SetActive(blackCoffeeOwned);
    }
}
