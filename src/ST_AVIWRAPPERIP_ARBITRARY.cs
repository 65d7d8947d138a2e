/// <summary>
/// A single double adjustment whose meaning enArbitraryType selects.
/// </summary>
public struct ST_AVIWRAPPERIP_ARBITRARY
{   
    public int nEnable;             //指示对该功能有无使能，1使能0不使能
    public double dArbitrary;           //亮度颜色调节
    public ENUM_AVIWRAPPERIP_ARBITRARY_TYPE enArbitraryType; //颜色调节选项（亮度和颜色）
};
