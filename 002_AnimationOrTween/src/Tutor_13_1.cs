/// <summary>
/// Booster tutorial first step that asks the player to click the HRocket booster.
/// </summary>
public class Tutor_13_1 : TutorBoosterInit
{
    protected override void Init()
    {
        boosterName = BoosterTypesUtil.HRocket.ToString();
        base.Init();
    }
}
