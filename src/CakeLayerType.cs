/// <summary>
/// Lists the two cake layer kinds; Cracker is the zero default.
/// </summary>
public enum CakeLayerType
    {
        Cracker,
        Jelly
    }
