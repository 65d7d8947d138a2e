using System;

public struct ST_AVIWRAPPERIP_DOC_WORD_INFO
{
    public int nConfidence; //置信度
    public int nLength; //文字内容长度
    public ST_AVIWRAPPERIP_RECT stRect; //文字位置
    /// <summary>
    /// Native text pointer; nLength gives its content length.
    /// </summary>
    public IntPtr szText; //文字内容
};
