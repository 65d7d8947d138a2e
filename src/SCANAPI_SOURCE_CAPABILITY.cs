using System.Runtime.InteropServices;

/// <summary>
/// Capabilities of one scan source, one entry per lens; sizes are in inches.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct SCANAPI_SOURCE_CAPABILITY
{
    [StructLayout(LayoutKind.Sequential)]
    public struct _XYDouble
    {
        public double x;
        public double y;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct _LensInfo
    {
        public _XYDouble xyMaxScanSize;
    }

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
    public _LensInfo[] lensinfo;
}
