using System;
using Meldanix;
using Meldanix.Data.Legacy;
using Meldanix.Common;
using Meldanix.Common.Core;

namespace Meldanix.Core.Batch
{
    /// <summary>
    /// Represents a queue/user record.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Meldanix.StyleCop.CSharp.DocumentationRules", "SA1649:Documentation file must match first type", Justification = "Partial class.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Meldanix.StyleCop.CSharp.DocumentationRules", "SA1652:EnableXmlDocumentationOutput", Justification = "This is a generated file.")]
    public class ScanQueueXUser : Meldanix.Data.Legacy.CoreDataObjectContainerDataSourceBased<FenteLor.scanqueuexuser>, Meldanix.Data.Legacy.IDataIndexedById
    {
        /// <summary>
        /// Creates a ScanQueueXUser object.
        /// </summary>
        [Obsolete("Do not use.", true)]
        public ScanQueueXUser() { }

        /// <summary>
        /// Retrieves the <see cref="ScanQueueXUserList"/> associated with the specified Datasource name.
        /// </summary>
        /// <param name="datasourceName">The datasource name to associate with the desired <see cref="ScanQueueXUserList"/>.</param>
        /// <returns>Returns a <see cref="ScanQueueXUserList"/>.</returns>
        public static ScanQueueXUserList GetScanQueueXUsers(string datasourceName)
        {
            // Goes through the shared static _datasourceLoader rather than a new lambda, so every
            // call passes the same loader instance to the cache.
            return CoreUtility.GetDatasourceCollection(datasourceName, _datasourceLoader, CacheKey.ScanQueueXUserList);
        }

        private static ScanQueueXUserList loadDatasource(string datasourceName)
        {
            return Core.Data.ScanQueueDataAccessRegistry.Instance.GetService().Create(datasourceName).GetScanQueueXUsers();
        }

        /// <summary>
        /// Gets the ID of the ScanQueue this ScanQueueXUser record represents.
        /// </summary>
        /// <value>
        /// The ScanQueue ID.
        /// </value>
        public long ID
        {
            get
            {
                // ID is the scan queue number, not a unique record key. Several users' rows for
                // one queue share the same ID, so lookups by ID alone are not unique per user.
                return this.dataObject.queuenum;
            }
			internal set
            {
				this.dataObject.queuenum = value;
            }
        }

        /// <summary>
        /// Gets the ID of the User this ScanQueueXUser record represents.
        /// </summary>
        /// <value>
        /// The User ID.
        /// </value>
        public long UserID
        {
            get
            {
                return this.dataObject.usernum;
            }
        }

        /// <summary>
        /// Gets the default QA sampling percent this ScanQueueXUser record represents.
        /// </summary>
        /// <value>
        /// The default QA sampling percent.
        /// </value>
        public long QATrustLevel
        {
            get
            {
                // The value is the stored QA sampling percent for this queue and user pair,
                // despite the trust-level name.
                return this.dataObject.qapercent;
            }
        }

        /// <summary>
        /// Static field initialised when the type is first used. GetScanQueueXUsers depends on it
        /// being set before any call.
        /// </summary>
        private static DatasourceLoader<ScanQueueXUserList> _datasourceLoader = new DatasourceLoader<ScanQueueXUserList>(loadDatasource);
    }
}
