using System.Runtime.InteropServices;

/// <summary>
/// Passed by pointer with each processed image (AVISP_NOTIFY_IP_IMAGE_DONE).
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct ST_IMAGE_ATTRIBUTE
{
    public ST_IMAGE_CONFIG stImgConfig;
}
