using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lights a share of its stars by the amount, filling the star in progress partly.
/// </summary>
public class UIProgressBarStars : UIProgressBarBase
{
    [SerializeField]
    private List<Image> _stars;

    public override void SetColor(Color color)
    {
        foreach (var star in _stars)
            star.color = color;
    }

    protected override void ShowAmount(float amount)
    {
        for (int i = 0; i < _stars.Count; i++)
            _stars[i].fillAmount = Mathf.Clamp01(amount * _stars.Count - i);
    }
}
