using System;

namespace Meldanix.PlatterManagement
{
    [Flags]
    public enum PlatterAttribute: long
    {
        BackupRequired      = 0x0000000000010000,
        Uncommitted         = 0x0000000000020000,
        Nonmovable          = 0x0000000000040000,
        Dedicated           = 0x0000000000080000,
        Worm                = 0x0000000000100000,
        FullText            = 0x0000000000200000,
        ObjectArchive       = 0x0000000000400000,
        EMCCentera          = 0x0000000000800000,
        IBMTivoli           = 0x0000000001000000,
        FileNet             = 0x0000000002000000,
        IXOSEcon            = 0x0000000004000000,
        KOMWORKS            = 0x0000000008000000,
        NotCreated          = 0x0000000010000000,
        BackupList          = 0x0000000020000000,
        NeedsDeleted        = 0x0000000040000000,
        /// <summary>
        /// The value is bit 31 alone, with no sign extension into the upper bits of the
        /// long. A bitwise test against a value holding only bit 31 therefore succeeds.
        /// </summary>
        ThirdPartyECM       = 0x0000000080000000,
        ForeignDeviceRequiresUniversalContentAdapter = 0x0000000100000000
    }
}
