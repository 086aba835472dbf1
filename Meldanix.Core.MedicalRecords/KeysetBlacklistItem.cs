using System;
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
