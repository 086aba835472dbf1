using System;

namespace Meldanix.Common.MedicalRecords
{
    /// <summary>
    /// Flags of a chart metadata extension row (chartmetadataext.flags). UsesAssigningAuthority
    /// came here from MetaDataFlagTypes; the other names callers use for the same flag are aliases.
    /// </summary>
    [Flags]
    public enum ChartMetaDataExtensionFlagTypes : long
    {
        HasAssigningAuthority = 0x1,
        LockAssigningAuthorityValue = 0x2,
        ProcessFieldInitialization = 0x4,
        IsAssigningAuthorityAutoset = 0x8,
        ValidationHasPassed = 0x10,
        UsesAssigningAuthority = HasAssigningAuthority,
        AA_ENABLED = HasAssigningAuthority,
        IsAssigningAuthorityLocked = LockAssigningAuthorityValue,
        DefaultHL7AssigningAuthorityValueLocked = LockAssigningAuthorityValue,
        EnableAutoMapping = ProcessFieldInitialization
    }
}
