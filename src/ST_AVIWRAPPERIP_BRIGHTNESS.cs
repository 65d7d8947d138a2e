/// <summary>
/// Adjustment is applied only when nEnable is set.
/// </summary>
public struct ST_AVIWRAPPERIP_BRIGHTNESS
{   
    public int nEnable;             //指示该功能有无使能
    public int nValue;              //亮度调节值
}//亮度调节结构体别名
