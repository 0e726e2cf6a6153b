using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows and hides the scene's widgets (windows, popups, tutorials). One window is open at a time;
/// popups and other widgets show over it. Each widget is built once, from its prefab under
/// MenuParent, and kept until the scene changes. The back key goes to the widget shown last, or
/// to the window when no other widget is shown.
/// </summary>
public class WindowManager : MonoBehaviour
{
    private static WindowManager _instance;

    /// <summary>
    /// The parent of every widget's body: the UI root of the scene.
    /// </summary>
    public GameObject MenuParent;

    /// <summary>
    /// Raised every frame, also while the game is paused.
    /// </summary>
    public event Action OnUpdateEvent;

    private readonly Dictionary<Type, BaseWidget> _widgets = new Dictionary<Type, BaseWidget>();
    private readonly List<BaseWidget> _shown = new List<BaseWidget>();
    private readonly Stack<Type> _previousWindows = new Stack<Type>();
    private BaseWindow _window;

    public static WindowManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<WindowManager>();
            }
            return _instance;
        }
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            BaseWidget top = _shown.FindLast(widget => !(widget is BaseWindow)) ?? _window;
            if (top != null)
            {
                top.OnBackAction();
            }
        }
        if (OnUpdateEvent != null)
        {
            OnUpdateEvent();
        }
    }

    private void OnDestroy()
    {
        // The scene is changing: every widget lets go of its body and its listeners.
        foreach (BaseWidget widget in new List<BaseWidget>(_widgets.Values))
        {
            widget.Destroy();
        }
        _widgets.Clear();
        _shown.Clear();
        _previousWindows.Clear();
        _window = null;
        if (_instance == this)
        {
            _instance = null;
        }
    }

    private BaseWidget GetWidget(Type type)
    {
        BaseWidget widget;
        if (!_widgets.TryGetValue(type, out widget))
        {
            widget = (BaseWidget)Activator.CreateInstance(type);
            _widgets.Add(type, widget);
        }
        return widget;
    }

    public void ShowWidget<T>() where T : BaseWidget
    {
        ShowWidget(typeof (T));
    }

    /// <summary>
    /// Shows the widget over the others; a widget already shown stays as it is.
    /// </summary>
    public void ShowWidget(Type type)
    {
        BaseWidget widget = GetWidget(type);
        if (_shown.Contains(widget))
        {
            return;
        }
        _shown.Add(widget);
        widget.Show();
    }

    public void HideWidget<T>() where T : BaseWidget
    {
        HideWidget(typeof (T));
    }

    /// <summary>
    /// Hides the widget if it is shown.
    /// </summary>
    public void HideWidget(Type type)
    {
        BaseWidget widget;
        if (!_widgets.TryGetValue(type, out widget) || !_shown.Remove(widget))
        {
            return;
        }
        if (widget == _window)
        {
            _window = null;
        }
        widget.Hide();
    }

    public bool IsWidgedShowed<T>() where T : BaseWidget
    {
        BaseWidget widget;
        return _widgets.TryGetValue(typeof (T), out widget) && _shown.Contains(widget);
    }

    public void OpenWindow<T>() where T : BaseWindow
    {
        OpenWindow(typeof (T), true);
    }

    /// <summary>
    /// Opens the window named by its class in place of the current one. With savePrevious the
    /// current window is remembered for OpenPrevious.
    /// </summary>
    public void OpenWindow(string windowName, bool savePrevious)
    {
        OpenWindow(Type.GetType(windowName), savePrevious);
    }

    private void OpenWindow(Type type, bool savePrevious)
    {
        BaseWindow window = (BaseWindow)GetWidget(type);
        if (window == _window)
        {
            return;
        }
        if (_window != null)
        {
            if (savePrevious)
            {
                _previousWindows.Push(_window.GetType());
            }
            HideWidget(_window.GetType());
        }
        _window = window;
        _shown.Add(window);
        window.Show();
    }

    /// <summary>
    /// Builds the window named by its class ahead of time, hidden, so that opening it later is quick.
    /// </summary>
    public void PrepareWindow(string windowName)
    {
        Type type = Type.GetType(windowName);
        if (!_widgets.ContainsKey(type))
        {
            GetWidget(type).Prepare();
        }
    }

    /// <summary>
    /// Goes back to the window opened before the current one; false when there is none.
    /// </summary>
    public bool OpenPrevious()
    {
        if (_previousWindows.Count == 0)
        {
            return false;
        }
        OpenWindow(_previousWindows.Pop(), false);
        return true;
    }
}
