using UnityEngine;

/// <summary>
/// Shows or hides the main menu UI, and passes the back key to the window manager.
/// </summary>
public class UIController : MonoBehaviour
{
    [SerializeField]
    private GameObject _menuUI;

    public void ShowMenuUI(bool show)
    {
        _menuUI.SetActive(show);
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && UIWindowsManager.instance)
        {
            UIWindowsManager.instance.OnEscapePressed();
        }
    }
}
