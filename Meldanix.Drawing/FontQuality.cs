namespace Meldanix.Drawing;

/// <summary>
/// Values follow the Win32 font quality constants (listed in <see cref="FontSettings.Quality"/>).
/// </summary>
public enum FontQuality
{
    DEFAULT_QUALITY = 0,
    DRAFT_QUALITY = 1,
    PROOF_QUALITY = 2,
    NONANTIALIASED_QUALITY = 3,
    ANTIALIASED_QUALITY = 4,
    CLEARTYPE_QUALITY = 5,
    CLEARTYPE_NATURAL_QUALITY = 6,
    Default = DEFAULT_QUALITY,
    ProofQuality = PROOF_QUALITY,
}
