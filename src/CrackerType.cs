/// <summary>
/// Cracker kinds; None comes last, so the zero default is Waffle.
/// </summary>
public enum CrackerType
    {
        Waffle,
        Fancy,
        Chocolate,
        None
    }
