/// <summary>
/// Ice cream flavours; Empty comes last, so Pink is the zero default.
/// </summary>
public enum IceCreamType
    {
        Pink,
        White,
        Chocolate,
        Empty
    }
