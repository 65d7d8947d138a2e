using System;

public struct ST_AVIWRAPPERIP_DOC_PAGE_INFO
{
    public int nCount; //区块数目
    public IntPtr pstBlock; //区块信息
    /// <summary>
    /// Native bitmap handle returned alongside the blocks.
    /// </summary>
    public IntPtr hBitmap; //区块位图
};
