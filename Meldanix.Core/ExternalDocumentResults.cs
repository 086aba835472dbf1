using System;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Core;
using Meldanix.Core.Data;
using Meldanix.Logging;
using FenteLor;
using Microsoft.Extensions.Logging;
using OBAPILib;

namespace Meldanix.Core
{
	/// <summary>
	/// This class enumerates hits across several external queries in order, one stored handle set
	/// per document type.
	/// </summary>
	internal class ExternalDocumentResults : Meldanix.Core.DocumentResults
	{
		#region Fields

		/// <summary>
		/// Move first value for external document api position
		/// </summary>
		private const int MZ_FIRST = 0;

		/// <summary>
		/// Move next value for external document api position
		/// </summary>
		private const int MZ_NEXT = 1;

		/// <summary>
		/// Move find value for external document api position
		/// </summary>
		private const int MZ_FIND = 2;

		/// <summary>
		/// A reference to the session
		/// </summary>
		private Session _session;

		/// <summary>
		/// The string representing the datasource name
		/// </summary>
		private string _dataSourceName = string.Empty;

		/// <summary>
		/// The list of display items for this query
		/// </summary>
		private List<QueryDisplayItem> _displayItems = null;

		/// <summary>
		/// The list of revApis
		/// </summary>
		private List<RevApiInfo> _handles = new List<RevApiInfo>();

		/// <summary>
		/// The current position
		/// </summary>
		private int _currentPosition = 0;

		/// <summary>
		/// The mz position
		/// </summary>
		private int _mzPosition = 0;

		/// <summary>
		/// Shows whether the object has been disposed.
		/// </summary>
		private bool _isDisposed = false;

		/// <summary>
		/// Stores the information about an individual Rev API connection
		/// </summary>
		private struct RevApiInfo
		{
			internal IOBAPI RevApi;
			internal int ConnectionHandle;
			internal int QueryHandle;
			internal long DocumentTypeID;
		}

		#endregion Fields

		/// <summary>
		/// Initializes a new instance of the ExternalDocumentResults class.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="displayItems">The display items.</param>
		public ExternalDocumentResults(Session session, List<QueryDisplayItem> displayItems)
			: base(session)
		{
			this._session = session;
			this._dataSourceName = session.DataSourceName;
			this._displayItems = displayItems;
		}

		/// <summary>
		/// Finalizes an instance of the ExternalDocumentResults class (and therefore disposes of resources).
		/// </summary>
		~ExternalDocumentResults()
		{
			// Do not re-create Dispose clean-up code here.
			// Calling Dispose(false) is optimal for readability and maintainability.
			this.Dispose(false);
		}

		#region Properties

		/// <summary>
		/// Gets the display items for this query results
		/// </summary>
		public override QueryDisplayItemList DisplayItems
		{
			get
			{
				return new QueryDisplayItemList(this._displayItems);
			}
		}

		#endregion Properties

		/// <summary>
		/// Adds a revapi handle to the list of external document connections. Also increases
		/// the external reference counter for this driver.
		/// </summary>
		/// <param name="revApi">External API object</param>
		/// <param name="documentTypeID">Document type id</param>
		/// <param name="connectionHandle">Connection handle</param>
		/// <param name="queryHandle">Query handle</param>
		internal void AddHandleInformation(IOBAPI revApi, long documentTypeID, int connectionHandle, int queryHandle)
		{
			RevApiInfo info;
			info.ConnectionHandle = connectionHandle;
			info.RevApi = revApi;
			info.QueryHandle = queryHandle;
			info.DocumentTypeID = documentTypeID;

			this._handles.Add(info);

			ExternalReferenceCounter erc = ExternalReferenceCounter.GetExternalReferenceCounter(this._session);
			// This reference belongs to this object and is dropped in Dispose, so the query
			// outlives the creator's own release.
			erc.AddRefQuery(documentTypeID, revApi, connectionHandle, queryHandle);
		}

		/// <summary>
		/// Gets the revapi information for the current record
		/// </summary>
		private RevApiInfo CurrentInfo
		{
			get
			{
				return this._handles[this._currentPosition];
			}
		}

		#region Overrides

		/// <summary>
		/// Sort is not supported on external document, which overrides the sortOn
		/// method manually for the index, refresh the query
		/// </summary>
		/// <param name="item">Item (not requirement)</param>
		/// <param name="order">Sort order (not requirement)</param>
		public override void SortResults(QueryDisplayItem item, DisplayItemOrder order)
		{
			this.Refresh();
		}

		/// <summary>
		/// Refreshes the enumerator
		/// </summary>
		public override void Refresh()
		{
			// Refresh rewinds to the first handle without re-running any query. Because sorting
			// calls it, sorting only restarts enumeration.
			this._currentPosition = 0;
			this._mzPosition = 0;
			this.Current = null;
		}

		/// <summary>
		/// Moves to the next item in the revapi list of handles
		/// </summary>
		/// <returns>True if there are more records to enumerate, false otherwise.</returns>
		public override bool MoveNext()
		{
			while (this._currentPosition < this._handles.Count)
			{
				this.Current = this.createObject();

				if (null == this.Current)
				{
					return false;
				}

				if (this.allowInsert(this.Current))
				{
					return true;
				}

				// Documents denied by security are skipped by looping to the next hit.
			}

			this.Current = null;
			return false;
		}

		/// <summary>
		/// Creates a document from the current position in the query
		/// </summary>
		protected override Document createObject()
		{
			string oiid;
			string itemType;
			string date;

			IOBAPI revApi = this.CurrentInfo.RevApi;
			int queryHandle = this.CurrentInfo.QueryHandle;
			int connectionHandle = this.CurrentInfo.ConnectionHandle;
			// The position is 0 for the first fetch and 1 for the next. A return of 0 means this
			// query is exhausted.
			int retCode = revApi.mzGetDocumentInfo(queryHandle, _mzPosition, out oiid, out itemType, out date);

			while (0 == retCode)
			{
				// When one query is exhausted, enumeration moves to the next handle and restarts
				// it at its first hit.
				this._currentPosition++;
				if (this._currentPosition >= this._handles.Count)
				{
					return null;
				}

				revApi = this.CurrentInfo.RevApi;
				connectionHandle = this.CurrentInfo.ConnectionHandle;
				queryHandle = this.CurrentInfo.QueryHandle;
				this._mzPosition = MZ_FIRST;
				retCode = revApi.mzGetDocumentInfo(queryHandle, _mzPosition, out oiid, out itemType, out date);
			}

			this._mzPosition = MZ_NEXT;

			DocumentType documentType = DocumentType.GetDocumentTypes(this._session).Find(itemType);
			string moniker = ">>UID";
			string extUidKwValue;
			string mUID;

			// The external UID keyword is preferred as the item key. If it is absent, the numeric
			// hit code is used as text.
			if (revApi.mzGetDocumentKeyword(queryHandle, retCode, 2, ref moniker, out extUidKwValue) > 0)
			{
				mUID = extUidKwValue;
			}
			else
			{
				mUID = Convert.ToString(retCode);
			}

			DocumentDataAccess dda = new DocumentDataAccess(this._session);
			dmaitems itemEntry = dda.GetDMAItemsByOIID(mUID);
			if (null == itemEntry)
			{
				// The first time a hit is seen, a local record is created for it, which gives it a
				// stable local document ID.
				itemEntry = dda.InsertNewDMAItem(documentType.ID, mUID);
			}

			ExternalDocument retDoc2 = new ExternalDocument(
				this._session, revApi, itemEntry, documentType, connectionHandle, queryHandle, retCode);

			DateTime iDate;

			// If the date fails to parse, the result is left as the default value and that value
			// is stored.
			DateTimeFormatUtility.TryParseDateFormatUsingTheOnBaseCurrentCulture(date, DateTimeFormat.FormattedDateTime, out iDate);

			retDoc2.DocumentDate = iDate;
			retDoc2.DateStored = iDate;

			retDoc2.AutoName();
			retDoc2.LoadDisplayItems(this._displayItems);

			this.cacheDocument(retDoc2);
			return retDoc2;
		}

		/// <summary>
		/// Releases the unmanaged resources used by the ExternalDocumentResults class and
		/// optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">
		/// True to release both managed and unmanaged resources; false to release
		/// only unmanaged resources.
		/// </param>
		protected override void Dispose(bool disposing)
		{
			if (!this._isDisposed)
			{
				if (null != this._handles)
				{
					if (this._handles.Count > 0)
					{
						ExternalReferenceCounter erc = null;
						// Errors while getting the counter are swallowed so that disposal,
						// including from the finalizer, never throws.
						if (null != this._session)
						{
							try
							{
								erc = ExternalReferenceCounter.GetExternalReferenceCounter(this._session);
							}
							catch
							{
								// Ignore exception
							}
						}

						foreach (RevApiInfo revApiArrayEntry in this._handles)
						{
							try
							{
								if (erc != null)
								{
									erc.ReleaseQuery(
										revApiArrayEntry.DocumentTypeID,
										revApiArrayEntry.ConnectionHandle,
										revApiArrayEntry.QueryHandle);
								}
							}
							catch (Exception ex)
							{
								// Each release is tried on its own, so one failure still lets the
								// remaining queries be released.
								ErrorViewerWriter.Write(-1, "Exception caught while releasing query for document type #(" + revApiArrayEntry.DocumentTypeID + "), connection handle #(" + revApiArrayEntry.ConnectionHandle + "), query handle #(" + revApiArrayEntry.QueryHandle + ")", LogLevel.Error);
								ErrorViewerWriter.Write(ex, null, LogLevel.Error);
							}
						} // foreach
					}

					this._handles.Clear();
				}

				this._handles = null;
				this._isDisposed = true;
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Determines if the document can show based on flags set on function call
		/// for DocumentResults as well as system wide document security.
		/// </summary>
		/// <param name="document">Document to check permissions.</param>
		/// <returns>True if the document can be shown.</returns>
		protected override bool allowInsert(Document document)
		{
			if (this.Secure)
			{
				if (null == DocumentType.GetDocumentTypes(this._session).Find(document.DocumentTypeID))
				{
					// This is a worse case scenario.  It means that the session does not
					// have retrieval rights on the passed document through the specific
					// DocumentType.
					return false;
				}
			}

			return this.IgnoreSecurityKeywords
				|| SecurityManager.GetSecurityManager(this._session).CheckRetrievalSecurityKeywordsOnExternalDocument(document);
		}

		#region Private Methods

        /// <summary>
        /// Adds the given external document to the external document cache.
        /// </summary>
        /// <param name="retDoc">The external document to cache.</param>
        private void cacheDocument(ExternalDocument retDoc)
        {
            ExternalDocumentCache externalDocumentCache = this.getExternalDocumentCache();
            externalDocumentCache.CacheDocument(retDoc);
        }

        /// <summary>
        /// Finds the document in the cache given the document ID.
        /// </summary>
        /// <param name="documentID">The ID of the document.</param>
        /// <param name="retDoc">The ExternalDocument found in the Cache.</param>
        /// <returns>True if the external document is found; false otherwise.</returns>
        private bool findDocumentInCache(int documentID, out ExternalDocument retDoc)
        {
            ExternalDocumentCache externalDocumentCache = this.getExternalDocumentCache();
            return externalDocumentCache.FindDocument(documentID, out retDoc);
        }

        /// <summary>
        /// Gets the external document cache.
        /// </summary>
        /// <returns>The external document cache.</returns>
        private ExternalDocumentCache getExternalDocumentCache()
        {
            object externalDocumentCache;
            // The cache is created on first use and shared through the session.
            this._session.Cache.TryAddItem(CacheKey.ExternalDocumentCache, () => new ExternalDocumentCache(), out externalDocumentCache);
            return externalDocumentCache as ExternalDocumentCache;
        }

		#endregion Private Methods
		#endregion Overrides
	}
}
