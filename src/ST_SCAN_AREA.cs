using System.Runtime.InteropServices;

/// <summary>
/// Scan area in inches, measured from the top-left corner of the scan bed.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct ST_SCAN_AREA
{
    public double dInch_Left;
    public double dInch_Top;
    public double dInch_Right;
    public double dInch_Bottom;
}
