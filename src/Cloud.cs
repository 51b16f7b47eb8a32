/*
 * Shows a customer's order as food items in cells and matches delivered food against it. AddOrder
 * fills the cells and the children list. A click delivers the item chosen through TapController,
 * or else any matching food that FoodOnSceneController finds, each one through Compare and
 * DestroyOrder. The last match makes the parent Customer leave, which calls ShowResult back, and
 * then OnOrderComplete is raised.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class Cloud : MonoBehaviour, IDropHandler, IPointerClickHandler
{
    public delegate void ActionT(int price, int tips);
    /// <summary>
    /// Leave has already rescaled the price and set the tips when this fires, so listeners get the
    /// final values.
    /// </summary>
    public static event ActionT OnOrderComplete;

    public event System.Action BadClick;

    public Vector3 scale;
    public int count;
    public List<Transform> cells;
    public List<GameObject> children;
    public GameObject orderPanel;
    public TMP_Text serviceText;
    public TMP_Text tipText;
    public TMP_Text moneyText;
    public int orderCost;

    private readonly string orderServiceTextNode = "game_logic/service_{0}";
    private readonly string orderTipTextNode = "game_logic/tip";
    public float colorTime = 0.5f;

    /// <summary>
    /// Only the first match is consumed. Returning at once matters because DestroyOrder removes
    /// from children while this foreach is still running over it.
    /// </summary>
    private bool Compare(FoodItem target)
    {
        foreach (GameObject child in children)
        {
            if (target.GetComponent<FoodItem>().CompareTo(child.GetComponent<FoodItem>()))
            {
                DestroyOrder(target, child.GetComponent<FoodItem>());

                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The match leaves children immediately, so a second click cannot reuse it, while the flight
    /// and the cell effects finish later in the tween callback.
    /// </summary>
    void DestroyOrder(FoodItem target, FoodItem child)
    {
        children.Remove(child.gameObject);

        target.Select(false);
        target.GetComponent<DragableItem>().ChangeParent(null, Vector3.zero);

        target.DOFlyFood(child.transform.position, child.transform.localScale).OnComplete(() =>
        {
            // Either object may be destroyed while the tween runs, hence Unity's null checks on
            // both.
            if (target)
                Destroy(target.gameObject);

            if (child)
            {
                Transform parent = child.transform.parent;
                parent.GetComponent<SpriteRenderer>().enabled = true;
                parent.GetComponent<AnimationTypes>().Fade(0f, 1f, colorTime);
                parent.ChangeParticlesState(true);
                parent.transform.DOScale(1.3f, 0.75f).SetEase(Ease.InOutBack).SetLoops(2, LoopType.Yoyo);
            }
        });

        // Greys the ordered icon from white to half brightness to mark it as delivered.
        foreach (AnimationTypes anim in child.GetComponentsInChildren<AnimationTypes>())
        {
            anim.Color(new Vector4(1, 1, 1, 1),
                               new Vector4(0.5f, 0.5f, 0.5f, 1f), colorTime);
        }

        count--;

        if (count == 0)
        {
            // Leave must run before the event, since it sets the price and tips that the event
            // reads. An order of three ends here on its third match; earlier matches raise the
            // customer's mood instead.
            transform.parent.gameObject.GetComponent<Customer>().Leave();

            if (OnOrderComplete != null)
                OnOrderComplete(transform.parent.gameObject.GetComponent<Customer>().orderPrice,
                    transform.parent.gameObject.GetComponent<Customer>().tips
                    );
        }
        else
        {
            transform.parent.gameObject.GetComponent<Customer>().AddMood();
        }
    }

    /// <summary>
    /// Lower mood numbers reveal more: 0 or 1 adds the tip line and the total, 2 shows only the
    /// total, and 3 or more shows just the service text. With money 30, tip 5 and mood 1 the total
    /// reads $35. The collider is then disabled so the finished order ignores further clicks.
    /// </summary>
    public void ShowResult(int money, int tip, int mood, bool moodChanging)
    {
        if (moodChanging)
            mood--;

        orderPanel.SetActive(false);
        serviceText.gameObject.SetActive(true);

        serviceText.text = XmlManager.GetText(string.Format(orderServiceTextNode, Mathf.Clamp(mood, 0, 3)));

        if (mood <= 1)
        {
            tipText.gameObject.SetActive(true);
            tipText.text = string.Format(XmlManager.GetText(orderTipTextNode), tip);
        }
        if (mood <= 2)
        {
            moneyText.gameObject.SetActive(true);
            moneyText.text = "$" + (money + tip);
        }

        GetComponent<Collider2D>().enabled = false;
    }

    /// <summary>
    /// Mood 0, 1, and 2 or more map to green, yellow and red; negative values fall through to
    /// white.
    /// </summary>
    Color ServiceColor(int mood)
    {
        if (mood == 0)
            return Color.green;

        if (mood == 1)
            return Color.yellow;

        if (mood >= 2)
            return Color.red;

        return Color.white;
    }

    public void OnDrop(PointerEventData eventData)
    {

    }

    /// <summary>
    /// count indexes the next cell, so it must stay below cells.Count. A cake always ends in cell
    /// 0. For example, with a coffee in cell 0, the cake first lands in cell 1, then the coffee
    /// moves to cell 1 and the cake to cell 0.
    /// </summary>
    public void AddOrder(Transform obj)
    {
        obj.gameObject.GetComponent<DragableItem>().EnableItem(false);
        obj.transform.parent = cells[count];
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = scale;

        children.Add(obj.gameObject);
        count++;

        if (obj.GetComponent<Cake>() && count - 1 > 0)
        {
            Transform firstItem = cells[0].GetChild(0);
            firstItem.transform.parent = cells[count - 1];
            firstItem.transform.localPosition = Vector3.zero;
            obj.transform.parent = cells[0];
            obj.transform.localPosition = Vector3.zero;
        }
    }

    public List<GameObject> GetOrders()
    {

        return children;
    }

    List<FoodItem> GetOrderList()
    {
        return children.Select(x => x.GetComponent<FoodItem>()).ToList();
    }

    /// <summary>
    /// A selected item is tried against this order only. With nothing selected, and outside
    /// tutorial blocks other than 0, every needed item found on the scene is delivered in one
    /// click.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        DragableItem obj = TapController.GetSelectedItem();

        if (obj != null)
        {
            if (Compare(obj.GetComponent<FoodItem>()))
            {
                SoundManager.instance.PlaySound("sounds/game/cursor_deliver", false, 1.5f);
                TapController.SetSelectedItem(null);
            }
            else
                SoundManager.instance.PlaySound("sounds/game/cursor_bad", false, 1.5f);
        }
        else if (!TutorialManager.tutorialMode || TutorialManager.TutorialBlock == 0)
        {
            List<FoodItem> deliveredItems = FoodOnSceneController.GetNeededFood(GetOrderList());

            if (deliveredItems.Count == 0)
            {
                SoundManager.instance.PlaySound("sounds/game/cursor_bad", false, 1.5f);
                BadClick?.Invoke();
            }

            foreach (FoodItem item in deliveredItems)
            {
                Compare(item);
            }
        }
    }

    public bool IsOrdered(FoodItem item)
    {
        foreach (GameObject foodItem in children)
        {
            if (item.CompareTo(foodItem.GetComponent<FoodItem>()))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Ordered items without a Cake component are skipped.
    /// </summary>
    public bool IsOrderedOppositeCake(Cake cake)
    {
        foreach (GameObject foodItem in children)
        {
            if (foodItem.GetComponent<Cake>() && foodItem.GetComponent<Cake>().IsOppositeTo(cake))
            {
                return true;
            }
        }

        return false;
    }
}
