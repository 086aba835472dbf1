namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups;

/// <summary>
/// Factory to get instance of F3ConversionExecutor.
/// </summary>
internal interface IF3ConversionExecutorFactory
{
    /// <summary>
    /// Gets instance of F3ConversionExecutor.
    /// </summary>
    /// <returns><see cref="F3ConversionExecutor"/>.</returns>
    IF3ConversionExecutor GetF3ConversionExecutor();
}
