/*
 * Singleton that registers every IWindowUI under it, including inactive children, by concrete
 * type, and keeps one current window plus a history stack. Opening a window while another is
 * current pushes the current one onto the stack and closes it. When the current window raises
 * WindowClosed, the previous window is popped and reopened; if none remain, _malevich is hidden
 * and AllWindowsClosed fires. Escape closes the current window if CanClose allows it, or opens the
 * configured escape window when nothing is open.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public sealed class UIWindowsManager : MonoBehaviour
{
    public UnityEvent AnyWindowOpened;
    public UnityEvent AllWindowsClosed;

    [SerializeField]
    private GameObject _escapeWindowGO;
    [SerializeField]
    private GameObject _malevich;

    #region Singleton
    public static UIWindowsManager instance { get; private set; }
    #endregion

    IWindowUI _current;
    /// <summary>
    /// Holds one window per concrete type; a second window of the same type is rejected with an
    /// error.
    /// </summary>
    Dictionary<Type, IWindowUI> _registred = new Dictionary<Type, IWindowUI>();
    Stack<IWindowUI> _history = new Stack<IWindowUI>();

    public bool IsAnyWindowOpened => _current != null;

    /// <summary>
    /// Static entry point that logs an error instead of opening when no manager exists yet.
    /// </summary>
    public static void OpenWindow<T>() where T: IWindowUI
    {
        if (instance)
            instance.OpenWindow(typeof(T));
        else
            Debug.LogErrorFormat("OpenWindow<T>: Instance of {0} not created yet!", typeof(UIWindowsManager).FullName);
    }

    public static bool IsRegistredWindow<T>() where T : IWindowUI
    {
        return instance ? instance.IsRegistredWindow(typeof(T)) : false;
    }

    public static bool IsOpened<T>() where T : IWindowUI
    {
        // Compares the exact runtime type, so a subclass of T does not count.
        return instance && instance._current != null ? instance._current.GetType() == typeof(T) : false;
    }

    void Awake()
    {
        if (!instance)
        {
            instance = this;
            // The true flag includes inactive children, since closed windows deactivate their
            // GameObjects.
            var windows = GetComponentsInChildren<IWindowUI>(true);
            foreach (var w in windows)
                RegisterWindow(w);
        }
        else
        {
            Debug.LogError("!!!!");
            // Destroys only this duplicate component, not its GameObject.
            Destroy(this);
        }
    }

    private bool IsRegistredWindow(IWindowUI window)
    {
        return _registred.ContainsValue(window);
    }

    private bool IsRegistredWindow(Type type)
    {
        return _registred.ContainsKey(type) && _registred[type] != null;
    }

    private void RegisterWindow(IWindowUI window)
    {
        if (window != null && !IsRegistredWindow(window))
        {
            var type = window.GetType();
            if (!IsRegistredWindow(type))
                _registred.Add(type, window);
            else
                Debug.LogErrorFormat("RegisterWindow: Window of type {0} already registred!", type.FullName);
        }
    }

    private void UnRegisterWindow(IWindowUI window)
    {
        if (IsRegistredWindow(window))
        {
            var type = window.GetType();
            _registred.Remove(type);
        }
        else
            Debug.LogError("UnRegisterWindow: Window not found");
    }

    private void OpenWindow(Type type)
    {
        if (_registred.TryGetValue(type, out IWindowUI val))
            OpenWindow(val);
        else
            Debug.LogErrorFormat("OpenWindow: Window type {0} not found!", type.FullName);
    }

    private void OpenWindow(IWindowUI window)
    {
        if (window.IsOpened)
        {
            Debug.LogWarningFormat("OpenWindow: Window type {0} already opened!", window.GetType().FullName);
        }
        else
        {
            if (_current != null)
            {
                // The handler is detached before CloseWindow, so closing the previous window here
                // does not run OnCurrentWindowClosed and reopen it from history.
                _current.WindowClosed -= OnCurrentWindowClosed;
                _history.Push(_current);
                _current.CloseWindow();
            }

            _current = window;
            window.OpenWindow();
            window.WindowClosed += OnCurrentWindowClosed;
            // _malevich stays active for as long as any window is current.
            _malevich.SetActive(true);

            AnyWindowOpened.Invoke();
        }
    }


    private void OnCurrentWindowClosed()
    {
        _current.WindowClosed -= OnCurrentWindowClosed;
        // _current is cleared first, so the popped window becomes current without being pushed
        // back onto the history.
        _current = null;

        if (_history.Count > 0)
        {
            OpenWindow(_history.Pop());
        }
        else
        {
            _malevich.SetActive(false);
            AllWindowsClosed.Invoke();
        }
    }

    public void OnEscapePressed()
    {
        if (_current != null)
        {
            if (_current.CanClose)
                _current.CloseWindow();
        }
        else
        {
            if (IsOpened<LoadingWindowUI>())
                return;

            // The escape window must also be registered, which happens only for children found in
            // Awake.
            var escapeWindow = _escapeWindowGO ? _escapeWindowGO.GetComponent<IWindowUI>() : null;
            if (escapeWindow is null || !IsRegistredWindow(escapeWindow))
                Debug.LogError("UIWindowsManager: Escape window not found!");
            else
                OpenWindow(escapeWindow);
        }
    }

    public T GetWindow<T>() where T: IWindowUI
    {
        _registred.TryGetValue(typeof(T), out IWindowUI val);

        // For class types, an unregistered type yields null.
        return (T) val;
    }

    public IWindowUI GetCurrentWindow()
    {
        return _current;
    }
}
