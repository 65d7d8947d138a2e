/*
 * Automatic crop settings laid out in sequence: an enable flag, a one-byte filter switch, an
 * inline colour range, unsigned inner offsets and a second one-byte switch.
 */
using System.Runtime.InteropServices;
public struct ST_AVIWRAPPERIP_AUTOCROP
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

    /// <summary>
    /// I1 keeps this a single byte instead of the default four-byte BOOL.
    /// </summary>
    [MarshalAsAttribute(UnmanagedType.I1)]
    public bool bDeskewAutoBackground; //解决原始图像零边区域颜色不统一问题、
};
