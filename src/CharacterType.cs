/// <summary>
/// Two character sides, Left and Right; Left is the zero default.
/// </summary>
public enum CharacterType
    {
        Left,
        Right
    }
