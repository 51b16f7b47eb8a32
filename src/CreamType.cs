/// <summary>
/// Cream colours; None comes first, so it is the zero default.
/// </summary>
public enum CreamType
    {
        None,
        Pink,
        Yellow,
        Chocolate
    }
