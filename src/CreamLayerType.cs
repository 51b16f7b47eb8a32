/// <summary>
/// Two cream layer targets, Cake and IceCream; Cake is the zero default.
/// </summary>
public enum CreamLayerType
    {
        Cake,
        IceCream
    }
