/// <summary>
/// Duplex merge settings: a flag, a fill colour embedded inline as three ints, and the merge type.
/// </summary>
public struct ST_AVIWRAPPERIP_DUPLEXMERGE
{
    public int nEnable;             //指示对该功能有无使能，1使能0不使能
    public ST_AVIWRAPPERIP_COLOR_INDEX stColor; //拼接填色，表示拼接后的间隔区域填充颜色
    public ENUM_AVIWRAPPERIP_DUPLEXMERGE_TYPE enMergeType; //拼接方式，水平拼接、自动选择。
};
