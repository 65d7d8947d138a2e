/// <summary>
/// Buffer conversion switches, each a four-byte int flag for boundary, channel order and row order.
/// </summary>
public struct ST_AVIWRAPPERIP_CONVERTIMAGEBUFFER
{   
    public int nEnable; //指示对该功能有无使能，1使能，0不使能
	public int nIsBoundary;//指示去除边界
	public int nIsBGROrder;//指示通道顺序是否是BGR，0为是，1为否（即RGB顺序）
	public int nIsBottomUp;//指示是倒序，即从下往上开始取行,0为否，1为是
};
