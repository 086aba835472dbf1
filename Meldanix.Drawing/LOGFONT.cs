using System.Runtime.InteropServices;

namespace Meldanix.Drawing;

/// <summary>
/// The Win32 LOGFONT in its ANSI form, as CreateFontIndirect (bound to CreateFontIndirectA)
/// reads it: the face name is at most 31 characters.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
public struct LOGFONT
{
    public int Height;
    public int Width;
    public int Escapement;
    public int Orientation;
    public int Weight;
    public byte Italic;
    public byte Underline;
    public byte StrikeOut;
    public byte CharSet;
    public byte OutPrecision;
    public byte ClipPrecision;
    public byte Quality;
    public byte PitchAndFamily;

    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string FaceName;
}
