/*
 * Per-image barcode result: an inline page type and angle, then a barcode count and the address of
 * the contents, which have to be read through that pointer.
 */
using System;


public struct ST_AVIWRAPPERIP_BARCODE_ITEM
{
    public int nStructSize;                                     //结构体大小，用于版本兼容

    public struct ST_PageTypeInfo
    {
        public ENUM_AVIWRAPPERIP_PAGETYPE enPageType;                  //图片类型
        public double dAngle;                                       //图片的实际角度
    }

    public ST_PageTypeInfo PageTypeInfo;                        //图片类型

    public uint nCount;                                         //图片上的条码个数
    public System.IntPtr pstBarcodeContent;                      //条码条码内容
};
