//ColorDroppedOut
/// <summary>
/// Each channel flag: 1 keeps that channel, 0 drops it.
/// </summary>
public struct ST_AVIWRAPPERIP_COLORDROPPEDOUT
{
    public int nEnable;             //指示对该功能有无使能，1使能0不使能
    public int nRemainRedChannel;//是否保留红色通道，1是，0否，腐蚀掉。
    public int nRemainGreenChannel;//是否保留绿色通道，1是，0否，腐蚀掉。
    public int nRemainBlueChannel;//是否保留蓝色通道，1是，0否，腐蚀掉。
}//色彩分离结构体别名
