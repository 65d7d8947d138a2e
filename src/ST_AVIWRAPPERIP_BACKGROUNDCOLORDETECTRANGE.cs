/// <summary>
/// Lower and upper colour bounds, embedded inline in ST_AVIWRAPPERIP_BORDERFILL.
/// </summary>
public struct ST_AVIWRAPPERIP_BACKGROUNDCOLORDETECTRANGE
{
    public ST_AVIWRAPPERIP_COLOR_INDEX stMinDetectColor;
    public ST_AVIWRAPPERIP_COLOR_INDEX stMaxDetectColor;
}
