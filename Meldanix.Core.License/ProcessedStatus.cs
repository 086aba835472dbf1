namespace Meldanix.Core.License;

/// <summary>
/// Processing state of a license entry.
/// </summary>
public enum ProcessedStatus
{
    /// <summary>
    /// None is zero and so differs from Unprocessed, which is an explicit state.
    /// </summary>
    None = 0,
    Unprocessed = 1,
    Completed = 2,
}
