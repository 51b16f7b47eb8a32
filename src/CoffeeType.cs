/// <summary>
/// Coffee contents; Empty comes first, so it is the zero default.
/// </summary>
public enum CoffeeType
    {
        Empty,
        BlackCofee,
        MilkCofee
    }
