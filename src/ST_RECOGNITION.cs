using System.Runtime.InteropServices;

/// <summary>
/// Recognition settings for the saved images; the profile is an inline 260-char UTF-16 buffer.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
public struct ST_RECOGNITION
{
    public int nEnable;
    public ENUM_AVIIP_RECOGNIZE_TYPE enType;
    public int nNation;
    public int nReceiptType;
    [MarshalAsAttribute(UnmanagedType.ByValTStr, SizeConst = 260)]
    public string szGeneralProfile;
    public int nSBIR;
}
