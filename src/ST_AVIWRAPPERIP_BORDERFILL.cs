//BorderFill
public struct ST_AVIWRAPPERIP_BORDERFILL
{
    public int nEnable;             //指示对该功能有无使能，1使能0不使能
    public int nAutoColorFill;//是否进行自动填色，1是，0否，填色。
    public double fReduce;
    /// <summary>
    /// Inline min/max colour range, so both bounds sit directly in this struct's layout.
    /// </summary>
    public ST_AVIWRAPPERIP_BACKGROUNDCOLORDETECTRANGE BackgroundColorDetectRange;

    public ST_AVIWRAPPERIP_COLOR_INDEX stFillColorInBorder;
}//边缘区域填充结构体别名
