using System;
using System.Runtime.InteropServices;

/// <summary>
/// pSourceCaps holds one pointer per scan source, each to a SCANAPI_SOURCE_CAPABILITY; it is
/// indexed with the device's SDK_ScanSource.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct ST_DEVICE_CAPABILITY
{
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
    public IntPtr[] pSourceCaps;
}
