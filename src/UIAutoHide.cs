using System.Collections;
using UnityEngine;

/// <summary>
/// Shows its target and hides it again after a delay; each StartWaiter restarts the delay.
/// </summary>
public class UIAutoHide : MonoBehaviour
{
    [SerializeField]
    private GameObject _target;
    [SerializeField]
    private float _delay = 5f;

    public void StartWaiter()
    {
        StopAllCoroutines();
        _target.SetActive(true);
        StartCoroutine(HideAfterDelay());
    }

    private IEnumerator HideAfterDelay()
    {
        yield return new WaitForSeconds(_delay);
        _target.SetActive(false);
    }
}
