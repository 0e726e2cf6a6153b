/// <summary>
/// A widget whose prefab loads from the Parts subfolder; its back action does nothing.
/// </summary>
public class BasePart : BaseWidget
{
  protected override void Init()
  {
    Folder += "Parts/";
    base.Init();
  }

  public override void OnBackAction()
  {

  }
}
