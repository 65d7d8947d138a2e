/// <summary>
/// Adjustment is applied only when nEnable is set.
/// </summary>
public struct ST_AVIWRAPPERIP_CONTRAST
{   
    public int nEnable;             //指示该功能有无使能
    public int nValue;              //对比度调节值
};     //对比度调节结构体别名
