/// <summary>
/// Corner detection result: a uint size field, then four inline points for the top, left, right and
/// bottom edges.
/// </summary>
public struct ST_AVIWRAPPERIP_CORNERDETECTION_RES
{
    public uint dwSizeofByte;//本结构体类型的大小即sizeof(ST_CORNERDETECTION_RES)和那个sizeof(int)
    public ST_AVIWRAPPERIP_POINT ptTop;//上边缘（文本上部边缘）总的文本线，三级缩小后的坐标值
    public ST_AVIWRAPPERIP_POINT ptLeft;//左边缘，三级缩小后的坐标值
    public ST_AVIWRAPPERIP_POINT ptRight;//右边缘，三级缩小后的坐标值
    public ST_AVIWRAPPERIP_POINT ptBottom; //下边缘，三级缩小后的坐标值
};
