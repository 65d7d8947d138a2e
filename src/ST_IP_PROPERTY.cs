using System.Runtime.InteropServices;

/// <summary>
/// One image-processing slot of ST_SCAN_PROPERTY.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
public struct ST_IP_PROPERTY
{
    public ST_GENERAL_CONFIG stGeneralConfig;
    public ST_ADVANCED_CONFIG stAdvancedConfig;
}
