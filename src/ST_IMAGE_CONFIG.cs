using System;
using System.Runtime.InteropServices;

/// <summary>
/// The recognition results of one side. szMRZResult and szVIZResult point to null-terminated UTF-16
/// strings owned by the SDK; pTagImagesInfo points to unTagImageNum ST_PHOTO_INFO entries.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct ST_IMAGE_CONFIG
{
    public IntPtr szMRZResult;
    public IntPtr szVIZResult;
    public uint unTagImageNum;
    public IntPtr pTagImagesInfo;
}
