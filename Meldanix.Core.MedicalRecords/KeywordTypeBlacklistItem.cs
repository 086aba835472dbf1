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
    /// Represents a single keyword type blacklist setting
    /// </summary>
    public sealed class KeywordTypeBlacklistItem : IKeywordTypeBlacklistItem
    {
        /// <summary>
        /// Retrieves the cached Keyset Type ID that the keyword type resides in.
        /// </summary>
        public long KeysetTypeID { get; }

        /// <summary>
        /// Retrieves the cached KeywordType ID
        /// </summary>
        public long KeywordTypeID { get; }

        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="keySetTableNum">the keyset ID (from the coldkeysettable column)</param>
        /// <param name="keyTypeNum">the keyword type ID (from the coldkeyword column).</param>
        public KeywordTypeBlacklistItem(long keySetTableNum, long keyTypeNum) { KeysetTypeID = keySetTableNum; KeywordTypeID = keyTypeNum; }
    }
}
