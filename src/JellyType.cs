/// <summary>
/// Jelly colours; None comes last, so Red is the zero default.
/// </summary>
public enum JellyType
    {
        Red,
        Pink,
        Green,
        None
    }
