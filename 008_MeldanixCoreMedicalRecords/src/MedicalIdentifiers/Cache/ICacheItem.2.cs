using System;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers;

namespace Meldanix.Core.MedicalRecords.MedicalIdentifiers.Cache
{
    /// <summary>
    ///     An iterface describing an object stored in the Medical Identifiers Cache with reference to the external ID requested.
    /// </summary>
    internal interface ICacheItem<TDataType, TKey>
    {
        /// <summary>
        /// When the item was cached; usable to expire stale entries.
        /// </summary>
        DateTime DateAdded { get; }
        /// <summary>
        /// The cached medical object.
        /// </summary>
        TDataType Item { get; }

        /// <summary>
        /// The internal ID and the external ID it was requested under are both kept, so either one
        /// can find the cached item.
        /// </summary>
        long InternalID { get; }
        TKey ExternalID { get; }
    }
}
