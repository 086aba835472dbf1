using System;
using Meldanix;
using Meldanix.Data.Legacy;
using Meldanix.Common.Core.Scanning;
using Schema = FenteLor;

namespace Meldanix.Core.Batch
{
	/// <summary>
	/// Represents a combination of document type and scan queue.
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Meldanix.StyleCop.CSharp.DocumentationRules", "SA1649:Documentation file must match first type", Justification = "Partial class.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Meldanix.StyleCop.CSharp.DocumentationRules", "SA1652:EnableXmlDocumentationOutput", Justification = "This is a generated file.")]
    public class ScanQueueDocumentType : CoreDataObjectContainerDataSourceBased<Schema.scanqueuexit>
	{
		/// <summary>
		/// Creates a ScanQueueDocumentType object.
		/// </summary>
		[Obsolete("Do not use.", true)]
		public ScanQueueDocumentType() { }

		/// <summary>
		/// Retrieves the <see cref="ScanQueueDocumentTypeList"/> object associated with the specified Datasource name.
		/// </summary>
		/// <param name="datasourceName">The datasource name associated with the desired <see cref="ScanQueueDocumentTypeList"/> object.</param>
		/// <returns>Returns a <see cref="ScanQueueDocumentTypeList"/> object.</returns>
		public static ScanQueueDocumentTypeList GetScanQueueDocumentTypes(string datasourceName)
		{
			// Loads the list once per datasource name through loadDatasource and caches it under
			// ScanQueueDocumentTypeList. Later calls for the same datasource go through that
			// cached collection.
			return CoreUtility.GetDatasourceCollection(datasourceName, dsn => loadDatasource(dsn), CacheKey.ScanQueueDocumentTypeList);
		}

        private static ScanQueueDocumentTypeList loadDatasource(string datasourceName)
        {
            // Datasource-wide load with no user filter, unlike loadSession, which returns only the
            // associations for the session's user.
            return Core.Data.ScanQueueDocumentTypeDataAccessRegistry.Instance.GetService().Create(datasourceName).GetScanQueueDocumentTypes();
        }

        /// <summary>
        /// Retrieves the <see cref="ScanQueueDocumentTypeList"/> object associated with the specified Session.
        /// </summary>
        /// <param name="session">The session associated with the desired <see cref="ScanQueueDocumentTypeList"/> object.</param>
        /// <returns>Returns a <see cref="ScanQueueDocumentTypeList"/> object.</returns>
        /// <remarks>
        /// <para>
        /// User rights of the specified user id will be used, if document type is configured for disconnected scanning then
        /// the document type will be available for association even if scan queue is not available to user.
        /// </para>
        /// </remarks>
        public static ScanQueueDocumentTypeList GetScanQueueDocumentTypes(Session session)
		{
            // Cached per session under ScanQueueDocTypeList, a key separate from the
            // datasource-wide ScanQueueDocumentTypeList. This keeps a user-filtered list and the
            // full list from being stored under the same key.
            return CoreUtility.GetSessionCollection(session, s => loadSession(s), CacheKey.ScanQueueDocTypeList);
        }

        private static ScanQueueDocumentTypeList loadSession(Session session)
        {
            // Filters by the session's user rights. A document type set up for disconnected
            // scanning can still appear when the user cannot see its scan queue.
            return Core.Data.ScanQueueDocumentTypeDataAccessRegistry.Instance.GetService().Create(session).GetScanQueueDocumentTypesForUser(session);
        }

		/// <summary>
		/// Returns the DocumentType associated with this ScanQueueDocumentType.
		/// </summary>
		/// <value>
		/// The DocumentType associated with this ScanQueueDocumentType.
		/// </value>
		public DocumentType DocumentType
		{
			get
			{
				// Looked up each time through the datasource's document type collection. This
				// returns whatever Find gives when the ID is no longer present.
				return DocumentType.GetDocumentTypes(base.DataSourceName).Find(DocumentTypeID);
			}
		}

		/// <summary>
		/// Returns the ID of the DocumentType associated with this ScanQueueDocumentType.
		/// </summary>
		/// <value>
		/// The <see cref="DocumentType"/> ID .
		/// </value>
		public long DocumentTypeID
		{
			get
			{
				return this.dataObject.itemtypenum;
			}
		}

		/// <summary>
		/// Returns the ScanQueue associated with this ScanQueueDocumentType.
		/// </summary>
		/// <value>
		/// The <see cref="ScanQueue"/> object associated with this ScanQueueDocumentType.
		/// </value>
		public ScanQueue ScanQueue
		{
			get
			{
				// Resolved on every access from this record's datasource, so the result follows
				// the current scan queue collection rather than a stored reference.
				return Batch.ScanQueue.GetScanQueues(base.DataSourceName).Find(ScanQueueID);
			}
		}

		/// <summary>
		/// Returns the ID of the ScanQueue associated with this ScanQueueDocumentType.
		/// </summary>
		/// <value>
		/// The <see cref="ScanQueue"/> ID.
		/// </value>
		public long ScanQueueID
		{
			get
			{
				return this.dataObject.queuenum;
			}
		}
	}
}
