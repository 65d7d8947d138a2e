using System;

public struct ST_AVIWRAPPERIP_DOC_INFO
{
    /// <summary>
    /// Points to nCount page entries in native memory.
    /// </summary>
    public int nCount; //页数目
    public IntPtr pstPageInfo; //页信息
};
