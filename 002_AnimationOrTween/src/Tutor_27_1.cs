/// <summary>
/// Plain tutorial message step that reports itself to PopupManager as pausable.
/// </summary>
public class Tutor_27_1 : TutorMessage
{
    protected override void Init()
    {
        Name = "TutorMessage";
        base.Init();
    }

    protected override bool IsPausable
    {
        get { return true; }
    }
}
