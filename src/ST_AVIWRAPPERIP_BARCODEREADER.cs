/*
 * Barcode reading settings laid out in sequence, with the region and the type list passed only as
 * addresses held outside the struct.
 */
using System;
using System.Runtime.InteropServices;

public struct ST_AVIWRAPPERIP_BARCODEREADER
{
    public int nEnable;             //指示对该功能有无使能，1使能0不使能
    public int nEnableCheckPageType;//是否检测图片类型
    public uint unCount;//条码类型数量
    public IntPtr stImageRect;//读取条码的图片区域，按百分比
    public double dGamma;
    [MarshalAsAttribute(UnmanagedType.I1)]
    public bool bPartOfType;  //是否使用部分读取条码的方式
    public uint uiCountPartOfType; //使用部分读取条码的方式时条码种类数量
    public IntPtr pTypeList; //使用部分读取条码的方式时条码种类列表
    public ENUM_AVIWRAPPERIP_BARCODEDETECT_METHOD enDetectMethod;
    public ENUM_AVIWRAPPERIP_BARCODECODEC_STRATEGY enCodecStrategy;//识别策略
    /// <summary>
    /// Has no MarshalAs, so unlike bPartOfType it marshals as a four-byte Win32 BOOL.
    /// </summary>
    public bool bResizeDpi;//输出图像是否修改分辨率信息
};
