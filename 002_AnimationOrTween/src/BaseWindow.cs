public class BaseWindow : BaseWidget
{
  protected override void Init()
  {
    // Appended before base.Init so the prefab loads from the Windows subfolder.
    Folder += "Windows/";
    base.Init();
  }

  public override void OnBackAction()
  {

  }
}
