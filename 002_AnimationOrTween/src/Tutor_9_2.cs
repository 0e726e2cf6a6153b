/// <summary>
/// Booster tutorial final step that fires the VRocket booster on a tapped tutorial candy.
/// </summary>
public class Tutor_9_2 : TutorBoosterComplete
{
    protected override void Init()
    {
        boosterName = BoosterTypesUtil.VRocket.ToString();
        base.Init();
    }
}
