namespace Meldanix.Drawing;

/// <summary>
/// Values follow the Win32 character set constants.
/// </summary>
public enum FontCharSet
{
    ANSI_CHARSET = 0,
    DEFAULT_CHARSET = 1,
    SYMBOL_CHARSET = 2,
    Default = DEFAULT_CHARSET,
}
