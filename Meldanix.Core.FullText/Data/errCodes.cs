namespace Meldanix.Core.FullText.Data
{
    /// <summary>
    /// Error codes that the full-text engine writes into a pending item's workstation column,
    /// where they take the place of a workstation number (positive) or 0 (not yet claimed).
    /// </summary>
    internal enum errCodes
    {
        UNEXPECTED_EXCEPTION = -1
    }
}
