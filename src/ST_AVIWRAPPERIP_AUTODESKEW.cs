/*
 * Automatic deskew settings with the same field sequence as ST_AVIWRAPPERIP_AUTOCROP, including
 * both one-byte bools forced by MarshalAs I1 and the inline colour range and offsets.
 */
using System.Runtime.InteropServices;
public struct ST_AVIWRAPPERIP_AUTODESKEW
{
    public int nEnable;             //指示对该功能有无使能，1使能0不使能
    [MarshalAsAttribute(UnmanagedType.I1)]
    public bool bMinFilter;         //是否三级缩小
    public struct _ColorDetectRange
    {
        public ST_AVIWRAPPERIP_COLOR_INDEX stMinDetectColor;
        public ST_AVIWRAPPERIP_COLOR_INDEX stMaxDetectColor;
    }

    public _ColorDetectRange ColorDetectRange;
    public struct _InnerCutted
    {
        public uint ulX;
        public uint ulY;
    };
    public _InnerCutted InnerCutted;

    [MarshalAsAttribute(UnmanagedType.I1)]
    public bool bDeskewAutoBackground; //解决原始图像零边区域颜色不统一问题、
};
