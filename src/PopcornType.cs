/// <summary>
/// Popcorn colours; Empty comes last, so Yellow is the zero default.
/// </summary>
public enum PopcornType
    {
        Yellow,
        Pink,
        Empty
    }
