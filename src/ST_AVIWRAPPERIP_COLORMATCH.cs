/*
 * Colour matching settings with a 512-character inline Unicode profile path (1024 bytes, at most
 * 511 characters) and an inline gamma block.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
public struct ST_AVIWRAPPERIP_COLORMATCH
{
    public int nEnable;           //指示对该功能有无使能，1使能0不使能
    [MarshalAsAttribute(UnmanagedType.ByValTStr, SizeConst = 512)]
    public string szIcmProfilePath;
    public ST_AVIWRAPPERIP_GAMMA stGamma;
    /********** 0: 常规gamma参数    1: gamma_v2.x 范围f:-10到10  h参数最大30 */
}//颜色空间转换结构体别名
