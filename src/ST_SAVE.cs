using System.Runtime.InteropServices;

/// <summary>
/// Where the SDK writes the scanned images. The folder is an inline 260-char UTF-16 buffer.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
public struct ST_SAVE
{
    public int nEnable;
    [MarshalAsAttribute(UnmanagedType.ByValTStr, SizeConst = 260)]
    public string szFolder;
    public ST_RECOGNITION Recognition;
}
