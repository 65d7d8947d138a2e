/*
 * Corner detection request: an inline detection rectangle plus a coordinate address.
 */
using System;
public struct  ST_AVIWRAPPERIP_CORNERDETECTION
{
    public int nEnable;
    public ST_AVIWRAPPERIP_RECT rcDetectRange;
    public IntPtr pstCoordinate;
};
