using System.Runtime.InteropServices;

/// <summary>
/// Only the nested gamma block is used (embedded by value in ST_ADVANCED_CONFIG._ColorMatch); the
/// program reads none of its members, so none is declared.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct ST_BASIC_CONFIG
{
    [StructLayout(LayoutKind.Sequential)]
    public struct _Gamma
    {
    }
}
