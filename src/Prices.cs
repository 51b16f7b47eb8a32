/*
 * ScriptableObject of item prices set in the inspector. Init copies them into lookup dictionaries
 * keyed by FoodType and CreamLayerType. Init must run before the dictionaries are read, and again
 * after any price field changes, because the dictionaries hold copied int values.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName ="newPrices",menuName ="Prices")]
public class Prices : ScriptableObject
{
    public int cakePrice;
    public int creamCakePrice;
    public int iceCreamPrice;
    public int creamIceCreamPrice;
    public int coffeePrice;
    public int sodaPrice;
    public int popcornPrice;
    public int candyflossPrice;

    /// <summary>
    /// Unity does not serialize Dictionary fields, so these stay null until Init builds them.
    /// </summary>
    public Dictionary<FoodType, int> foodPrices;
    public Dictionary<CreamLayerType, int> creamPrices;

    public void Init()
    {
        foodPrices = new Dictionary<FoodType, int>()
        {
            { FoodType.Cake, cakePrice },
            { FoodType.Candyfloss, candyflossPrice },
            { FoodType.Coffee, coffeePrice },
            { FoodType.IceCream, iceCreamPrice },
            { FoodType.Popcorn, popcornPrice },
            { FoodType.Soda, sodaPrice }
        };

        creamPrices = new Dictionary<CreamLayerType, int>()
        {
            { CreamLayerType.Cake, creamCakePrice },
            { CreamLayerType.IceCream, creamIceCreamPrice }
        };
    }

}
