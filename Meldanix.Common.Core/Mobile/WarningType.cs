namespace Meldanix.Common.Core.Mobile
{
    /// <summary>
    /// What a search warning lets the user do: run the search anyway, or not at all.
    /// </summary>
    public enum WarningType
    {
        Allow,
        Prevent
    }
}
