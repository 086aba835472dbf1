using FenteLor;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Represents a single keyset blacklist setting
    /// </summary>
    public sealed class KeysetBlacklistItem : IKeysetBlacklistItem
    {
        /// <summary>
        /// Retrieves the cached Keyset Type ID
        /// </summary>
        public long KeysetTypeID { get; }

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        /// <param name="keysetTypeID">The keyset type ID</param>
        public KeysetBlacklistItem(long keysetTypeID) { KeysetTypeID = keysetTypeID; }
    }
}
