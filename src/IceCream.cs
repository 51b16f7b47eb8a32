/*
 * Creamable food item that starts Empty and becomes one ice-cream flavour once through Prepare. It
 * can later be creamed, after which the cream layer is moved to this item's creamLayerPosition.
 * CompareTo requires the same flavour and the same creamed state; when both are creamed, it also
 * requires the same cream type. Select swaps between the silhouettes for prepared and creamed
 * items.
 */
using UnityEngine;

public class IceCream : CreamableItem, ICookable<IceCreamType>
{
    public GameObject sprite;
    public GameObject preparedSilouette;
    public GameObject creamedSilouette;

    public IceCreamType iceCreamType = IceCreamType.Empty;

    void Awake()
    {
        spriteRend = sprite.GetComponent<SpriteRenderer>();
    }

    public bool Prepare (IceCreamType type, Sprite newTexture)
    {
        if (IsComplete == false)
        {
            iceCreamType = type;
            changeView(newTexture);
            IsComplete = true;
            return true;
        }
        return false;
    }

    public override void CreamItem(CreamLayer layer)
    {
        base.CreamItem(layer);
        // Moves the cream layer to this item's creamLayerPosition in local space.
        creamLayer.transform.localPosition = creamLayerPosition;
    }

    private void changeView(Sprite newTexture)
    {
         spriteRend.sprite = newTexture;
    }

    public override bool CompareTo(FoodItem item)
    {
        var icecream = item.GetComponent<IceCream>();

        if (icecream &&
             icecream.iceCreamType == iceCreamType &&
             icecream.isCreamed == isCreamed)
        {
            // Example: two vanilla ice creams that are both creamed match only if their cream
            // types match. A creamed one and an uncreamed one never match.
            return isCreamed ? icecream.creamLayer.type == creamLayer.type : true;
        }

        return false;
    }

    public override void Select(bool mode)
    {
        base.Select(mode);

        if(IsComplete)
        {
            // Selecting hides the base silhouette. Deselecting does not turn it back on here.
            if (mode)
                silouette.SetActive(!mode);

            // Only the silhouette for the current stage is toggled: prepared if uncreamed, creamed
            // otherwise.
            if (!isCreamed)
                preparedSilouette.SetActive(mode);
            else
                creamedSilouette.SetActive(mode);
        }
    }
}
