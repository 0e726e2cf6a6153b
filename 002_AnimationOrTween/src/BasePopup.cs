/// <summary>
/// Popup widget loaded from the Popups subfolder that registers its body with PopupManager when
/// shown, for stacking depth and optional pause, and unregisters it on close or destroy, with
/// window sounds on show and hide.
/// </summary>
public class BasePopup : BaseWidget
{
  protected override void Init()
  {
    Folder += "Popups/";
    base.Init();
  }

  protected virtual bool IsPausable { get { return true; } }

  public override void Show()
  {
    base.Show();
    PopupManager.Add(Body, IsPausable);
    GUISoundManager.PlayOpenWindowEffect();
  }

  public override void OnBackAction()
  {
    Manager.HideWidget(GetType());
  }

  public override void Hide()
  {
    base.Hide();
    GUISoundManager.PlayCloseWindowEffect();
  }

  /// <summary>
  /// Remove ignores bodies it no longer holds, so a Close followed by Destroy unregisters only
  /// once.
  /// </summary>
  protected override void Close()
  {
    PopupManager.Remove(Body, IsPausable);
    base.Close();
  }

  public override void Destroy()
  {
    PopupManager.Remove(Body, IsPausable);
    base.Destroy();
  }
}
