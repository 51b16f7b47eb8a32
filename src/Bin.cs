/*
 * Discards the currently selected food item when the bin is tapped and reports what it cost. A tap
 * reads the selection from TapController, lets the item through only outside the tutorial or at
 * tutorial step 8, and prices it with GetItemPrice. The item then flies into the bin and is
 * destroyed when the flight ends. OnItemThrownOut is raised with the price, and a floating "-$"
 * label is spawned that fades out after two seconds. Prices.Init runs in Start so that the price
 * tables are ready before any tap reads them.
 */
using DG.Tweening;
using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class Bin : DropZone
{
    /// <summary>
    /// Listeners receive the price of the discarded item, as computed by GetItemPrice.
    /// </summary>
    public delegate void Action(int price);
    public static event Action OnItemThrownOut;
    
    private Animator anim;
    
    [SerializeField] private Prices prices;
    [SerializeField] TMP_Text moneyTextPrefab;
    [SerializeField] Transform moneyTextParent;

    // Start is called before the first frame update
    void Start()
    {
        prices.Init();
        anim = GetComponent<Animator>();
    }

    public override Vector3 ChildPosition => Vector3.zero;

    #region Interface

    public override bool CanPut(DragableItem item)
    {
        return true;
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        var item = TapController.GetSelectedItem();

        if (item != null)
        {
            if (TutorialManager.CurrentStep == 8)
                TutorialManager.CompleteStep();

            // Inside the tutorial at any other step, nothing is discarded, but the drop-zone
            // highlight is still hidden below.
            if (!TutorialManager.tutorialMode || TutorialManager.CurrentStep == 8)
            {

                var foodItem = item.GetComponent<FoodItem>();
                var price = GetItemPrice(foodItem);

                foodItem.Select(false);
                // Detaches the item from whatever zone held it before the fly-in tween moves it.
                item.ChangeParent(null, Vector3.zero);
                foodItem.DOFlyFood(transform.position + ChildPosition)
                    .OnStart(() =>
                    {
                        anim.SetBool("trash_use", true);
                        SoundManager.instance.PlaySound("sounds/game/machine_dustbin");
                    })
                    .OnComplete(() =>
                    {
                        // Unity's null check skips the destroy if the item was already removed
                        // during the flight.
                        if (item)
                            Destroy(item.gameObject);
                    });


                // Clears the selection so a later tap elsewhere does not reuse the discarded item.
                TapController.SetSelectedItem(null);
                OnItemThrownOut?.Invoke(price);
                ThrowMoneyText(price);
            }

            ShowDropZone(false);
        }
    }

    #endregion

    private void ThrowMoneyText(int textPrice)
    {
        var text = Instantiate(moneyTextPrefab, moneyTextParent);
        text.gameObject.SetActive(true);
        text.text = "-$" + textPrice;
        // The label stays for 2 seconds, then fades over 1.5 seconds inside TextFly.
        StartCoroutine(TextFly(2f, text));
    }
   
    private IEnumerator TextFly(float time, TMP_Text textObject)
    {
        yield return new WaitForSeconds(time);
        textObject.GetComponent<AnimationTypes>().Fade(1f, 0f, 1.5f);
        yield return new WaitForSeconds(1.5f);
        Destroy(textObject);       
    }

    private int GetItemPrice(FoodItem item)
    {
        int result = prices.foodPrices[item.type];

        // Only incomplete cakes are scaled down. The division happens before the multiplication,
        // so it truncates: with a price of 10 and a layer count of 3, each layer is worth 3, and 2
        // layers cost 6.
        if (item is Cake && !item.IsComplete)
        {
            var cake = item as Cake;
            result = (result / CakeLayers.cakeLayersCount) * cake.LayerCount;
        }

        if(item is CreamableItem)
        {
            var creamable = item as CreamableItem;

            if(creamable.isCreamed)
            {
                // Cakes add the cake cream price. Any other creamed item adds the ice-cream cream
                // price.
                result += creamable is Cake ? prices.creamPrices[CreamLayerType.Cake] : prices.creamPrices[CreamLayerType.IceCream];
            }
        }

        return result;
    }
}
