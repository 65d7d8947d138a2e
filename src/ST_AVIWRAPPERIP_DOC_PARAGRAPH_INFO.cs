/*
 * One paragraph of a document result: a word count and the address of its words.
 */
using System;

public struct ST_AVIWRAPPERIP_DOC_PARAGRAPH_INFO
{
    public int nCount; //单词数目
    public IntPtr pstWord; //单词信息
};
