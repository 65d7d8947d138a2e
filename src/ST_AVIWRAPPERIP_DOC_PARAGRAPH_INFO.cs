using System;

public struct ST_AVIWRAPPERIP_DOC_PARAGRAPH_INFO
{
    /// <summary>
    /// Points to nCount word entries in native memory.
    /// </summary>
    public int nCount; //单词数目
    public IntPtr pstWord; //单词信息
};
