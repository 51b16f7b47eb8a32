using UnityEngine;

/// <summary>
/// A progress bar with an amount from 0 to 1; subclasses show it.
/// </summary>
public abstract class UIProgressBarBase : MonoBehaviour
{
    private float _amount;

    public float Amount
    {
        get { return _amount; }
        set
        {
            _amount = Mathf.Clamp01(value);
            ShowAmount(_amount);
        }
    }

    public void SetProgress(float amount)
    {
        Amount = amount;
    }

    public abstract void SetColor(Color color);

    /// <summary>
    /// Plays the bar's own particles, or the first ones among its children.
    /// </summary>
    public void ShowFx()
    {
        gameObject.ChangeParticelsState(true);
    }

    protected abstract void ShowAmount(float amount);
}
