/*
 * Disk group attribute bits and path alias kinds, stored as 64-bit values.
 */
using Meldanix.Common.Core.Model.PlatterManagement;
using System;

namespace Meldanix.PlatterManagement
{
    /// <summary>
    /// Diskgroup attribute defines.
    /// </summary>
    [Flags]
    public enum DiskGroupFlags : long
    {
        None = 0,
        EncryptedDiskgroup128Flag = 0x2,
        EncryptedDiskgroupBAD256Flag = 0x4,
        EncryptedDiskgroup256Flag = 0x10,
        ForeignDiskGroupDeletion = 0x20,
        EncryptedDiskgroupCFBFlag = 0x40,
        KMSEncryptionFlag = 0x80,
        ConversionDiskGroupFlag = 0x100,
        ConversionDGNoStoreFlag = 0x200,
        /// <summary>
        /// Declared last but holds bit 0 (value 1), which no other member uses.
        /// </summary>
        F3MonitoringEnabled = 1,
    }

    public enum DiskGroupAliasType : long
    {
        Unc = 1 << 0,
        Unix = 1 << 1,
        UNIX = Unix,
        /// <summary>
        /// WINDOWS is 3, the Unc and Unix bits together; UNIX only aliases Unix, so naming the
        /// value 2 may give either name.
        /// </summary>
        WINDOWS = 3,
    }
}
