using System.Runtime.InteropServices;

/// <summary>
/// A tag image (the face photo) cut from a scanned side; szPhotoName is the full path of the saved
/// file, an inline 260-char UTF-16 buffer.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
public struct ST_PHOTO_INFO
{
    [MarshalAsAttribute(UnmanagedType.ByValTStr, SizeConst = 260)]
    public string szPhotoName;
}
