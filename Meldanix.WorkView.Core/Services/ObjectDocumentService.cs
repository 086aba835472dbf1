using static Meldanix.Scanning.Extensions;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Keywords;
using Meldanix.Providers;
using FenteLor;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Fake;
using Meldanix.WorkView.Services;
using DocumentType = Meldanix.Core.DocumentType;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core.Services
{
    using IDocumentProvider = Meldanix.Providers.IDocumentProvider;
    /// <summary>
    /// The <see cref="ObjectDocumentService" /> class defines the business logic used to
    /// perform data operations on the <see cref="IObjectDocument"/> class and coordinates
    /// with <see cref="IObjectDocumentDataAccess"/>.
    /// </summary>
    internal class ObjectDocumentService : IObjectDocumentService
    {
        private const long DocumentDateKeywordTypeNum = -6L;
        private const long DocumentHandleKeywordTypeNum = -26L;
        private const long DocumentTypeKeywordTypeNum = -9L;
        private const long InstitutionKeywordTypeNum = 54L;

        private readonly IDataAccessFacade _dataAccessFacade;
        private readonly IDataObjectHelper _dataObjectHelper;
        private readonly IDocumentProvider _documentProvider;
        private readonly IProviderAccess _providerAccess;
        private readonly Meldanix.Providers.IDocumentTypeProvider _documentTypeProvider;
        private readonly IDocumentQueryProvider _documentQueryProvider;
        private readonly IInstitutionService _institutionService;
        private readonly IKeywordTypeProvider _keywordTypeProvider;
        private readonly ILegacyWorkView _legacyWorkView;
        private readonly IUniversalDocumentProviderFactory _universalDocumentProviderFactory;

        public ObjectDocumentService(
            IDataAccessFacade dataAccessFacade,
            IDataObjectHelper dataObjectHelper,
            IDocumentProvider documentProvider,
            IProviderAccess providerAccess,
            Meldanix.Providers.IDocumentTypeProvider documentTypeProvider,
            IDocumentQueryProvider documentQueryProvider,
            IKeywordTypeProvider keywordTypeProvider,
            IInstitutionService institutionService,
            IUniversalDocumentProviderFactory universalDocumentProviderFactory,
            ILegacyWorkView legacyWorkView)
        {
            Guard.VerifyArgumentNotNull (dataAccessFacade, nameof (dataAccessFacade));
            Guard.VerifyArgumentNotNull (dataObjectHelper, nameof (dataObjectHelper));
            Guard.VerifyArgumentNotNull (documentProvider, nameof (documentProvider));
            Guard.VerifyArgumentNotNull (providerAccess, nameof (providerAccess));
            Guard.VerifyArgumentNotNull (documentTypeProvider, nameof (documentTypeProvider));
            Guard.VerifyArgumentNotNull (documentQueryProvider, nameof (documentQueryProvider));
            Guard.VerifyArgumentNotNull (institutionService, nameof (institutionService));
            Guard.VerifyArgumentNotNull (keywordTypeProvider, nameof (keywordTypeProvider));
            Guard.VerifyArgumentNotNull (universalDocumentProviderFactory,
                nameof (universalDocumentProviderFactory));

            _dataAccessFacade = dataAccessFacade;
            _dataObjectHelper = dataObjectHelper;
            _documentProvider = documentProvider;
            _providerAccess = providerAccess;
            _documentTypeProvider = documentTypeProvider;
            _documentQueryProvider = documentQueryProvider;
            _institutionService = institutionService;
            _keywordTypeProvider = keywordTypeProvider;
            _legacyWorkView = legacyWorkView;
            _universalDocumentProviderFactory = universalDocumentProviderFactory;
        }

        private IObjectDocumentDataAccess ObjectDocumentDataAccess
        {
            get { return _dataAccessFacade.ObjectDocumentDataAccess; }
        }

        /// <summary>
        /// Creates a new IObjectDocument object with the specified dataSourceName and IDocument.
        /// </summary>
        /// <param name="dataSourceName">Name of the data source that the object should be bound to.</param>
        /// <param name="document">The data representation of the document.</param>
        /// <param name="objectId">The ID of the WorkView object that the object document belongs to.</param>
        /// <returns>A IObjectDocument.</returns>
        public IObjectDocument CreateObjectDocument(string dataSourceName, IDocument document, long objectId)
        {
            return new ObjectDocument(dataSourceName, document, objectId, _documentProvider);
        }

        /// <summary>
        /// Creates a new IObjectDocument object with the specified document ID, document file name,
        /// document file date, dataSourceName, and object ID.
        /// </summary>
        /// <param name="dataSourceName">Name of the data source that the object should be bound to.</param>
        /// <param name="itemNum">Document ID.</param>
        /// <param name="itemName">Document file name.</param>
        /// <param name="dateTime">Document file date.</param>
        /// <param name="objectId">The ID of the WorkView object that the object document belongs to.</param>
        /// <returns>A IObjectDocument.</returns>
        public IObjectDocument CreateObjectDocument(string dataSourceName, long itemNum, string itemName,
            DateTime dateTime, long objectId)
        {
            return new ObjectDocument(dataSourceName, itemNum, itemName, dateTime, objectId, _documentProvider);
        }

        /// <summary>
        /// Creates a new IObjectDocument object with the specified dataSourceName and rmobjectdocuments.
        /// </summary>
        /// <param name="dataSourceName">Name of the data source that the object should be bound to.</param>
        /// <param name="dataObject">The data representation of the document.</param>
        /// <returns>A IObjectDocument.</returns>
        public IObjectDocument CreateObjectDocument(string dataSourceName, rmobjectdocuments dataObject)
        {
            return new ObjectDocument(dataSourceName, dataObject, _documentProvider);
        }

		/// <summary>
		/// Get the IDs of actual documents when this object document object is a reference to another object document object
		/// </summary>
		/// <param name="dataSourceName">Name of the WorkView data source to search</param>
        /// <param name="documentId">ID of the document reference to search for</param>
        /// <param name="activeStatusOnly">Flag indicating if only objects with an active status should be included</param>
        /// <returns>IList of IDs for the document references</returns>
		public IList<long> GetDocumentReferences(string dataSourceName, long documentId, bool activeStatusOnly)
		{
            return ObjectDocumentDataAccess.GetDocumentReferences(dataSourceName, documentId, activeStatusOnly);
		}

		/// <summary>
		/// Returns the number of objects associated with the specified document reference
		/// </summary>
		/// <param name="dataSourceName">Name of the data source to search</param>
		/// <param name="documentId">Document ID to search on</param>
        /// <param name="activeStatusOnly">Flag indicating if only objects with an active status should be included</param>
		/// <returns>Number of objects associated with the document</returns>
		public long GetDocumentCount(string dataSourceName, long documentId, bool activeStatusOnly)
		{
			return ObjectDocumentDataAccess.GetDocumentCount(dataSourceName, documentId, activeStatusOnly);
		}

        /// <summary>
        /// Inserts the ObjectDocument
        /// </summary>
        /// <param name="objectDocument">The ObjectDocument object to be inserted.</param>
        /// <param name="generateId">If true, the data ID of the object document will be generated if its key
        /// data type allows it.</param>
        public void InsertObjectDocument(IObjectDocument objectDocument, bool generateId = true)
        {
            // With generateId false, the caller must already have set the ID.
            if (generateId)
            {
                // A new key is taken from the key generator for the object-document table of this
                // data source.
                objectDocument.ID = KeyGenerator.GenerateKey<rmkey>(objectDocument.DataSourceName,
                    TableDefinitionManager.GetTableDefinition<rmobjectdocuments> (false).TableName);
            }
            ObjectDocumentDataAccess.Insert(objectDocument);
        }

        /// <summary>
        /// Updates the ObjectDocument
        /// </summary>
		/// <param name="objectDocument">The ObjectDocument object to be updated.</param>
        public void UpdateObjectDocument(IObjectDocument objectDocument)
        {
            ObjectDocumentDataAccess.Update(objectDocument);
        }

        /// <summary>
        /// Deletes the ObjectDocument
        /// </summary>
		/// <param name="objectDocument">The ObjectDocument object to be deleted.</param>
        public void DeleteObjectDocument(IObjectDocument objectDocument)
        {
            // The delete uses only the data source and ID, so the other fields of the object do
            // not matter.
            ObjectDocumentDataAccess.Delete(objectDocument.DataSourceName, objectDocument.ID);
        }

        /// <summary>
        /// Gets the object documents for a given DocFolder
        /// </summary>
        public ICoreObjectList<IObjectDocument> GetObjectDocumentsForFolder(ISession session, IDocFolder folder, IObject wvObject, ISessionDiagnosticsHelper loggingHelper = null)
        {
            // Folders whose source is not WorkView are handed to the matching universal provider,
            // and the keyword query below is never built for them.
            if (folder.DocSourceType != DocumentSourceType.Wv)
            {
                return _universalDocumentProviderFactory.GetDocumentProvider (folder.DocSourceType, true)
                                                        .GetObjectDocumentsForFolder (session, folder, wvObject,
                                                            loggingHelper);
            }
            var objectDocuments = new CoreObjectList<IObjectDocument>();

            // With no helper supplied, a constraints diagnostics helper is taken from the session,
            // so the logging calls below never work on null.
            loggingHelper = loggingHelper ?? _legacyWorkView.GetSessionDiagnosticsHelper(session,
                                    SessionLoggingType.Constraints);

            loggingHelper.WriteToLog(SessionLoggingLevel.Info,
                                  () => string.Format("DocFolder document query - collecting keyword data"));

            Meldanix.Core.CompoundDocumentQuery docQuery = setupDocumentQuery(session, folder, wvObject, loggingHelper);

            loggingHelper.WriteToLog(SessionLoggingLevel.Debug,
                                  () => string.Format(string.Format("DocFolder compound document query - {0} subqueries added to query", docQuery.QueryCount)));

            // An empty compound query is not executed, so a folder with no usable subqueries
            // returns an empty list.
            if (docQuery.QueryCount > 0)
            {
                // Results come back newest document ID first.
                docQuery.AddSortAttribute(DisplayItemAttribute.DocumentId, DisplayItemOrder.SortDescending);

                using (DocumentResults docs = docQuery.Execute())
                {
                    while (docs.MoveNext())
                    {
                        IDocument doc = docs.Current;
                        objectDocuments.Add(CreateObjectDocument(session.DataSourceName, doc, wvObject.ID));
                    }
                }
            }
            loggingHelper.WriteToLog(SessionLoggingLevel.Normal,
                                  () => string.Format("DocFolder document query - {0} documents found", objectDocuments.Count));

            return objectDocuments;
        }

        public long GetObjectDocumentCount(ISession session, IDocFolder folder, IObject wvObject, ISessionDiagnosticsHelper loggingHelper = null)
        {
            if (folder.DocSourceType != DocumentSourceType.Wv)
            {
                return _universalDocumentProviderFactory.GetDocumentProvider (folder.DocSourceType, true)
                                                        .GetObjectDocumentsForFolder (session, folder, wvObject,
                                                            loggingHelper).Count();
            }
            long documentCount = 0;

            loggingHelper = loggingHelper ?? _legacyWorkView.GetSessionDiagnosticsHelper(session,
                                    SessionLoggingType.Constraints);

            loggingHelper.WriteToLog(SessionLoggingLevel.Info,
                                  () => string.Format("DocFolder document query for COUNT - collecting keyword data"));

            Meldanix.Core.CompoundDocumentQuery docQuery = setupDocumentQuery(session, folder, wvObject, loggingHelper);

            loggingHelper.WriteToLog(SessionLoggingLevel.Debug,
                                  () => string.Format(string.Format("DocFolder compound document query - {0} subqueries added to query", docQuery.QueryCount)));

            if (docQuery.QueryCount > 0)
            {
                // Sorting is turned off because the results are only counted.
                docQuery.AllowSort = false;
                using (DocumentResults docs = docQuery.Execute())
                {
                    // The count comes from stepping through every result, so its cost grows with
                    // the number of matches.
                    while (docs.MoveNext())
                    {
                        documentCount++;
                    }
                }
            }
            return documentCount;
        }
       
        private Meldanix.Core.CompoundDocumentQuery setupDocumentQuery(ISession session, IDocFolder folder, IObject wvObject, ISessionDiagnosticsHelper loggingHelper)
        {
            loggingHelper.WriteToLog(SessionLoggingLevel.Debug,
                                  () => string.Format("Initializing compound document query"));

            // Queries are keyed by keyword map ID, so document types that share a map are merged
            // into one query instead of each getting a separate search. A null value stays in the
            // dictionary when a map produced no constraints, which keeps later types with that map
            // from building another query.
            Dictionary<long, IDocumentQuery> documentQueries = new Dictionary<long, IDocumentQuery>();
            if (folder.IsDocumentFolderOfTypeKeywordOnlyQuery)
            {
                loggingHelper.WriteToLog(SessionLoggingLevel.Verbose,
                                      () => string.Format("Setting keyword-only constraints"));

                // A keyword-only folder uses document type 0, so no document type restriction is
                // added to its single query.
                IDocumentQuery documentQuery = tryResolveObjectDataAndCreateDocumentQuery(session, 0, folder.KeyMapID, wvObject, loggingHelper);
                documentQueries.Add(folder.KeyMapID, documentQuery);
            }
            else
            {
                // The provider's list is taken as the document types this user has rights to. A
                // folder type that is missing from it is left out of the search.
                List<IDocumentType> allDocTypes = new List<IDocumentType>(_documentTypeProvider.GetDocumentTypes(session));
                foreach (IDocFolderDocType documentFolderDocumentType in folder.DocFolderDocTypes)
                {
                    loggingHelper.WriteToLog(SessionLoggingLevel.Verbose,
                                          () => string.Format(string.Format("Setting document type constraints for DT# {0}", documentFolderDocumentType.DocTypeID)));

                    // Determine if this user has privileges to query the document type
                    IDocumentType docType = allDocTypes.FirstOrDefault(dt => dt.ID == documentFolderDocumentType.DocTypeID);
                    if (docType == null)
                    {
                        // If this user does NOT have privileges to this doctype, don't add it to the search
                        loggingHelper.WriteToLog(SessionLoggingLevel.Verbose,
                                              () => string.Format(string.Format("Document type DT# {0} cannot be added to the query because user '{1}' lacks privileges", documentFolderDocumentType.DocTypeID, session.User.Name)));
                        continue;
                    }

                    // O/w, inspect the query and see if there already exists one for the particular keywordmap ID
                    // Check for the keywordmap
                    IDocumentQuery testDocQuery = null;

                    // Document query with relevant doctypeid exists; add the doc type to the query
                    if (documentQueries.TryGetValue(documentFolderDocumentType.KeyMapID, out testDocQuery))
                    {
                        // A null entry means this keyword map already produced no usable query, so
                        // the extra document type is not added anywhere.
                        if (testDocQuery != null)
                        {
                            testDocQuery.AddDocumentType(documentFolderDocumentType.DocTypeID);
                        }
                    }
                    else
                    {
                        // Need to setup a new document query
                        testDocQuery = tryResolveObjectDataAndCreateDocumentQuery(session, documentFolderDocumentType.DocTypeID,
                                                                                     documentFolderDocumentType.KeyMapID, wvObject, loggingHelper);
                        documentQueries.Add(documentFolderDocumentType.KeyMapID, testDocQuery);
                    }
                }
            }

            Meldanix.Core.CompoundDocumentQuery compoundDocQuery = new Meldanix.Core.CompoundDocumentQuery((Meldanix.Core.Session)session);
            // Set before any subqueries are added.
            compoundDocQuery.ConsumeQuery = false;

            // Null queries from maps without constraints or with a disallowed type are skipped. If
            // none remain, QueryCount is zero and callers skip execution.
            foreach (IDocumentQuery documentQuery in documentQueries.Values)
            {
                if (documentQuery != null)
                {
                    compoundDocQuery.AddQuery((Meldanix.Core.QueryBase)documentQuery);
                }
            }

            loggingHelper.WriteToLog(SessionLoggingLevel.Debug,
                () => "Compound document query setup and ready.");

            return compoundDocQuery;
        }

        private IAttributeKeyTypeMap getAttributeKeyTypeMapWithID(string dataSourceName, long id)
        {
            return _providerAccess.AttributeKeyTypeMapProvider.FromID(dataSourceName, id);
        }
        
        private void addKeywordDateConstraint(IDocumentQuery documentQuery, KeywordOperator constraintOperator, DateTime dateToConstrainTo)
        {
            switch (constraintOperator)
            {
                case KeywordOperator.Equal:
                    documentQuery.AddDateRange(dateToConstrainTo, dateToConstrainTo);
                    break;

                // NotEqual is expressed as two ranges, one ending the day before and one starting
                // the day after. For 10 March that is MinValue to 9 March plus 11 March to
                // MaxValue.
                case KeywordOperator.NotEqual:
                    documentQuery.AddDateRange(DateTime.MinValue, dateToConstrainTo.AddDays(-1));
                    documentQuery.AddDateRange(dateToConstrainTo.AddDays(1), DateTime.MaxValue);
                    break;

                case KeywordOperator.Greater:
                    documentQuery.AddDateRange(dateToConstrainTo.AddDays(1), DateTime.MaxValue);
                    break;

                case KeywordOperator.Lesser:
                    documentQuery.AddDateRange(DateTime.MinValue, dateToConstrainTo.AddDays(-1));
                    break;

                case KeywordOperator.GreaterEqual:
                    documentQuery.AddDateRange(dateToConstrainTo, DateTime.MaxValue);
                    break;

                case KeywordOperator.LesserEqual:
                    documentQuery.AddDateRange(DateTime.MinValue, dateToConstrainTo);
                    break;
            }
        }

		/// <summary>
		/// Resolves the object data and create the document query.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="doctypeID">The doctypeid.</param>
		/// <param name="keymapID">The keymapid.</param>
		/// <param name="wvObject">The WV object.</param>
		private IDocumentQuery tryResolveObjectDataAndCreateDocumentQuery (ISession session, long doctypeID,
			long keymapID, IObject wvObject, ISessionDiagnosticsHelper loggingHelper)
		{
			IDocumentQuery documentQuery = _documentQueryProvider.Create (session);
			// An unknown keyword map ID throws rather than returning a null query.
			IAttributeKeyTypeMap attributeKeyTypeMapWithID = getAttributeKeyTypeMapWithID (session.DataSourceName, keymapID);
			if (attributeKeyTypeMapWithID == null)
			{
				throw new ArgumentException ("Unable to find AttributeKeytypeMap with ID: " + keymapID);
			}
			
			var add3rdKeywordMatch = false;
			foreach (IKeyTypeMapValue keytypeMapValue in attributeKeyTypeMapWithID.ResolveObjectData(session, wvObject))
			{
				var strValueUpper = keytypeMapValue.Value.ToUpperInvariant();
				// Empty resolved values are skipped, so a record field with no data adds no
				// constraint for that keyword.
				if (strValueUpper.Length > 0)
				{
					KeywordOperator kwOperator = WorkViewUtility.WVOperatorToKeywordOperator(keytypeMapValue.Operator);
					// The negative keyword type numbers stand for built-in document properties
					// (date, handle, type) and are applied as query properties rather than as
					// ordinary keywords.
					if (keytypeMapValue.KeytypeNum == DocumentDateKeywordTypeNum)
					{
						DateTime inputDate;
						// The date text is parsed with the current culture, so the same stored
						// value can parse differently depending on the server's culture settings.
						// Text that does not parse throws instead of being skipped.
						if (!DateTime.TryParse(keytypeMapValue.Value, CultureInfo.CurrentCulture, DateTimeStyles.None, out inputDate))
						{
							throw new ArgumentException("Invalid keyword Value (" + keytypeMapValue.Value + ") specified for Document Date keyword", "keyword value");
						}
						addKeywordDateConstraint (documentQuery, kwOperator, inputDate);

						add3rdKeywordMatch = true;
					}
					else if (keytypeMapValue.KeytypeNum == DocumentHandleKeywordTypeNum)
					{
                        // Only Equal is supported for the document handle. Other operators are
                        // logged and skipped, and do not count as a constraint.
                        if (kwOperator != KeywordOperator.Equal)
                        {
                            loggingHelper.WriteToLog(SessionLoggingLevel.Normal,
                                                  () => string.Format(
                                                      string.Format("Only the {0} operator is supported for the DocumentHandle keyword.",
                                                                    KeywordOperator.Equal)));
                            continue;
                        }
                        long documentHandle;
                        if (!long.TryParse(keytypeMapValue.Value, out documentHandle))
                        {
                            throw new ArgumentException("Invalid keyword Value (" + keytypeMapValue.Value + ") specified for Document Handle", "keyword value");
                        }
                        // The handle constrains the query to that single document ID.
                        documentQuery.AddIDList(documentHandle.AsEnumerable<long>());
                        add3rdKeywordMatch = true;
					}
					else if (keytypeMapValue.KeytypeNum == DocumentTypeKeywordTypeNum)
					{
                        if (kwOperator != KeywordOperator.Equal)
                        {
                            loggingHelper.WriteToLog(SessionLoggingLevel.Normal,
                                                  () => string.Format(
                                                      string.Format(
                                                          "Only the {0} operator is supported for the DocumentType keyword.",
                                                          KeywordOperator.Equal)));
                            continue;
                        }
                        // The document type is looked up by its upper-cased name, and an unknown
                        // name throws instead of being skipped.
                        DocumentType documentType = DocumentType.GetDocumentTypes(session as Meldanix.Core.Session).Find(strValueUpper);
                        if (documentType != null)
                        {
                            documentQuery.AddDocumentType(documentType.ID);
                            add3rdKeywordMatch = true;
                        }
                        else
                        {
                            throw new ArgumentException("Invalid keyword Value (" + keytypeMapValue.Value + ") specified for Document Type", "keyword value");
                        }
					}
					else
					{
                        // Resolve the keyword type ID
                        IKeywordType keywordType =
                            _keywordTypeProvider.GetKeywordType(session.DataSourceName, keytypeMapValue.KeytypeNum);
                        if (keywordType == null)
                        {
                            throw new ArgumentException(string.Format("Invalid keyword type ID ({0}) specified",
                                                                       keytypeMapValue.KeytypeNum), "id");
                        }

                        IKeyword keyword = keywordType.CreateKeyword(session);
						// The keyword value is set in upper case, so the search compares against
						// the upper-cased form of the record data.
						keyword.SetLocalizedString(strValueUpper);
						documentQuery.AddKeyword(keyword, kwOperator, KeywordRelation.And);
						add3rdKeywordMatch = true;
					}
				}
			}

            loggingHelper.WriteToLog(SessionLoggingLevel.Debug,
                                  () => string.Format(string.Format("Query keyword value count: {0}", documentQuery.QueryKeywords.Count())));

            // The loop that lists each keyword runs only at Verbose logging or higher, so it costs
            // nothing at lower levels.
            if (loggingHelper.LoggingLevel >= SessionLoggingLevel.Verbose)
            {
                foreach (IQueryKeyword qkw in documentQuery.QueryKeywords)
                {
                    loggingHelper.WriteToLog(SessionLoggingLevel.Verbose,
                                          () => string.Format("Query keyword value : " + qkw.Keyword.KeywordType.Name +
                                                       " (" + qkw.Operator + ") " + qkw.Keyword.LocalizedString));
                }
            }

			// The query is returned only if at least one mapped value produced a constraint. A map
			// whose values are all empty, or whose only values are skipped non-Equal handle or
			// type entries, returns null, and callers drop null queries instead of running an
			// unconstrained search.
			if (add3rdKeywordMatch)
			{
				if (doctypeID > 0)
				{
                    loggingHelper.WriteToLog(SessionLoggingLevel.Verbose,
                                          () => string.Format(string.Format("Setting Document Type ID: {0}", doctypeID)));
					// A false result is treated as the document type not being usable in this
					// query, and the whole query is dropped by returning null rather than
					// searching without the type restriction.
					if (!documentQuery.AddDocumentType (doctypeID))
					{
						// the doc type is not in the valid query, could be the permission issue
						// therefore we are not doing the query.
						return null;
					}
				}

				// Institution constraint must be added for super users in level 3.
				if (_institutionService.IsInstitutionalLevel3(session, wvObject.Class) && _institutionService.IsInstitutionalSuperUser(session))
				{
                    loggingHelper.WriteToLog(SessionLoggingLevel.Verbose,
                                          () => string.Format("Adding institution constraint for super user."));
					addInstitutionKeywordMatch (session, documentQuery, wvObject);
				}

				return documentQuery;
			}
			return null;
		}

		/// <summary>
		/// Add the keyword on institution level 3 to the query.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="documentQuery">The document query.</param>
		/// <param name="wvObject">The WV object.</param>
		private bool addInstitutionKeywordMatch(ISession session, IDocumentQuery documentQuery, IObject wvObject)
		{
			// The institution keyword type must exist in the data source, otherwise an exception
			// is thrown. The value matched is the record's Institution with Equal.
			IKeywordType type = _keywordTypeProvider.GetKeywordType (session.DataSourceName, InstitutionKeywordTypeNum);
		    if (type == null)
			{
				throw new ArgumentException ("Cannnot find institution keyword type.");
			}
			IKeyword keyword = type.CreateKeyword (session);
			keyword.SetValue (wvObject.Institution);
			documentQuery.AddKeyword (keyword, KeywordOperator.Equal, KeywordRelation.And);
			return true;
		}
	}
}
