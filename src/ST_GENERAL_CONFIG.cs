/*
 * General settings of one image-processing slot; only the save block is declared.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
public struct ST_GENERAL_CONFIG
{
    public ST_SAVE Save;
}
