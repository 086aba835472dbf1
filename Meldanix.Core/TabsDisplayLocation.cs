namespace Meldanix.Core
{
    /// <summary>
    /// Where a folder type's child folder tabs are shown, in the order of the tab position bits
    /// of its second flags.
    /// </summary>
    public enum TabsDisplayLocation : long
    {
        Right = 0,
        Left = 1,
        Top = 2,
        Bottom = 3
    }
}
