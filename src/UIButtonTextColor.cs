using UnityEngine;

/// <summary>
/// Highlights a button with its particles.
/// </summary>
public class UIButtonTextColor : MonoBehaviour
{
    public bool ActivateParticles
    {
        set { gameObject.ChangeParticelsState(value); }
    }
}
