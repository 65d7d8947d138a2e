using System.Runtime.InteropServices;

/// <summary>
/// Embedded by value in other SDK structs; the program reads none of its members, so none is declared.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct ST_AVIWRAPPERIP_POINT
{
}
