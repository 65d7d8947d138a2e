/*
 * One decoded barcode: its type plus the address of its text, which has to be read through that
 * pointer.
 */
using System;
public struct ST_AVIWRAPPERIP_BARCODE_CONTENT
{
    public int nStructSize;                                     //结构体大小，用于版本兼容
    public ENUM_AVIWRAPPERIP_BARCODETYPE enBarcodeType;                            //条码类型
    public System.IntPtr pszBarcodeText;                        //条码文本  
};
