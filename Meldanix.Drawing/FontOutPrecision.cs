namespace Meldanix.Drawing;

/// <summary>
/// Values follow the Win32 OUT_* output precision constants; TTOnly asks for TrueType fonts alone.
/// </summary>
public enum FontOutPrecision
{
    OUT_DEFAULT_PRECIS = 0,
    OUT_TT_PRECIS = 4,
    OUT_TT_ONLY_PRECIS = 7,
    Default = OUT_DEFAULT_PRECIS,
    TTOnly = OUT_TT_ONLY_PRECIS,
}
