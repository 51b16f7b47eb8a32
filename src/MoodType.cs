    /// <summary>
    /// Four mood levels from Excellent down to Awful; Excellent is zero.
    /// </summary>
    public enum MoodType
    {
        Excellent,
        Good,
        Bad,
        Awful
    }
