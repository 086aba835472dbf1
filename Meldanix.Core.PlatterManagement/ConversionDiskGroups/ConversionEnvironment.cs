namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups;

/// <summary>
/// Where a conversion is executed.
/// </summary>
public enum ConversionEnvironment
{
    /// <summary>
    /// Zero makes local execution the default when nothing is set.
    /// </summary>
    Local = 0,
    ConversionServer = 1,
}
