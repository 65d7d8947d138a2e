/// <summary>
/// Blank-page detection switch with one integer ratio.
/// </summary>
public struct ST_AVIWRAPPERIP_DETECTBLANKPAGE
{   
    public int nEnable;             //指示对该功能有无使能，1使能0不使能
    public int nValue; //空白页检测比例
};
