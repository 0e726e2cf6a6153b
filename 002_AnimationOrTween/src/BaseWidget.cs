/*
 * Base for GUI widgets: it loads a prefab from Resources, parents it under the window manager's
 * menu root, indexes its labels and buttons by name and routes clicks on the indexed buttons to
 * one OnClick. Show and Hide run the optional WidgetAnimationController found in the prefab, whose
 * finish events call Open and Close; without one, Open or Close runs at once. Translate runs on
 * show and on each LanguageChangeEvent until the widget is hidden or destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class BaseWidget : IWidget
{
  protected WindowManager Manager;

  /// <summary>
  /// Subclasses append their subfolder to this before calling base Init, so the resource path
  /// becomes Prefabs/GUI/ plus subfolder plus name.
  /// </summary>
  protected string Folder = "Prefabs/GUI/";

  protected string Name;
  protected GameObject Body;

  protected Dictionary<string, UIButton> Buttons;
  protected Dictionary<string, UILabel> Labels;

  protected EventDelegate OnClickHandler;

  private WidgetAnimationController _animationController;

  public BaseWidget()
  {
    Manager = WindowManager.Instance;
    OnClickHandler = new EventDelegate(OnClick);
  }

  protected virtual void Init()
  {
    // With no Name set, the type's ToString text is the resource name, and it also becomes the
    // instance's object name.
    Object prefab = Resources.Load(Folder + (Name ?? ToString()));
    if (prefab == null)
    {
      Debug.LogError("Prefab window is not found. The path 'Resources/" + Folder + (Name ?? ToString()) + "'");
      throw new System.Exception("Prefab window is not found. The path 'Resources/" + Folder + (Name ?? ToString()) + "'");
    }
    Body = NGUITools.AddChild(Manager.MenuParent, prefab as GameObject);
    Body.name = ToString();
    _animationController = Body.GetComponentInChildren<WidgetAnimationController>();
    if (_animationController != null)
    {
      // Open and Close are wired once here, so the animated Show and Hide reach them only after
      // their animations finish.
      _animationController.OnFinishedShow.Add(new EventDelegate(Open));
      _animationController.OnFinishedHide.Add(new EventDelegate(Close));
    }
    UILabel[] labels = Body.GetComponentsInChildren<UILabel>();
    UIButton[] buttons = Body.GetComponentsInChildren<UIButton>();
    if (labels != null)
    {
      Labels = new Dictionary<string, UILabel>();
      // Labels named Label are left out; any two other labels that share a name make
      // Dictionary.Add throw.
      foreach (UILabel label in LinqExtensions.Where(labels, label => label.name != "Label"))
      {
        Labels.Add(label.name, label);
      }
    }
    if (buttons == null)
    {
      return;
    }
    Buttons = new Dictionary<string, UIButton>();
    foreach (UIButton button in LinqExtensions.Where(buttons, button => !Buttons.ContainsKey(button.name)))
    {
      Buttons.Add(button.name, button);
      button.onClick.Add(OnClickHandler);
    }
  }

  public virtual void Prepare()
  {
    Init();
    // Builds the body ahead of time but keeps it hidden, so a later Show skips Init.
    Body.SetActive(false);
  }

  public virtual void Show()
  {
    if (Body == null)
    {
      Init();
    }
    Body.SetActive(true);
    Translate();
    // Translate runs once now for the current language, then again on each language change.
    EventsBus.AddEventListener(typeof (LanguageChangeEvent), Translate);
    if (_animationController != null)
    {
      _animationController.Show();
    }
    else
    {
      Open();
    }
  }

  protected virtual void Translate(IEvent @event = null)
  {
  }

  protected virtual void Open()
  {
  }

  protected virtual void OnClick()
  {
  }

  public virtual void Hide()
  {
    EventsBus.RemoveEventListener(Translate);
    if (_animationController != null)
    {
      _animationController.Hide();
    }
    else
    {
      Close();
    }
  }

  protected virtual void Close()
  {
    Body.SetActive(false);
  }

  public virtual void Destroy()
  {
    // Listeners and click handlers are detached before the body is destroyed, so no event reaches
    // a widget whose fields have been cleared.
    EventsBus.RemoveEventListener(Translate);
    if (_animationController != null)
    {
      _animationController.OnFinishedShow = null;
      _animationController.OnFinishedHide = null;
    }
    foreach (UIButton button in Buttons.Values)
    {
      button.onClick.Remove(OnClickHandler);
    }
    OnClickHandler.Clear();
    OnClickHandler = null;
    Object.Destroy(Body);
    Buttons = null;
    Labels = null;
    Body = null;
    Manager = null;
  }

  public abstract void OnBackAction();

  protected void CreateGroup<T>(int count) where T : MonoBehaviour
  {
    if (Body == null)
    {
      return;
    }
    CreateGroup<T>(Body, count);
  }

  protected void CreateGroup<T>(GameObject body, int count) where T : MonoBehaviour
  {
    // The first T found is the template; it stays in place and count minus one copies are added
    // beside it under the same parent, each given the template's local scale.
    GameObject prefab = body.GetComponentInChildren<T>().gameObject;
    GameObject container = prefab.transform.parent.gameObject;
    var centerOnChild = container.GetComponentInChildren<UICenterOnChild>();
    Vector3 originScale = prefab.transform.localScale;
    for (int index = 1; index < count; index++)
    {
      GameObject child = NGUITools.AddChild(container, prefab);
      child.name = index.ToString();
      child.transform.localScale = originScale;
    }
    // For a count of 3 the children end up named 0, 1 and 2; a count of 1 or less adds no copies
    // and only renames the template.
    prefab.name = "0";
    if (centerOnChild != null)
    {
      centerOnChild.Recenter();
    }
  }
}
