/// <summary>
/// Booster tutorial first step that asks the player to click the CrossRocket booster.
/// </summary>
public class Tutor_11_1 : TutorBoosterInit
{
    protected override void Init()
    {
        boosterName = BoosterTypesUtil.CrossRocket.ToString();
        base.Init();
    }
}
