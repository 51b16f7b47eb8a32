/// <summary>
/// Food categories; Empty comes first, so it is the zero default.
/// </summary>
public enum FoodType
    {
        Empty,
        Cake,
        IceCream,
        Coffee,
        Soda,
        Popcorn,
        Candyfloss,
        Cream,
    }
