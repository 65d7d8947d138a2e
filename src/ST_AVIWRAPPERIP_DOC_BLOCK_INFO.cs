using System;

public struct ST_AVIWRAPPERIP_DOC_BLOCK_INFO
{
    /// <summary>
    /// Points to nCount paragraph entries in native memory.
    /// </summary>
    public int nCount; //子块数目
    public IntPtr pstParagraph; //子块信息
};
