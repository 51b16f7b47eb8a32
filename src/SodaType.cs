/// <summary>
/// Soda kinds; Empty comes last, so Coke is the zero default.
/// </summary>
public enum SodaType
    {
        Coke,
        Fanta,
        Sprite,
        Empty
    }
