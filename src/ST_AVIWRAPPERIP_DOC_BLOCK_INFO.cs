/*
 * One block of a document result: a count plus the address of its entries.
 */
using System;

public struct ST_AVIWRAPPERIP_DOC_BLOCK_INFO
{
    public int nCount; //子块数目
    public IntPtr pstParagraph; //子块信息
};
