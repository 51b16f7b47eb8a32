/*
 * Base for places an item can sit. A subclass decides whether the zone accepts an item and where
 * its child sits. SetChild keeps the child reference, the hasChild flag and the zone's collider in
 * step.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public abstract class DropZone : MonoBehaviour, IDropHandler, IPointerClickHandler
{
    public SpriteRenderer silouette;
    public DragableItem child;
    public bool hasChild = false;

    public abstract bool CanPut(DragableItem item);

    [SerializeField]
    public virtual Vector3 PointerPosition { get; set; }

    public virtual void OnDrop(PointerEventData eventData) { return; }

    public virtual void SetChild(DragableItem item)
    {
        // Placing an item reparents it through ChangeParent and turns the collider off, so an
        // occupied zone gets no pointer events. Passing null clears both fields and turns the
        // collider back on.
        if (item != null)
        {
            hasChild = true;
            child = item;
            child.ChangeParent(this, ChildPosition);
            EnableZone(false);
        }
        else
        {
            hasChild = false;
            child = null;
            EnableZone(true);
        }
    }

    public void EnableZone(bool mode)
    {
        GetComponent<Collider2D>().enabled = mode;
    }

    public abstract Vector3 ChildPosition { get; }

    public virtual void OnPointerClick(PointerEventData eventData) { return; }

    public virtual void ShowDropZone(bool mode)
    {
        silouette.gameObject.SetActive(mode);
    }

    /// <summary>
    /// Same guard as DragableItem: animation states 1, 11 and 12 are never overwritten.
    /// </summary>
    public void ChangeAnimateState( int number)
    {
        int state = GetComponent<Animator>().GetInteger("animationState");
        if (state != 1 && state != 11 && state != 12)
        {
            GetComponent<Animator>().SetInteger("animationState", number);
        }
    }
}
