/// <summary>
/// Booster tutorial first step that asks the player to click the VRocket booster.
/// </summary>
public class Tutor_9_1 : TutorBoosterInit
{
    protected override void Init()
    {
        boosterName = BoosterTypesUtil.VRocket.ToString();
        base.Init();
    }
}
