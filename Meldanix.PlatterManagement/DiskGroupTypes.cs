namespace Meldanix.PlatterManagement
{
    /// <summary>
    /// Diskgroup type flags.
    /// </summary>
    public enum DiskGroupTypes : long
    {
        /// <summary>
        /// Default diskgroup type.
        /// </summary>
        Default = (long)PlatterType.LegacyMassStorage,

        /// <summary>
        /// Tempest diskgroup type.
        /// </summary>
        Tempest = 0x2,

        /// <summary>
        /// FullText diskgroup type.
        /// </summary>
        FullText = 0x4,

        /// <summary>
        /// No auto backup diskgroup type.
        /// </summary>
        NoAutoBackup = 0x8,

        /// <summary>
        /// Verity diskgroup type.
        /// </summary>
        Verity = 0x10,

        /// <summary>
        /// S3 diskgroup type.
        /// </summary>
        S3 = 0x20,

        /// <summary>
        /// Imported diskgroup type.
        /// </summary>
        Imported = 99,

        /// <summary>
        /// foreign diskgroup type.
        /// </summary>
        Foreign = 100
    }

   
}
