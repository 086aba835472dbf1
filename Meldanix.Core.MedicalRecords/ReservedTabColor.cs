namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// The colors of the reserved chart tabs, as the tab color is stored: a Win32 COLORREF
    /// (0x00BBGGRR).
    /// </summary>
    public enum ReservedTabColor : long
    {
        BLACK = 0x000000,
        GREEN = 0x008000,
        BLUE = 0xFF0000,
        LIGHT_DARK_BLUE = 0xC08000,
    }
}
