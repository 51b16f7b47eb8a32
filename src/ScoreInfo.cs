/*
 * Records a finished game's completion date and day count. The date is kept as a DateTime.ToBinary
 * long, so Unity's serializer stores it as a plain number.
 */
using UnityEngine;

[System.Serializable]
public class ScoreInfo
{
    [SerializeField] private long _binaryDate;

    [SerializeField] private int _daysCount;

    public ScoreInfo(System.DateTime date, int daysCount)
    {
        _binaryDate = date.ToBinary();
        _daysCount = daysCount;
    }

    public System.DateTime DateGameCompleted
    {
        get { return System.DateTime.FromBinary(_binaryDate); }
    }
    public int DaysCount
    {
        get { return _daysCount; }
    }
}
