using System.Runtime.InteropServices;

/// <summary>
/// Handed to the SDK by pointer (AviSP_SetScanProperty), so it is marshalled as one block. The
/// program configures image-processing slot 2 only; the array must still hold all three slots.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
public struct ST_SCAN_PROPERTY
{
    public int bAutoScan;
    public ENUM_AVISP_SCAN_MODE enScanMode;
    public ST_SCAN_AREA stScanArea;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
    public ST_IP_PROPERTY[] stIPProperty;
}
