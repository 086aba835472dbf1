namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups;

/// <summary>
/// Disposing without calling Commit leaves the work uncommitted.
/// </summary>
internal interface IF3DatabaseTransaction : System.IDisposable
{
    /// <summary>
    /// Commits the database transaction.
    /// </summary>
    void Commit();
}
