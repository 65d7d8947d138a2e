/*
 * Root of a document result: a page count and the page array address.
 */
using System;

public struct ST_AVIWRAPPERIP_DOC_INFO
{
    public int nCount; //页数目
    public IntPtr pstPageInfo; //页信息
};
