/*
 * Calibration settings whose shading data marshals as a pointer to a null-terminated UTF-16
 * string.
 */
using System.Runtime.InteropServices;

public struct ST_AVIWRAPPERIP_CAMERACALIBRATE
{
    public int nEnable;
    public ENUM_AVIWRAPPERIP_CAMERA_TYPE enumCamera;
    [MarshalAs(UnmanagedType.LPWStr)]
	public string szShadingData;
};
