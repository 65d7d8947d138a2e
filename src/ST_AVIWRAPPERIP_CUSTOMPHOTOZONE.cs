/*
 * Custom photo-zone settings. Unlike the ST_ADVANCED_CONFIG block of the same kind, it carries a
 * pGeneralConfig address right after the enable flag.
 */
using System;

public struct ST_AVIWRAPPERIP_CUSTOMPHOTOZONE
{
    public int nEnable;             //指示该功能有无使能
    public IntPtr pGeneralConfig;
    public ST_AVIWRAPPERIP_RECT rcStandardRect;
    public int nRemoveLine;
    public int nBlurWeight;
    public int nTopMove;
    public int nNoiseSize;
    public int nNotReferenceRect;
};           //自定义证件裁剪结构体别名
