using System;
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
using System.Collections.Generic;
using Meldanix.Common;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Contains a collection of Keyset and KeywordType information that is not permitted to be marked as invisible.
    /// </summary>
    public sealed class BlacklistProvider : IBlacklistProvider
    {
        /// <summary>
        /// Fixed at construction; every lookup goes through the shared per-data-source cache
        /// instead of being held here.
        /// </summary>
        private readonly string _dataSourceName;

        /// <summary>
        /// Creates a new Blacklist object instance for the specified data source.
        /// </summary>
        /// <param name="dataSourceName"></param>
        public BlacklistProvider(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
            _dataSourceName = dataSourceName;
        }

        /// <summary>
        /// Retrieves all the keyset black list items for a data source.
        /// </summary>
        public IEnumerable<IKeysetBlacklistItem> GetKeysetBlacklistItemsForDataSource()
        {
            return Blacklist.GetKeysetBlacklistItems(_dataSourceName);
        }

        /// <summary>
        /// Retrieves all the keyword type blacklist items for a data source.
        /// </summary>
        public IEnumerable<IKeywordTypeBlacklistItem> GetKeywordTypeBlacklistItemsForDataSource()
        {
            return Blacklist.GetKeywordTypeBlacklistItems(_dataSourceName);
        }
    }
}
