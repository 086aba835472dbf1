using System;

namespace Meldanix.PlatterManagement
{
    /// <summary>
    /// Additional platter type flags (based off PlatterType)
    /// </summary>
    [Flags]
    public enum PlatterType2 : long
    {
        None = 0x00000000,

        // Legacy - not supported anymore, kept to prevent migration issues
        OverwriteOnBackup = 0x00000001,

        /// <summary>
        /// This is a separate flag set from PlatterType, so the bit values may repeat without
        /// conflict.
        /// </summary>
        S3UploadCache = 0x00000002,
    }
}
