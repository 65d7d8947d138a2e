/// <summary>
/// Duplex rotation settings holding two full ST_AVIWRAPPERIP_ROTATE values inline, front first and
/// rear after.
/// </summary>
public struct ST_AVIWRAPPERIP_DUPLEX_ROTATE
{   
    public int nEnable; //指示对该功能有无使能，1使能0不使能
    public ENUM_AVIWRAPPERIP_DUPLEX enDuplex;//双面旋转选项，如（双正面、双背面、仅正面、仅背面）
    public ST_AVIWRAPPERIP_ROTATE stFrontRotate;
    public ST_AVIWRAPPERIP_ROTATE stRearRotate;
}//双面旋转结构体别名
