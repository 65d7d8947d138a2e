/// <summary>
/// Crop switch with an inline target rectangle.
/// </summary>
public struct ST_AVIWRAPPERIP_CROP
{   
    public int nEnable;             //指示该功能有无使能
    public ST_AVIWRAPPERIP_RECT stRect;             //裁剪区域
}
