/*
 * Handles taps on food items. A tap toggles the item as the single selection kept by
 * TapController, sets the animation state of the drop zone it sits in, and plays a click sound.
 * ChangeParent, which DropZone.SetChild calls, moves the item under a zone and frees the zone it
 * left. In tutorial mode only certain steps accept a tap.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

public class DragableItem : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerClickHandler
{
    /// <summary>
    /// Resting local position; it is taken in Awake and updated whenever ChangeParent seats the
    /// item.
    /// </summary>
    Vector3 startPosition;
    public DropZone parentDropZone;
    public bool selected = false;
    public float dropSpeed = 8f;

    private void Awake()
    {
        startPosition = transform.localPosition;
    }

    public void OnBeginDrag(PointerEventData eventData) { return; }

    public void OnDrag(PointerEventData eventData) { return; }

    public void OnEndDrag(PointerEventData eventData) { return; }

    public void ChangeParent(DropZone parent, Vector3 newPosition)
    {
        // Calling SetChild(null) on the old zone clears that zone and re-enables its collider.
        // With a null parent, the transform stays where it is.
        if (parentDropZone != null)
        {
            parentDropZone.SetChild(null);
        }
        if (parent != null)
        {
            parentDropZone = parent;
            transform.parent = parent.transform;
            transform.localPosition = newPosition;
            startPosition = newPosition;
        }
    }

    public void EnableItem(bool mode)
    {
        GetComponent<Collider2D>().enabled = mode;
    }

    IEnumerator MoveFromTo(Transform objectToMove, Vector3 a, Vector3 b, float speed)
    {
        // Step is the fraction of the path covered per fixed update: speed 8, a 4-unit gap and
        // fixedDeltaTime 0.02 give 0.04, so the move takes about 25 updates. The last assignment
        // makes the end position exact.
        float step = (speed / (a - b).magnitude) * Time.fixedDeltaTime;
        float t = 0;
        while (t <= 1.0f)
        {
            t += step;
            objectToMove.localPosition = Vector3.Lerp(a, b, t);
            yield return new WaitForFixedUpdate();
        }
        objectToMove.localPosition = b;

        ChangeAnimateState( 2);
    }

    /// <summary>
    /// Needs an Animator on the parent zone, and leaves animationState untouched while it is 1, 11
    /// or 12.
    /// </summary>
    private void ChangeAnimateState(int number)
    {
        if (parentDropZone.GetComponent<Animator>())
        {
            int state = parentDropZone.GetComponent<Animator>().GetInteger("animationState");
            if (state != 1 && state != 11 && state != 12)
            {
                parentDropZone.GetComponent<Animator>().SetInteger("animationState", number);
            }
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Only complete items and cakes at any stage react; other objects ignore the tap.
        if (GetComponent<FoodItem>())
        {
            if (GetComponent<FoodItem>().IsComplete || (!GetComponent<FoodItem>().IsComplete && GetComponent<FoodItem>().type == FoodType.Cake))
            {
                bool canClick = true;

                if (TutorialManager.tutorialMode)
                {
                    // Because && binds tighter than ||, the IsComplete and TutorialPaused checks
                    // apply only to the step 12 coffee and step 21 cake cases. Steps 4, 7 and 19
                    // accept any cake.
                    canClick = (TutorialManager.CurrentStep == 4 || TutorialManager.CurrentStep == 19) && GetComponent<FoodItem>().type == FoodType.Cake
                             || (TutorialManager.CurrentStep == 7  && GetComponent<FoodItem>().type == FoodType.Cake)
                             || ((TutorialManager.CurrentStep == 12 && GetComponent<FoodItem>().type == FoodType.Coffee)
                             || (TutorialManager.CurrentStep == 21 && GetComponent<FoodItem>().type == FoodType.Cake)) && GetComponent<FoodItem>().IsComplete && !TutorialManager.TutorialPaused;
                }

                if (canClick)
                {
                    if (TutorialManager.tutorialMode)
                    {
                        TutorialManager.CompleteStep();
                    }

                    // Only one item is selected at a time. Selecting this one deselects the item
                    // TapController held and puts that item's zone in state 2, while this zone
                    // gets state 0.
                    selected = !selected;
                    if (selected)
                    {
                        gameObject.GetComponent<FoodItem>().Select(true);
                        DragableItem selectedItem = TapController.GetSelectedItem();
                        if (selectedItem != null)
                        {
                            selectedItem.gameObject.GetComponent<FoodItem>().Select(false);
                            selectedItem.ChangeAnimateState(2);
                            selectedItem.selected = false;
                        }

                        TapController.SetSelectedItem(this);
                        ChangeAnimateState(0);
                    }
                    else
                    {
                        gameObject.GetComponent<FoodItem>().Select(false);
                        TapController.SetSelectedItem(null);
                        ChangeAnimateState(2);
                    }

                    var foodType = GetComponent<FoodItem>().type;
                    // A one-layer cake with filling plays the jelly click. Otherwise the enum name
                    // forms the path, so FoodType.Cake plays sounds/game/click_Cake.
                    if (foodType == FoodType.Cake && gameObject.GetComponent<Cake>().LayerCount == 1
                        && gameObject.GetComponent<Cake>().cakeLayers.filling)
                    {
                        SoundManager.instance.PlaySound("sounds/game/click_jelly", false, 1.5f);
                    }
                    else
                    {
                        SoundManager.instance.PlaySound("sounds/game/click_" + foodType, false, 1.5f);
                    }
                }
            }
        }
    }
}
