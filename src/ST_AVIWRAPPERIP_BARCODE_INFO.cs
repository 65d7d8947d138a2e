/*
 * Top-level barcode result holding an item count and the address of the item array.
 */
using System;

public struct ST_AVIWRAPPERIP_BARCODE_INFO
{
    public int nStructSize;                                             //结构体大小，用于版本兼容
    public uint nCount;                                                 //条码数组个数
    public System.IntPtr pstBarcodeItem;                                 //条码数组
}
