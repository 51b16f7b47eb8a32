/*
 * Popcorn cup that starts Empty and is filled once through Prepare, which sets the type and sprite
 * only while IsComplete is false and reports whether it did. Awake caches the renderer that
 * changeView uses. CompareTo matches cups with the same popcorn type and rejects anything that is
 * not a PopcornCup.
 */
using UnityEngine;

public class PopcornCup : FoodItem, ICookable<PopcornType>
{
    public GameObject sprite;
    public GameObject preparedSilouette;

    public PopcornType popcornType = PopcornType.Empty;

    void Awake()
    {
        spriteRend = sprite.GetComponent<SpriteRenderer>();
    }

    public bool Prepare(PopcornType type, Sprite newTexture)
    {
        if (IsComplete == false)
        {
            popcornType = type;
            changeView(newTexture);
            IsComplete = true;
            return true;
        }
        return false;
    }

    private void changeView(Sprite newTexture)
    {
        spriteRend.sprite = newTexture;
    }

    public override bool CompareTo(FoodItem item)
    {
        var popcorn = item.GetComponent<PopcornCup>();

        if(popcorn)
        {
            return popcorn.popcornType == popcornType;
        }

        return false;
    }
}
