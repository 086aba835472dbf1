namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups;

/// <summary>
/// Stage at which an F3 conversion failed.
/// </summary>
internal enum F3FailureStatus
{
    /// <summary>
    /// The stages follow the order of the run, so a higher value means the failure came later.
    /// </summary>
    Unknown = 0,
    ConversionStarted = 1,
    StoreResultsStarted = 2,
    FailedPartialConvert = 3,
}
