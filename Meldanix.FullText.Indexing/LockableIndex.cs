using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.FullText.Models;
using System;
using Index = Meldanix.FullText.Models.Index;

namespace Meldanix.FullText.Indexing
{
    /// <summary>
    /// Encapsulates an Index object to work with Meldanix.Core's locking mechanism
    /// </summary>
    internal class LockableIndex : ILockable
    {
        private Index _index;
        private string _dsn;

        /// <summary>
        /// Constructs an ILockable Index object
        /// </summary>
        /// <param name="index">Index to be encapsulated</param>
        /// <param name="dataSourceName">DataSource the Index object is part of</param>
        public LockableIndex(Index index, string dataSourceName)
        {
            Guard.VerifyArgumentNotNull(index, "index", null);
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");

            _index = index;
            _dsn = dataSourceName;
        }

        /// <summary>
        /// Index ID
        /// </summary>
        public long LockKeyID
        {
            get { return _index.ID; }
        }

        /// <summary>
        /// Index lock type
        /// </summary>
        public LockType LockType
        {
            // FTIndex is a LockTypes value cast to LockType so index locks share the core locking
            // scheme.
            get { return (LockType)LockTypes.FTIndex; }
        }

        /// <summary>
        /// Server time of the Index server
        /// </summary>
        public DateTime LockTime
        {
            // The lock time comes from the data source clock, not the local clock, so timestamps
            // from different servers can be compared.
            get { return DataSource.GetDataSourceTime(_dsn); }
        }
    }
}
