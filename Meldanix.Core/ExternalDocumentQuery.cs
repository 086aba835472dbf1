namespace Meldanix.Core
{
	using OBAPILib;
	using System;
	using System.Collections.Generic;
	using Meldanix.Common;
	using Meldanix.Common.Core.Keywords;
	using Meldanix.Core.Data;
	using Meldanix.Core.License;
	using Meldanix.Core.Security.CryptoFactory;
	using Meldanix.Data;
	using Meldanix.Keywords;
	using FenteLor;

	/// <summary>
	/// Represents a query against external systems
	/// </summary>
	internal class ExternalDocumentQuery
	{
		/// <summary>
		/// This is the handle value that marks a failed or unopened external connection or query.
		/// </summary>
		private const int INVALID_STATE = -1;

		/// <summary>
		/// A reference to the session
		/// </summary>
		private Session _session;

		/// <summary>
		/// The string representing the datasource name
		/// </summary>
		private string _dataSourceName = string.Empty;

		/// <summary>
		/// The DocumentTypeList
		/// </summary>
		private DocumentTypeList _documentTypes = new DocumentTypeList();

		/// <summary>
		/// The list of keyword relations involved in this query
		/// </summary>
		private List<QueryKeyword> _keywordRelations = new List<QueryKeyword>();

		/// <summary>
		/// Beginning of the date range
		/// </summary>
		private DateTime? _fromDate = null;

		/// <summary>
		/// Ending of the date range
		/// </summary>
		private DateTime? _toDate = null;

		/// <summary>
		/// This enumeration is meant to mimic the enumeration exposed by the mzSetQueryKeyword
		/// method. The actual enumeration for the API is apparently not publicly available.
		/// </summary>
		private enum ExternalOperator
			: long
		{
			/// <summary>
			/// Invalid token
			/// </summary>
			Invalid = -1,

			/// <summary>
			/// The greater than token.
			/// </summary>
			GreaterThan = 0,

			/// <summary>
			/// The greater than equal token.
			/// </summary>
			GreaterThanEqual = 1,

			/// <summary>
			/// The equal token.
			/// </summary>
			Equal = 2,

			/// <summary>
			/// The less than equal token.
			/// </summary>
			LessThanEqual = 3,

			/// <summary>
			/// The less than token.
			/// </summary>
			LessThan = 4,

			/// <summary>
			/// The not equal token.
			/// </summary>
			NotEqual = 5
		}

		/// <summary>
		/// Initializes a new instance of the ExternalDocumentQuery class.
		/// </summary>
		/// <param name="session">The session to use for this query</param>
		public ExternalDocumentQuery(Session session)
		{
			this._session = session;
			this._dataSourceName = session.DataSourceName;
		}

		/// <summary>
		/// Adds a new document type to this query.
		/// </summary>
		/// <param name="documentType">Document type to add</param>
		public void AddDocumentType(DocumentType documentType)
		{
			// Duplicates are not checked, so adding the same type twice runs its external query
			// twice and repeats its hits.
			this._documentTypes.Add(documentType);
		}

		/// <summary>
		/// Adds a document type to the query by ID.
		/// </summary>
		/// <param name="documentTypeID">The ID of the document type to add.</param>
		/// <exception cref="System.ArgumentOutOfRangeException">The document type ID does not exist.</exception>
		public void AddDocumentType(int documentTypeID)
		{
			DocumentType documentType = DocumentType.GetDocumentTypes(this._session.DataSourceName).Find(documentTypeID);
			if (documentType == null)
			{
				throw new ArgumentOutOfRangeException(
					"documentTypeID", documentTypeID, "Invalid document type ID");
			}

			this.AddDocumentType(documentType);
		}

		/// <summary>
		/// Adds a document type to the query by name.
		/// </summary>
		/// <param name="documentTypeName">The name of the document type to add.</param>
		/// <exception cref="System.ArgumentOutOfRangeException">The document type name does not exist.</exception>
		public void AddDocumentType(string documentTypeName)
		{
			DocumentType documentType = DocumentType.GetDocumentTypes(this._session.DataSourceName).Find(documentTypeName);
			if (documentType == null)
			{
				throw new ArgumentOutOfRangeException(
					"documentTypeName", documentTypeName, "Invalid document type name");
			}

			this.AddDocumentType(documentType);
		}

		/// <summary>
		/// Adds a new keyword to the query
		/// </summary>
		/// <param name="keyword">Keyword to add</param>
		public void AddKeyword(Keyword keyword)
		{
			// A bare keyword defaults to an exact Equal match joined with AND.
			this.addKeywordWithRelation(keyword, KeywordOperator.Equal, KeywordRelation.And);
		}

		/// <summary>
		/// Search by keyword type ID and value
		/// </summary>
		/// <typeparam name="T">The type of values the keyword type accepts</typeparam>
		/// <param name="keywordTypeID">The ID for the keyword type you want to add</param>
		/// <param name="value">The keyword value</param>
		/// <exception cref="System.ArgumentOutOfRangeException">The keyword type ID does not exist.</exception>
		/// <exception cref="System.ArgumentException">The following error messages apply:
		/// The keyword value is outside the range allowed for this keyword type.
		/// The keyword value exceeds the maximum text length.
		/// The keyword type name is invalid.
		/// </exception>
		public void AddKeyword<T>(int keywordTypeID, T value)
		{
			KeywordType keywordType = KeywordType.GetKeywordTypes(this._session.DataSourceName).Find(keywordTypeID);
			if (keywordType == null)
			{
				throw new ArgumentOutOfRangeException(
					"keywordTypeID", keywordTypeID, "Invalid keyword type ID");
			}

			Keyword newKeyword = keywordType.CreateKeyword(this._session);
			newKeyword.SetValue(value);
			this.AddKeyword(newKeyword);
		}

		/// <summary>
		/// Search by keyword type name and value
		/// </summary>
		/// <typeparam name="T">The type of values the keyword type accepts</typeparam>
		/// <param name="keywordTypeName">The name for the keyword type you want to add</param>
		/// <param name="value">The keyword value</param>
		/// <exception cref="System.ArgumentOutOfRangeException">The keyword type name does not exist.</exception>
		/// <exception cref="System.ArgumentException">The following error messages apply:
		/// The keyword value is outside the range allowed for this keyword type.
		/// The keyword value exceeds the maximum text length.
		/// The keyword type name is invalid.
		/// </exception>
		public void AddKeyword<T>(string keywordTypeName, T value)
		{
			KeywordType keywordType = KeywordType.GetKeywordTypes(this._session.DataSourceName).Find(keywordTypeName);
			if (keywordType == null)
			{
				throw new ArgumentOutOfRangeException(
					"keywordTypeName", keywordTypeName, "Invalid keyword type name");
			}

			Keyword newKeyword = keywordType.CreateKeyword(this._session);
			newKeyword.SetValue(value);
			this.AddKeyword(newKeyword);
		}

		/// <summary>
		/// Adds a new keyword to the query.
		/// </summary>
		/// <param name="keyword">Keyword to add</param>
		/// <param name="op">Keyword operator</param>
		/// <param name="relation">Keyword relation</param>
		public void AddKeyword(Keyword keyword, KeywordOperator op, KeywordRelation relation)
		{
			this.addKeywordWithRelation(keyword, op, relation);
		}

		/// <summary>
		/// Search by keyword type ID and value
		/// </summary>
		/// <typeparam name="T">The type of values the keyword type accepts</typeparam>
		/// <param name="keywordTypeID">The ID for the keyword type you want to add</param>
		/// <param name="value">The keyword value</param>
		/// <param name="op">The operator for the query</param>
		/// <param name="relation">The relation for the query</param>
		/// <exception cref="System.ArgumentOutOfRangeException">The keyword type ID does not exist.</exception>
		/// <exception cref="System.ArgumentException">The following error messages apply:
		/// The keyword value is outside the range allowed for this keyword type.
		/// The keyword value exceeds the maximum text length.
		/// The keyword type name is invalid.
		/// </exception>
		public void AddKeyword<T>(int keywordTypeID, T value, KeywordOperator op, KeywordRelation relation)
		{
			KeywordType keywordType = KeywordType.GetKeywordTypes(this._session.DataSourceName).Find(keywordTypeID);
			if (keywordType == null)
			{
				throw new ArgumentOutOfRangeException(
					"keywordTypeID", keywordTypeID, "Invalid keyword type ID");
			}

			Keyword newKeyword = keywordType.CreateKeyword(this._session);
			newKeyword.SetValue(value);
			this.addKeywordWithRelation(newKeyword, op, relation);
		}

		/// <summary>
		/// Search by keyword type name and value
		/// </summary>
		/// <typeparam name="T">The type of values the keyword type accepts</typeparam>
		/// <param name="keywordTypeName">The name for the keyword type you want to add</param>
		/// <param name="value">The keyword value</param>
		/// <param name="op">The operator for the query.</param>
		/// <param name="relation">The relation for the query.</param>
		/// <exception cref="System.ArgumentOutOfRangeException">The keyword type name does not exist.</exception>
		/// <exception cref="System.ArgumentException">The following error messages apply:
		/// The keyword value is outside the range allowed for this keyword type.
		/// The keyword value exceeds the maximum text length.
		/// The keyword type name is invalid.
		/// </exception>
		public void AddKeyword<T>(string keywordTypeName, T value, KeywordOperator op, KeywordRelation relation)
		{
			KeywordType keywordType = KeywordType.GetKeywordTypes(this._session.DataSourceName).Find(keywordTypeName);
			if (keywordType == null)
			{
				throw new ArgumentOutOfRangeException(
					"keywordTypeName", keywordTypeName, "Invalid keyword type name");
			}

			Keyword newKeyword = keywordType.CreateKeyword(this._session);
			newKeyword.SetValue(value);
			this.addKeywordWithRelation(newKeyword, op, relation);
		}

		/// <summary>
		/// Adds a new keyword clause to the query, which should be used when you want to
		/// specify alternating relations in the clause
		/// </summary>
		/// <param name="clause">Keyword clause to add</param>
		public void AddKeywordClause(KeywordClause clause)
		{
			// The clause's relations are appended in their own order and keep the operators and
			// relations they already carry.
			foreach (QueryKeyword qkw in clause.KeywordRelations)
			{
				this._keywordRelations.Add(qkw);
			}
		}

		/// <summary>
		/// Sets a date range keyword. Automatically grouped with other keywords using the "AND"
		/// relationship.
		/// </summary>
		/// <param name="dateFrom">Start of the range</param>
		/// <param name="dateTo">End of the range</param>
		public void AddDateRange(DateTime dateFrom, DateTime dateTo)
		{
			// Each call overwrites the previous bounds. Only one date range applies to the whole
			// query.
			this._fromDate = dateFrom;
			this._toDate = dateTo;
		}

		/// <summary>
		/// Sets the begin date of a date range keyword. Automatically grouped with other keywords
		/// using the "AND" relationship.
		/// </summary>
		/// <param name="dateFrom">Start of the range</param>
		public void AddDateFrom(DateTime dateFrom)
		{
			this._fromDate = dateFrom;
		}

		/// <summary>
		/// Sets the end date of a date range keyword. Automatically grouped with other keywords
		/// using the "AND" relationship.
		/// </summary>
		/// <param name="dateTo">End of the range</param>
		public void AddDateTo(DateTime dateTo)
		{
			this._toDate = dateTo;
		}

		/// <summary>
		/// Clears out the current query
		/// </summary>
		public void Clear()
		{
			this._documentTypes.Clear();
			this._keywordRelations.Clear();
			this._fromDate = null;
			this._toDate = null;
		}

		/// <summary>
		/// Executes the query with the given display items
		/// </summary>
		/// <param name="displayItems">The display items to load</param>
		/// <returns>The query results</returns>
		public ExternalDocumentResults Execute(List<QueryDisplayItem> displayItems)
		{
			return this.executeExternalDocumentTypeQuery(displayItems);
		}

		/// <summary>
		/// Gets the document with the given document ID.
		/// </summary>
		/// <param name="documentID">Document ID to query on</param>
		/// <returns>The document with the given document ID.</returns>
		public Document GetDocumentByID(long documentID)
		{
			ExternalDocument document = null;
			IOBAPI revApi = null;
			// A cached document skips the database lookup and the external round trip entirely.
			bool foundInCache = findDocumentInCache(documentID, out document);
			if (!foundInCache)
			{
				int retCode = -1;
				dmaitems iDMAItem = this.selectDMAItems(documentID);
				if (iDMAItem == null)
				{
					// If no local record maps this ID to an external item, the method returns null
					// instead of throwing.
					return null;
				}

				DocumentType docType = DocumentType.GetDocumentTypes(this._session.DataSourceName).Find(iDMAItem.itemtypenum);
				if (null == docType)
				{
					throw new ArgumentOutOfRangeException("itemtypenum", iDMAItem.itemtypenum,
						string.Format("DMA item #{0} has an invalid type #{1}", iDMAItem.itemnum, iDMAItem.itemtypenum));
				}

				int connectionHandle = -1;
				int queryHandle = -1;

				// The counter may be null. Every AddRef and Release below is guarded on it, and
				// the handles are then used without counting.
				ExternalReferenceCounter erc = ExternalReferenceCounter.GetExternalReferenceCounter(this._session);
				try
				{
					revApi = this.getConnection(docType, out connectionHandle);
					if (connectionHandle > -1 && null != erc)
					{
						erc.AddRefConnection(docType.ID, revApi, connectionHandle);
					}

					using (ExternalDocumentResults results = new ExternalDocumentResults(this._session, null))
					{
						string OIID = iDMAItem.oiid;
						// The OIID stored on the local record identifies the item in the external
						// system.
						retCode = revApi.mzInitQueryByDocumentID(connectionHandle, OIID);
						verifyRetCode("mzInitQueryByDocumentID", retCode);

						// A non-negative return code doubles as the new query handle.
						queryHandle = retCode;
						if (queryHandle > -1 && null != erc)
						{
							erc.AddRefQuery(docType.ID, revApi, connectionHandle, queryHandle);
						}

						// A second argument of 0 runs the query with its defaults. Any negative
						// return throws before the results take the handle.
						retCode = revApi.mzExecuteQuery(queryHandle, 0);
						verifyRetCode("mzExecuteQuery", retCode);

						// The results object adds its own query reference, so releasing ours in
						// finally does not close a query it still uses.
						results.AddHandleInformation(revApi, docType.ID, connectionHandle, queryHandle);

						// Only the first hit is taken, and disposing the results at the end of the
						// block drops its query reference.
						if (results.MoveNext())
						{
							document = results.Current as ExternalDocument;
							this.cacheDocument(document);
						}
					}
				}
				finally
				{
					// Release runs in reverse order of acquisition: query, then connection, then
					// the API object. Each step runs only if its acquire step succeeded.
					if (queryHandle > -1 && null != erc)
					{
						erc.ReleaseQuery(docType.ID, connectionHandle, queryHandle);
						queryHandle = -1;
					}

					if (connectionHandle > -1 && null != erc)
					{
						erc.ReleaseConnection(docType.ID, connectionHandle);
						connectionHandle = -1;
					}

					if (null != revApi && null != erc)
					{
						erc.ReleaseObject(docType.DocumentTypeGroupID);
						revApi = null;
					}
				}
			}

			return document;
		}

		#region Private Methods

		/// <summary>
		/// Runs the query against the external system of each document type in the query.
		/// </summary>
		/// <param name="displayItems">The display items to load</param>
		/// <returns>The query results</returns>
		private ExternalDocumentResults executeExternalDocumentTypeQuery(List<QueryDisplayItem> displayItems)
		{
			ExternalDocumentResults retResults = null;
			ExternalDocumentResults results = null;
			try
			{
				// The license is acquired before any connection opens, so an unlicensed server
				// fails without touching the external system.
				LicenseManager.GetLicenseManager(this._session.DataSourceName).AcquireServerLicense(this._session, ServerProductCode.ExternalDocumentRetrieval);

				// The display items are copied so later changes to the caller's list do not alter
				// the loaded results.
				List<QueryDisplayItem> displayItemsCopy = new List<QueryDisplayItem>(displayItems);
				results = new ExternalDocumentResults(this._session, displayItemsCopy);

				ExternalReferenceCounter erc = ExternalReferenceCounter.GetExternalReferenceCounter(this._session);
				// Each document type gets its own connection and query, and all hits are merged
				// into one results object.
				foreach (DocumentType docType in this._documentTypes)
				{
					int connectionHandle = -1;
					int queryHandle = -1;
					IOBAPI revApi = null;
					try
					{
						revApi = this.getConnection(docType, out connectionHandle);
						if (connectionHandle > -1 && null != erc)
						{
							erc.AddRefConnection(docType.ID, revApi, connectionHandle);
						}

						string fromDate = string.Empty;
						string toDate = string.Empty;
						if (this._fromDate.HasValue)
						{
							fromDate = DateTimeFormatUtility.ToString(this._fromDate, DateTimeFormat.ShortDate);
						}

						if (this._toDate.HasValue)
						{
							toDate = DateTimeFormatUtility.ToString(this._toDate, DateTimeFormat.ShortDate);
						}

						string documentTypeName = docType.Name;
						// The API takes the end date before the start date. An empty string leaves
						// that side of the range open.
						int retCode = revApi.mzInitQueryByDocumentType(connectionHandle, documentTypeName, toDate, fromDate);
						verifyRetCode("mzInitQueryByDocumentType", retCode);

						queryHandle = retCode;
						if (queryHandle > -1 && null != erc)
						{
							erc.AddRefQuery(docType.ID, revApi, connectionHandle, queryHandle);
						}

						foreach (QueryKeyword qkw in this._keywordRelations)
						{
							// Specific-currency keywords are skipped and never sent, so they do
							// not narrow external results.
							if (qkw.Keyword.KeywordType.DataType != KeywordDataType.SpecificCurrency)
							{
								ExternalOperator externalOperator = this.getReverseApiOperations(qkw.Operator);
								// The localized string is used for every type except Date and
								// DateTime, which are reformatted below into short date and short
								// date-time text.
								string keywordValue = qkw.Keyword.GetLocalizedString();
								string keywordTypeName = qkw.Keyword.KeywordType.Name;

								if (qkw.Keyword.KeywordType.DataType == KeywordDataType.Date)
								{
									keywordValue = DateTimeFormatUtility.ToString(qkw.Keyword.GetValue<DateTime>(), DateTimeFormat.ShortDate);
								}
								else if (qkw.Keyword.KeywordType.DataType == KeywordDataType.DateTime)
								{
									keywordValue = DateTimeFormatUtility.ToString(qkw.Keyword.GetValue<DateTime>(), DateTimeFormat.ShortDateTime);
								}

								// Each keyword's relation (AND or OR) is not passed on. Only the
								// name, value and operator reach the API.
								retCode = revApi.mzSetQueryKeyword(queryHandle, keywordTypeName, keywordValue, (int)externalOperator);
								verifyRetCode("mzSetQueryKeyword", retCode);
							}
						}

						retCode = revApi.mzExecuteQuery(queryHandle, 0);
						verifyRetCode("mzExecuteQuery", retCode);

						results.AddHandleInformation(revApi, docType.ID, connectionHandle, queryHandle);
					}
					finally
					{
						// A failure on one type releases its handles and then propagates, which
						// ends the whole loop.
						if (null != docType && null != erc)
						{
							if (queryHandle > -1)
							{
								erc.ReleaseQuery(docType.ID, connectionHandle, queryHandle);
								queryHandle = -1;
							}

							if (connectionHandle > -1)
							{
								erc.ReleaseConnection(docType.ID, connectionHandle);
								connectionHandle = -1;
							}

							if (null != revApi)
							{
								erc.ReleaseObject(docType.DocumentTypeGroupID);
								revApi = null;
							}
						}
					}
				}

				// Ownership passes to the caller. Clearing the local reference stops finally from
				// disposing results that are being returned.
				retResults = results;
				results = null;
			}
			finally
			{
				if (null != results)
				{
					results.Dispose();
				}
			}

			return retResults;
		}

		/// <summary>
		/// Adds the given external document to the external document cache.
		/// </summary>
		/// <param name="retDoc">The external document to cache.</param>
		private void cacheDocument(ExternalDocument retDoc)
		{
			ExternalDocumentCache externalDocumentCache = ExternalDocumentCache.GetExternalDocumentCache(this._session);
			externalDocumentCache.CacheDocument(retDoc);
		}

		/// <summary>
		/// Finds the document with the given document ID in the Cache.
		/// </summary>
		/// <param name="documentID">Document ID to find.</param>
		/// <param name="retDoc">ExternalDocument with the given document ID.</param>
		/// <returns>True if the document is found in the cache.</returns>
		private bool findDocumentInCache(long documentID, out ExternalDocument retDoc)
		{
			ExternalDocumentCache externalDocumentCache = ExternalDocumentCache.GetExternalDocumentCache(this._session);
			return externalDocumentCache.FindDocument(documentID, out retDoc);
		}

		/// <summary>
		/// Selects a DMA Item.
		/// </summary>
		/// <param name="documentID">Document ID to select.</param>
		/// <returns>Item DMA item retrieved from the database</returns>
		private dmaitems selectDMAItems(long documentID)
		{
			DocumentDataAccess dda = new DocumentDataAccess(this._session);
			return dda.GetDMAItemsByDocumentID(documentID);
		}

		/// <summary>
		/// Converts keyword operators to REV API operators.
		/// </summary>
		/// <param name="op">Keyword operator.</param>
		/// <returns>The REV operator equivalent.</returns>
		private ExternalOperator getReverseApiOperations(KeywordOperator op)
		{
			ExternalOperator retVal = ExternalOperator.Invalid;
			switch (op)
			{
				case KeywordOperator.LessThan:
					retVal = ExternalOperator.LessThan;
					break;

				case KeywordOperator.LessThanEqual:
					retVal = ExternalOperator.LessThanEqual;
					break;

				case KeywordOperator.GreaterThan:
					retVal = ExternalOperator.GreaterThan;
					break;

				case KeywordOperator.GreaterThanEqual:
					retVal = ExternalOperator.GreaterThanEqual;
					break;

				case KeywordOperator.NotEqual:
					retVal = ExternalOperator.NotEqual;
					break;

				// Like and EqualOrNull have no external counterpart and are sent as Equal. Unknown
				// operators also fall back to Equal.
				case KeywordOperator.Like: // Don't have 'Like' in REV API.  use 'equals'
				case KeywordOperator.EqualOrNull: // Don't have 'EqualOrNull' in REV API.  use 'equals'
				case KeywordOperator.Equal:
				default:
					retVal = ExternalOperator.Equal;
					break;
			}

			return retVal;
		}

		/// <summary>
		/// Verifies that an ApI function completed successfully.
		/// </summary>
		/// <param name="functionName">Name of the function that was called.</param>
		/// <param name="retCode">Status code returned by the function.</param>
		/// <exception cref="System.InvalidOperationException">
		/// This exception is thrown when the given retCode indicates failure.
		/// </exception>
		private static void verifyRetCode(string functionName, int retCode)
		{
			// Only negative codes are failures. Zero and positive values are valid handles or
			// positions.
			if (retCode < 0) // Failed
			{
				throw new InvalidOperationException(
					string.Format("Function '{0}' failed. RetCode = {1}", functionName, retCode));
			}
		}

		/// <summary>
		/// Add a new keyword, keyword type, and value with relationship.
		/// </summary>
		/// <param name="keyword">Keyword to add to the given operator criteria.</param>
		/// <param name="op">Operator to use for the given keyword.</param>
		/// <param name="relation">Relation to apply for the given keyword operator.</param>
		private void addKeywordWithRelation(Keyword keyword, KeywordOperator op, KeywordRelation relation)
		{
			// Keywords added here always use exact matching.
			QueryKeyword qkw = new QueryKeyword(this._session, keyword, op, relation, KeyQueryType.Exact);
			this._keywordRelations.Add(qkw);
		}

		/// <summary>
		/// Gets an external API connection based on the DocumentType.
		/// </summary>
		/// <param name="docType">Load the given external API from the DocumentType.</param>
		/// <param name="connectionHandle">The connection handle.</param>
		/// <returns>API connection for the document type given.</returns>
		private IOBAPI getConnection(DocumentType docType, out int connectionHandle)
		{
			long revApiGroupID = docType.DocumentTypeGroupID;
			DocumentTypeGroup revApiGroup = DocumentTypeGroup.GetDocumentTypeGroups(this._dataSourceName).Find(revApiGroupID);

			string extMachineName = revApiGroup.ExternalMachineName;
			string extUsername = revApiGroup.ExternalUsername;

			// The stored group password is decrypted just before connecting, using the group's
			// algorithm and IV.
			CryptoHelper ch = CryptoHelper.CreateCryptoHelper(this._dataSourceName, CryptoContext.Wizard);
			CryptoProperties cp = new CryptoProperties();

			cp.AlgorithmID = revApiGroup.AlgorithmID;
			cp.Entropy = revApiGroup.IV;
			cp.EncryptedValue = revApiGroup.ExternalPassword;

			string decryptedPassword = ch.Decrypt(cp);

			ExternalReferenceCounter erc = ExternalReferenceCounter.GetExternalReferenceCounter(this._session);
			// The API object is counted per document type group, so types in the same group share
			// it.
			IOBAPI retApi = erc.GetObject(revApiGroupID);

			int retCode = -1;
			try
			{
				// Connect to the API
				retCode = retApi.mzConnect(extMachineName, extUsername, decryptedPassword, 0);
				verifyRetCode("mzConnect", retCode);
			}
			finally
			{
				// A failed connect releases the object reference taken above, so the caller never
				// receives an API it would have to release.
				if (retCode < 0)
				{
					erc.ReleaseObject(docType.DocumentTypeGroupID);
					retApi = null;
				}
			}

			// On success the connect return code is the connection handle.
			connectionHandle = retCode;
			return retApi;
		}

		#endregion Private Methods

		/// <summary>
		/// Adds a keyword relation to the query.
		/// </summary>
		/// <param name="keyRelation">The keyword relation to add to the query.</param>
		internal void AddKeywordRelation(QueryKeyword keyRelation)
		{
			this._keywordRelations.Add(keyRelation);
		}
	}
}
