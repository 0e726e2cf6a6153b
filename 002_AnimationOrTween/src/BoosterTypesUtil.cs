/// <summary>
/// The boosters of the level screen's bar, in the order of their slots: the PartBooster cloned as
/// "0" holds the first. Each booster's object is named after its value, which the tutorials look for.
/// </summary>
public enum BoosterTypesUtil
{
    VRocket,
    HRocket,
    CrossRocket,
    Manipulator
}
