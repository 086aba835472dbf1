using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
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
