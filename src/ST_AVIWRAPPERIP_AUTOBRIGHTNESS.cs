/// <summary>
/// Automatic brightness settings: one double parameter plus the method enum.
/// </summary>
public struct ST_AVIWRAPPERIP_AUTOBRIGHTNESS
{
    public int nEnable; //指示对该功能有无使能，1使能0不使能
    public double dParam;
    public ENUM_AUTOBRIGHTNESS_METHOD enAutoBrightness;
};
