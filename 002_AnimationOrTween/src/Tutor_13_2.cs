/// <summary>
/// Booster tutorial final step that fires the HRocket booster on a tapped tutorial candy.
/// </summary>
public class Tutor_13_2 : TutorBoosterComplete
{
    protected override void Init()
    {
        boosterName = BoosterTypesUtil.HRocket.ToString();
        base.Init();
    }
}
