/*
 * Area analysis request with Unicode layout, so the 512-character language buffer takes 1024 bytes
 * inline before the detection rectangle.
 */
using System.Runtime.InteropServices;
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
public struct ST_AVIWRAPPERIP_DOCUMENTAREAANALYSIS
{
    public int nEnable; //是否启用,1启用,0不启用
    public ENUM_AVIWRAPPERIP_RECOGNIZE_TOOL enOCRType; //OCR引擎类型
    [MarshalAsAttribute(UnmanagedType.ByValTStr, SizeConst = 512)]
    public string szOCRLanguage; //OCR语言类型
    public ST_AVIWRAPPERIP_RECT stImageRect; //检测区域信息
};
