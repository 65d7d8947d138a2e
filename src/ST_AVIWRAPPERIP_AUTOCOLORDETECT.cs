/*
 * Colour-detection request whose mode is carried as a raw address, not an enum value.
 */
using System;
public struct ST_AVIWRAPPERIP_AUTOCOLORDETECT
{   
    public int nEnable;             //指示对该功能有无使能，1使能0不使能
    public IntPtr euMode;   //黑白彩色检测方式
};
