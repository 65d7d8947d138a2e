/// <summary>
/// Distortion correction settings. bAutoDetect marshals as a four-byte BOOL, and the corner result
/// is embedded inline.
/// </summary>
public struct ST_AVIWRAPPERIP_DISTORTIONCORRECTION
{
    public int nEnable;
    public bool bAutoDetect;
    public ST_AVIWRAPPERIP_RECT rcDetectRange;
    public uint dwTargetWidth;
    public uint dwTargetHeight;
    public ENUM_AVIWRAPPERIP_CORRECTION_TYPE euCorrectionType;
    public ST_AVIWRAPPERIP_CORNERDETECTION_RES stCoordinate;
};
