/// <summary>
/// Hue, saturation and lightness shifts given as three signed integer offsets.
/// </summary>
public struct ST_AVIWRAPPERIP_APPLYHSL
{   
    public int nEnable;             //指示对该功能有无使能，1使能0不使能
    public int nHueShift;
    public int nSaturationShift;
    public int nLightnessShift;
};
