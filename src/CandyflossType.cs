/// <summary>
/// Candyfloss kinds; None comes first, so it is the zero default.
/// </summary>
public enum CandyflossType
    {
        None,
        Pink
    }
