using System;

/// <summary>
/// Each channel is a 32-bit integer, making twelve bytes per colour.
/// </summary>
public struct ST_AVIWRAPPERIP_COLOR_INDEX
{
    /// <summary>
    /// R分量
    /// </summary>
    public Int32 nRed;
    /// <summary>
    /// G分量
    /// </summary>
    public Int32 nGreen;
    /// <summary>
    /// B分量
    /// </summary>
    public Int32 nBlue;
};
