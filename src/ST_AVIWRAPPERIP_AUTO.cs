/// <summary>
/// Automatic adjustment settings: an integer filter strength, three double levels and an inline
/// gamma block.
/// </summary>
public struct ST_AVIWRAPPERIP_AUTO
{   
    public int nEnable;             //指示对该功能有无使能，1使能0不使能
    public int nFilter;             //锐化强度 
    public double dSaturation;      //饱和度
    public double dContrast;        //对比度
    public double dBrightness;      //亮度
    public ST_AVIWRAPPERIP_GAMMA_PARAM stGamma;
};
