/// <summary>
/// Gamma settings are embedded inline.
/// </summary>
public struct ST_AVIWRAPPERIP_BW
{   
    public int nEnable;             //指示对该功能有无使能，1使能0不使能
    public double dSaturation;           //饱和度
    public ST_AVIWRAPPERIP_GAMMA_PARAM stGamma;     //Gamma值;
};   //转黑白结构体别名
