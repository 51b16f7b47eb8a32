/*
 * Food item that turns into one specific coffee exactly once: Prepare sets the type and sprite
 * only while IsComplete is false, and it returns whether it changed anything. Awake caches the
 * sprite renderer that ChangeView draws into. CompareTo counts two coffees as equal when their
 * coffee types match, and anything without a Coffee component as not equal.
 */
using UnityEngine;

public class Coffee : FoodItem, ICookable<CoffeeType>, IType<CoffeeType>
{
    [SerializeField] public CoffeeType coffeeType;
    public GameObject sprite;

    public CoffeeType Type { get => coffeeType; set => coffeeType = value; }

    void Awake()
    {
        spriteRend = sprite.GetComponent<SpriteRenderer>();
    }

    public bool Prepare (CoffeeType type, Sprite newTexture)
    {
        if (IsComplete == false)
        {
            coffeeType = type;
            ChangeView(newTexture);
            IsComplete = true;
            return true;
        }
        return false;
    }

    private void ChangeView(Sprite newTexture)
    {
        spriteRend.sprite = newTexture;
    }

    public override bool CompareTo(FoodItem item)
    {
        var coffee = item.GetComponent<Coffee>();

        if(coffee)
        {
            return coffee.coffeeType == coffeeType;
        }

        return false;
    }
}
