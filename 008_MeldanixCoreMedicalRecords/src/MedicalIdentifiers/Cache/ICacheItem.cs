using System;

namespace Meldanix.Core.MedicalRecords.MedicalIdentifiers.Cache
{
    /// <summary>
    /// Entry held under both keys. DateAdded drives both expiry and eviction.
    /// </summary>
    internal interface ICacheItem<TDataType, TKey>
        where TDataType : IUniqueID
    {

        DateTime DateAdded { get; }
        TDataType Item { get; }
        long InternalID { get; }
        TKey ExternalID { get; }
    }
}
