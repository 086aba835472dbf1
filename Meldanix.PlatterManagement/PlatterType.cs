using System;

namespace Meldanix.PlatterManagement
{
    /// <summary>
    /// Platter type flags.
    /// </summary>
    [Flags]
    public enum PlatterType : long
    {
        // Legacy - not supported anymore, kept to prevent migration issues
        LegacyMassStorage = 0x00000001,
        MassStorage = 0x00000002,
        Removable = 0x00000004,
        Backup = 0x00000008,

        /// <summary>
        /// Imported platter
        /// </summary>
        Import = 0x00000010,

        /// <summary>
        /// Tempest platter.
        /// </summary>
        Tempest = 0x00000020,

        /// <summary>
        /// Foreign platter type.
        /// </summary>
        Foreign = 0x00000040,

        ExternallyFilled = 0x00000080,
        DoubleTakeReplication = 0x00000100,
        ReplicationDest = 0x00000200,
        /// <summary>
        /// The mask keeps the low 16 bits. That is the type range, and it keeps them apart from the
        /// PlatterAttribute bits, which start at 0x10000.
        /// </summary>
        Mask = 0x0000FFFF
    }

    
}
