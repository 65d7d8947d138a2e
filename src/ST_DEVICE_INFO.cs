using System.Runtime.InteropServices;

/// <summary>
/// One entry of the SDK's device list. The friendly name is an inline 128-char UTF-16 buffer.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
public struct ST_DEVICE_INFO
{
    [MarshalAsAttribute(UnmanagedType.ByValTStr, SizeConst = 128)]
    public string szFriendlyName;
    public ushort usVID;
    public ushort usPID;
}
