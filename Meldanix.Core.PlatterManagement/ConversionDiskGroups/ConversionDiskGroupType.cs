namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups;

/// <summary>
/// Kind of a conversion diskgroup.
/// </summary>
internal enum ConversionDiskGroupType
{
    /// <summary>
    /// Zero is the default of an unset field, so it reads as Invalid rather than as a real kind.
    /// </summary>
    Invalid = 0,
    FileAccessOnly = 1,
    Conversion = 2,
    None = Invalid,
}
