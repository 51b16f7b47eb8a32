/*
 * Soda item that starts Empty and becomes one soda type once: Prepare sets the type and sprite
 * only while IsComplete is false and returns whether it did. CompareTo matches another Soda with
 * the same type.
 */
using UnityEngine;

public class Soda : FoodItem, ICookable<SodaType>
{
    public GameObject sprite;

    public SodaType sodaType = SodaType.Empty;

    void Awake()
    {
        spriteRend = sprite.GetComponent<SpriteRenderer>();
    }


    public bool Prepare(SodaType type, Sprite newTexture)
    {
        if (IsComplete == false)
        {
            sodaType = type;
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
        var soda = item.GetComponent<Soda>();

        if (soda)
        {
            return soda.sodaType == sodaType;
        }

        return false;
    }
}
