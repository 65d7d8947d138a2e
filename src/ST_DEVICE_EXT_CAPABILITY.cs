using System.Runtime.InteropServices;

/// <summary>
/// Held by FormMain as a field; the program reads none of its members, so none is declared.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct ST_DEVICE_EXT_CAPABILITY
{
}
