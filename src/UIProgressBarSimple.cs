using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fills one image by the amount.
/// </summary>
public class UIProgressBarSimple : UIProgressBarBase
{
    public Image _targetImage;

    public override void SetColor(Color color)
    {
        _targetImage.color = color;
    }

    protected override void ShowAmount(float amount)
    {
        _targetImage.fillAmount = amount;
    }
}
