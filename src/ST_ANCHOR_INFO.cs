/*
 * Two anchor descriptions with the same field sequence: one uses ST_ types and the other the
 * ST_AVIWRAPPERIP_ equivalents. Each embeds two 512-character Unicode buffers of 1024 bytes
 * apiece, holding at most 511 characters after truncation.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
public struct ST_ANCHOR_INFO
{
    public ENUM_AVIIP_ZONE_TYPE enZoneType;

    [MarshalAsAttribute(UnmanagedType.ByValTStr, SizeConst = 512)]
    public string szOCRLanguage;
    public ST_RECT rcPos;
    public int nRangeX;
    public int nRangeY;
    [MarshalAsAttribute(UnmanagedType.ByValTStr, SizeConst = 512)]
    public string szContent;
};

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
public struct ST_AVIWRAPPERIP_ANCHOR_INFO
{
    public ENUM_AVIWRAPPERIP_ZONE_TYPE enZoneType;

    [MarshalAsAttribute(UnmanagedType.ByValTStr, SizeConst = 512)]
    public string szOCRLanguage;
    public ST_AVIWRAPPERIP_RECT rcPos;
    public int nRangeX;
    public int nRangeY;
    [MarshalAsAttribute(UnmanagedType.ByValTStr, SizeConst = 512)]
    public string szContent;
};
