/*
 * Defines one cache entry: the loaded item, which must expose an internal ID through IUniqueID,
 * kept with its internal and external keys and the time it was added.
 */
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
        /// <summary>
        /// Typed by TKey so each cache picks its own external identifier interface, such as
        /// IMedRecExternalID.
        /// </summary>
        TKey ExternalID { get; }
    }
}
