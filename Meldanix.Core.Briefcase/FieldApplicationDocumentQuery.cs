/*
 * Builds the query that finds the documents a field application should sync for one key, then runs
 * it. The public factories look up the field application's keyset configuration and turn a query
 * value, a primary key, a primary and secondary key pair, a sync query or a document into
 * keywords. The keyword-based factories then need one matching keyset data record and return null
 * when none is found. Each constructor fills a map from keyword type to keyword, and Execute reads
 * that map to query every document type of the field application, adding cross references and
 * signature documents and skipping IDs it has already returned. KeysetSyncToken and
 * CreateFieldApplicationKeywordSetData summarise the matched keyset record for sync.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Meldanix.Common;
using Meldanix.Core.Healthcare;
using Meldanix.Disconnected.Core;
using Meldanix.Disconnected.Core.Sync;
using Meldanix.Logging;

using Meldanix.Common.Core.Keywords;
using Meldanix.Keywords;

namespace Meldanix.Core.Briefcase
{
    public sealed class FieldApplicationDocumentQuery
    {
        private readonly long _fieldApplicationID;
        private readonly KeysetData _keysetData;
        private readonly Keyset _keyset;
        private readonly IDocument _document;
        /// <summary>
        /// Caches the hash computed by KeysetSyncToken and stays null until the first read.
        /// </summary>
        private long? _syncToken;
        /// <summary>
        /// Only the constructor that takes explicit keywords sets this. It makes Execute add every
        /// keyword in the map to a document type's query instead of only that type's own keyword.
        /// </summary>
        private readonly bool _primaryAndSecondaryKeywordsProvided;

        /// <summary>
        /// Holds the keyword to search on for each keyword type. A value can be null when the map
        /// is built from a document that lacks that keyword, and Execute skips such entries.
        /// </summary>
        private IDictionary<KeywordType, Keyword> _keywordValueDictionary;

        /// <summary>
        /// This could return null if no keyset data found - this could be expected if primary keyword type is configured but no live keyset record data is found for stub object.
        /// </summary>
        public static FieldApplicationDocumentQuery CreateUsingFieldApplicationQueryType(Session session, long fieldApplicationID, IDocument document)
        {
            // The document path reads the field application's query keyword from the document
            // rather than taking a value from the caller.
            return CreateFieldApplicationDocumentQueryWithDocument(session, fieldApplicationID, document);
        }

        /// <summary>
        /// Searches on the keyword type configured as the keyset's query type, using the given
        /// value. Returns null when no keyset record matches.
        /// </summary>
        public static FieldApplicationDocumentQuery CreateUsingFieldApplicationQueryType(Session session, long fieldApplicationID, string queryValue)
        {
            var fieldApp = FieldApplication.GetFieldApplications(session).Find(fieldApplicationID);
            var fieldApplicationKeysetData = fieldApp.GetKeyset(session);
            return CreateFieldApplicationDocumentQueryWithKeyset(session, fieldApplicationKeysetData, fieldApplicationKeysetData.QueryTypeID, queryValue);
        }

        /// <summary>
        /// Works like the query-type overload but searches on the keyset's primary keyword type.
        /// </summary>
        public static FieldApplicationDocumentQuery CreateWithKeysetPrimaryKey(
	         Session session, long fieldApplicationID, string primaryKey)
        {
            var fieldApp = FieldApplication.GetFieldApplications(session).Find(fieldApplicationID);
            var fieldApplicationKeysetData = fieldApp.GetKeyset(session);
            return CreateFieldApplicationDocumentQueryWithKeyset(session, fieldApplicationKeysetData, fieldApplicationKeysetData.KeysetPrimaryKeywordTypeID, primaryKey);
        }

        public static FieldApplicationDocumentQuery CreateWithPrimaryAndSecondaryKey(
             Session session, long fieldApplicationID, string primaryKey, string secondaryKey)
        {
            var fieldApp = FieldApplication.GetFieldApplications(session).Find(fieldApplicationID);
            var fieldApplicationKeysetData = fieldApp.GetKeyset(session);

            var primaryKeyTypeID = fieldApplicationKeysetData.KeysetPrimaryKeywordTypeID;

            // Picks the chart metadata entry whose keyword type is the keyset primary type. Its
            // assigning authority keyword type becomes the secondary key type.
            var chartMetaData = ChartMetaData
                .GetChartMetaData(session.DataSourceName)
                ?.FirstOrDefault(c => c.KeywordTypeID == primaryKeyTypeID);

            if (chartMetaData == null || ChartMetaData.IsAssigningAuthorityEnabled(session.DataSourceName, chartMetaData.Type) == false)
            {
                // iqn is unsupported against anything but MRNs, so bail out if they're not MRN based, or the assigning authority isn't
                // configured properly.
                return null;
            }

            // The secondary type always comes from chart metadata here, never from the caller.
            var secondaryKeyTypeID = chartMetaData.AssigningAuthorityKeywordTypeID;


            var primaryKeywordType = KeywordType.FromID(session.DataSourceName, primaryKeyTypeID);
            Guard.VerifyArgumentNotNull(primaryKeywordType, null, "Could not create primary keyword type with ID={0}.", primaryKeyTypeID);

            var secondaryKeywordType = KeywordType.FromID(session.DataSourceName, secondaryKeyTypeID);
            Guard.VerifyArgumentNotNull(secondaryKeywordType, null, "Could not create secondary keyword type with ID={0}.", secondaryKeyTypeID);

            // Both keywords go into one keyset search, and later into each document query that
            // Execute builds for this query.
            var primary = KeywordType.CreateKeyword(session, primaryKeywordType);
            var secondary = KeywordType.CreateKeyword(session, secondaryKeywordType);

            primary.SetNormalizedString(primaryKey);
            secondary.SetNormalizedString(secondaryKey);

            return CreateFieldApplicationQueryUsingKeywordTypes(
                session,
                fieldApplicationKeysetData,
                primary,
                secondary);
        }

        /// <summary>
        /// Searches on a keyword type the caller chooses instead of one taken from the keyset
        /// configuration.
        /// </summary>
        public static FieldApplicationDocumentQuery CreateWithSpecifiedKeywordType(
            Session session, long fieldApplicationID, long keywordTypeID, string queryValue)
        {
            var fieldApp = FieldApplication.GetFieldApplications(session).Find(fieldApplicationID);
            var fieldApplicationKeysetData = fieldApp.GetKeyset(session);
            return CreateFieldApplicationDocumentQueryWithKeyset(session, fieldApplicationKeysetData,
                keywordTypeID, queryValue);
        }

        /// <summary>
        /// Takes the primary and secondary keyword types and values from the sync query instead of
        /// deriving the secondary type from chart metadata.
        /// </summary>
        public static FieldApplicationDocumentQuery CreateUsingPrimaryAndSecondaryKeywordType(Session session,
            long fieldApplicationID, FieldApplicationDocumentQuerySyncQuery fadq)
        {
            var fieldApp = FieldApplication.GetFieldApplications(session).Find(fieldApplicationID);
            var fieldApplicationKeysetData = fieldApp.GetKeyset(session);
            return CreateFieldApplicationDocumentQueryWithSyncQuery(session, fieldApplicationKeysetData, fadq);
        }

        private static FieldApplicationDocumentQuery CreateFieldApplicationDocumentQueryWithDocument(Session session,
            long fieldApplicationID, IDocument document)
        {
            // A null document is logged and yields null instead of an exception.
            if (document == null)
            {
                WarningLogWriter.Write("Does not make sense to try and build a document based field application document query with a null document!");
                return null;
            }

            var fieldApplication = FieldApplication.GetFieldApplications(session).Find(fieldApplicationID);
            Guard.VerifyArgumentNotNull(fieldApplication, null, null);

            var fieldApplicationKeysetData = fieldApplication.GetKeyset(session);
            Guard.VerifyArgumentNotNull(fieldApplicationKeysetData, null, null);

            var queryType = KeywordType.FromID(session.DataSourceName, fieldApplicationKeysetData.QueryTypeID);
            Guard.VerifyArgumentNotNull(queryType, null, null);

            // Only the first keyword of the query type on the document is used. A document with
            // several values for that type contributes just one of them.
            var queryKeyword = (Keyword)document
                .GetKeywordsOfType(queryType)
                .FirstOrDefault();

            if (queryKeyword == null)
            {
                WarningLogWriter.Write("No keyword of type {0} ({1}) found on document {2}.  Skipping for sync.",
                    queryType.Name, queryType.ID, document.ID);
                return null;
            }

            FieldApplicationDocumentQuery fieldApplicationQuery = null;

            if (fieldApplication.UseDocumentForQueryValues)
            {
				// Used for integarated sync case where we want to search for the specified field application config
				// keysetdata that has been passed in with the document to specify to use. In certain envs we want to support users
				// that do not have index permissions.
				KeysetData keysetData = null;

                // Without this setting the keyset stays null, so KeysetData and Keyset are null
                // and KeysetSyncToken returns 0.
                if (fieldApplication.DocumentBasedQueryShouldAlsoFindsKeysets)
                {
					keysetData = FindKeysetData(session, fieldApplicationKeysetData, queryKeyword);
				}
				// The keyword map is built from the document itself, with one entry per keyword
				// type of its document type.
				fieldApplicationQuery = new FieldApplicationDocumentQuery(fieldApplicationID, document, keysetData);
            }
            else
            {
                // The value is normalised with security masking disabled and passed to the
                // value-based factory. The document then only supplies the search value and is
                // looked up exactly as if a caller had passed that value.
                var normalizedQueryValue = queryKeyword.Value.GetNormalizedString(ForceSecurityMask.DisableSecurity);
                fieldApplicationQuery = CreateUsingFieldApplicationQueryType(session, fieldApplicationID, normalizedQueryValue);
            }

            return fieldApplicationQuery;
        }

        private static FieldApplicationDocumentQuery CreateFieldApplicationDocumentQueryWithKeyset(Session session,
            FieldApplicationKeywordSet fieldApplicationKeysetData, long keywordTypeID, string searchKey)
        {
            var keywordType = KeywordType.FromID(session.DataSourceName, keywordTypeID);
            Guard.VerifyArgumentNotNull(keywordType, null, "Could not create keyword type with ID={0}.", keywordTypeID);

            var keyword = KeywordType.CreateKeyword(session, keywordType);
            keyword.SetNormalizedString(searchKey);

            // A missing keyset record is logged and turns into a null result, so callers must
            // check what the factories return.
            var keysetData = FindKeysetData(session, fieldApplicationKeysetData, keyword);
            if (keysetData == null)
            {
                WarningLogWriter.Write("No KeysetData records found for " + keyword.KeywordType.Name + "=" +
                                       keyword.GetNormalizedString());
                return null;
            }

            // The keyword map will be read from this keyset record's values.
            return new FieldApplicationDocumentQuery(session, fieldApplicationKeysetData.FieldAppID, keysetData);
        }

        private static FieldApplicationDocumentQuery CreateFieldApplicationDocumentQueryWithSyncQuery(Session session,
            FieldApplicationKeywordSet fieldApplicationKeysetData, FieldApplicationDocumentQuerySyncQuery fadq)
        {
            var primaryKeywordType = KeywordType.FromID(session.DataSourceName, fadq.KeywordTypeID);
            Guard.VerifyArgumentNotNull(primaryKeywordType, null, "Could not create primary keyword type with ID={0}.", fadq.KeywordTypeID);

            var secondaryKeywordType = KeywordType.FromID(session.DataSourceName, fadq.SecondaryKeywordTypeID);
            Guard.VerifyArgumentNotNull(secondaryKeywordType, null, "Could not create secondary keyword type with ID={0}.", fadq.SecondaryKeywordTypeID);

            var primary = KeywordType.CreateKeyword(session, primaryKeywordType);
            var secondary = KeywordType.CreateKeyword(session, secondaryKeywordType);

            primary.SetNormalizedString(fadq.KeywordValue);
            secondary.SetNormalizedString(fadq.SecondaryKeywordValue);

            return CreateFieldApplicationQueryUsingKeywordTypes(
                session,
                fieldApplicationKeysetData,
                primary,
                secondary);
        }

        private static FieldApplicationDocumentQuery CreateFieldApplicationQueryUsingKeywordTypes(
            Session session, FieldApplicationKeywordSet fieldApplicationKeysetData, Keyword primary, Keyword secondary)
        {
            // The order puts the primary keyword first, and the multiple-match warning in
            // FindKeysetData names only the first keyword.
            var keywords = new List<Keyword> { primary, secondary };

            KeysetData keysetData = FindKeysetData(session, fieldApplicationKeysetData, keywords);
            if (keysetData == null)
            {
                WarningLogWriter.Write("No KeysetData records found for " + primary.KeywordType.Name + "=" + primary.GetNormalizedString() + "; " + secondary.KeywordType.Name + "=" + secondary.GetNormalizedString());
                return null;
            }

            // The keyword list, not the keyset record, feeds the map. This constructor also
            // switches Execute into the mode that adds all keywords to the query.
            return new FieldApplicationDocumentQuery(session, fieldApplicationKeysetData.FieldAppID, keysetData, keywords);
        }

        private static KeysetData FindKeysetData(Session session,
            FieldApplicationKeywordSet fieldApplicationKeysetData, IEnumerable<Keyword> keywords)
        {
            // Rejects an empty keyword sequence before any keyset lookup.
            Guard.VerifyArgumentNotZero(keywords.Count(), nameof(keywords));

            var keyset = Keyset.GetKeysets(session.DataSourceName).Find(fieldApplicationKeysetData.KeysetID);

            var keywordList = new KeywordList();
            keywordList.AddRange(keywords);

            // Searches the keyset with permission checks turned off. The result set is disposed
            // once all rows have been read.
            using(var keysetDataResults = keyset.FindData(session, keywordList, checkPermissions:false))
            {
                bool hasMoreThanOneValueInSequence;
                // All matches are read and the first one is used. For example, two matching
                // records return the first and log a warning, while zero records return null.
                var keysetData = ExtractFirstOrDefaultSafely(keysetDataResults.ReadToEnd(), out hasMoreThanOneValueInSequence);
                if(hasMoreThanOneValueInSequence)
                {
                    WarningLogWriter.Write(
                        "Multiple KeysetData records found for " + keywords.First().KeywordType.Name + "=" +
                        keywords.First().GetNormalizedString());
                }
                return keysetData;
            }
        }

        private static KeysetData FindKeysetData(Session session,
            FieldApplicationKeywordSet fieldApplicationKeysetData, Keyword keyword)
        {
            // Hands this single keyword to the sequence overload.
            return FindKeysetData(session, fieldApplicationKeysetData, keyword.AsEnumerable());
        }

        /// <summary>
        /// Unfortunately Linq FirstOrDefault can lead to a confusing situation. If the result is default 
        /// did we find no results, or did a default value exist in the result set. There is no way of telling 
        /// the difference (well, it is always possible to track this by yourself). Instead, this function will
        /// correctly warn you if there were multiple records that met the query function evaluation. 
        /// </summary>
        internal static T ExtractFirstOrDefaultSafely<T>(IList<T> list, out bool hasMoreThanOneValueInSequence)
        {
            // The list's Count decides the flag, so 0 or 1 items give false and 2 or more give
            // true. An empty list returns the type's default value.
            var value = list.FirstOrDefault();
            hasMoreThanOneValueInSequence = list.Count > 1;
            return value;
        }

        /// <summary>
        /// Used by the single-keyword factories. The map is read from the keyset record's value for
        /// each document type of the field application.
        /// </summary>
        internal FieldApplicationDocumentQuery(Session session, long fieldApplicationID, KeysetData keysetData)
        {
            this._fieldApplicationID = fieldApplicationID;
            this._keysetData = keysetData;
            this._keyset = keysetData?.Keyset;
            this._keywordValueDictionary = CreateKeywordValueDictionaryFromKeysetData(session, fieldApplicationID, keysetData);
        }

        /// <summary>
        /// Used when primary and secondary keywords are supplied. The map holds those keywords only
        /// when at least one of their types is a document type keyword type.
        /// </summary>
        internal FieldApplicationDocumentQuery(Session session, long fieldApplicationID, KeysetData keysetData, IEnumerable<Keyword> keywords)
        {
            this._fieldApplicationID = fieldApplicationID;
            this._keysetData = keysetData;
            this._keyset = keysetData?.Keyset;
            this._keywordValueDictionary = CreateDictionaryIfPrimaryKeywordTypeConfigured(session, fieldApplicationID, keywords);
            this._primaryAndSecondaryKeywordsProvided = true;
        }

        /// <summary>
        /// Used by the document path. keysetData may be null, which leaves Keyset null as well.
        /// </summary>
        internal FieldApplicationDocumentQuery(long fieldApplicationID, IDocument document, KeysetData keysetData)
        {
            Guard.VerifyArgumentNotNull(document, null, null);
            this._document = document;
            this._fieldApplicationID = fieldApplicationID;
            this._keysetData = keysetData;
            this._keyset = keysetData?.Keyset;
            this._keywordValueDictionary = CreateKeywordValueDictionaryFromDocument(_document);
        }

        private static IDictionary<KeywordType, Keyword> CreateKeywordValueDictionaryFromDocument(IDocument document)
        {
            var dictionary = new Dictionary<KeywordType, Keyword>();

            // document and documentType are well defined - limit lookups to document types
            foreach (KeywordType keywordType in document.DocumentType.KeywordTypes)
            {
                var keyword = (Keyword)document
                    .GetKeywordsOfType(keywordType)
                    .FirstOrDefault();

                // The indexer overwrites, so a keyword type that appears twice keeps one entry. A
                // missing keyword is stored as null, and Execute skips it.
                dictionary[keywordType] = keyword;
            }
            return dictionary;
        }

        private static IDictionary<KeywordType, Keyword> CreateDictionaryIfPrimaryKeywordTypeConfigured(
            Session session, long fieldApplicationID, IEnumerable<Keyword> keywords)
        {
            // This is returned when none of the supplied keyword types is used by the field
            // application's document types.
            var emptyDictionary = new Dictionary<KeywordType, Keyword>();

            var involvedKeywordTypes = FieldApplication
                .FromId(session, fieldApplicationID)
                .GetDocumentTypes(session)
                .Select(f => f.KeywordType.ID);

            var includedKeywords = keywords
                .Select(k => k.KeywordType.ID);

            // If any supplied keyword type matches, every supplied keyword is kept. For example,
            // when the primary type is a document type keyword and the secondary is an assigning
            // authority used by no document type, both still enter the map.
            if (!involvedKeywordTypes.Intersect(includedKeywords).Any())
                return emptyDictionary;

            // ToDictionary throws if two supplied keywords share a keyword type.
            return keywords.ToDictionary(k => k.KeywordType, k => k);
        }

        private static Dictionary<KeywordType, Keyword> CreateKeywordValueDictionaryFromKeysetData(Session session,
            long fieldApplicationId, KeysetData keysetData)
        {
            var dictionary = new Dictionary<KeywordType, Keyword>();

            var docTypes = FieldApplication.FromId(session, fieldApplicationId).GetDocumentTypes(session);

            foreach (var documentType in docTypes)
            {
                var keywordID = documentType.KeywordType;
                // Finds the keyset value for the document type's keyword type and turns it into a
                // keyword. A later document type with the same keyword type overwrites the earlier
                // entry.
                var keyword = keysetData.KeysetValues.Find(keywordID.ID).CreateKeyword();

                dictionary[keywordID] = keyword;
            }

            return dictionary;
        }

        public long FieldApplicationID => _fieldApplicationID;

        public KeysetData KeysetData => _keysetData;

        public Keyset Keyset => _keyset;

        internal long KeysetSyncToken
        {
            get
            {
                // Queries without a keyset record, such as document-based ones, report 0.
                if (_keyset == null || _keysetData == null)
                {
                    return 0;
                }

                // The value is computed once per instance and then served from _syncToken.
                if (!_syncToken.HasValue)
                {
                    const int approximateSize = 1000;
                    var sb = new StringBuilder(approximateSize);
                    // Joins the record ID, the keyset ID, the primary value and, for each keyset
                    // value, its type ID, type name and normalized value, one per line. The token
                    // therefore follows every one of these values.
                    sb.AppendLine(_keysetData.ID.ToString());
                    sb.AppendLine(_keyset.ID.ToString());
                    sb.AppendLine(_keysetData.PrimaryValue.GetNormalizedString());

                    foreach (KeysetValue kp in _keysetData.KeysetValues)
                    {
                        sb.AppendLine(kp.KeywordType.ID.ToString());
                        sb.AppendLine(kp.KeywordType.Name);
                        sb.AppendLine(kp.GetNormalizedString());
                    }
                    // string.GetHashCode returns an int, which is widened to the long stored here.
                    _syncToken = sb.ToString().GetHashCode();
                }

                return _syncToken.Value;
            }
        }

        /// <summary>
        /// As an iterator, nothing runs until the caller enumerates. It yields active documents for
        /// each document type of the field application, and any ID at most once across matches,
        /// cross references and signature items.
        /// </summary>
        public IEnumerable<Document> Execute(Session session)
        {
            var fieldApplication = FieldApplication.GetFieldApplications(session).Find(FieldApplicationID);
            if (fieldApplication == null)
                throw new ArgumentNullException("No Field Application found.");

            // One set is shared by all document types, so a document that matches under two types
            // is yielded once.
            var alreadyReturnedIDs = new HashSet<long>();

            var documentQuery = new DocumentQuery(session);
            foreach (FieldDocumentType fieldDocumentType in fieldApplication.GetDocumentTypes(session))
            {
                // A single DocumentQuery is reused and reset before each document type.
                documentQuery.Clear();

                // Help resolve config mismatch between defined index fields and fieldapp field / fieldSyncKeySets:
                // Specified settings of FieldApp override settings of index assigned IQN
                if (_primaryAndSecondaryKeywordsProvided && _keywordValueDictionary.ContainsKey(fieldDocumentType.KeywordType))
                {
                    // Adds every supplied keyword, primary and secondary, to this type's query.
                    foreach (var k in _keywordValueDictionary.Values)
                    {
                        documentQuery.AddKeyword(k);
                    }
                }
                else
                {
                    // Otherwise only this document type's own keyword is searched. A type missing
                    // from the map is logged and skipped.
                    if (!_keywordValueDictionary.TryGetValue(fieldDocumentType.KeywordType, out var keyword))
                    {
                        WarningLogWriter.Write("Keyword Type '{0} ({1})' cound not be found for field application " +
                            "{2}.", fieldDocumentType.KeywordType.Name, fieldDocumentType.KeywordType.ID, fieldApplication.ID);
                        continue;
                    }

                    // A null or blank keyword skips the document type silently, without running a
                    // query.
                    if (keyword == null || keyword.IsBlank)
                        continue;

                    documentQuery.AddKeyword(keyword);
                }

                // Disable CQ:
                documentQuery.ConsumeQuery = false;
                documentQuery.AddDocumentType(fieldDocumentType.DocumentType);
                // Only active documents are returned.
                documentQuery.DocumentStatus = DocumentQuery.DocumentStatusOption.ActiveDocumentsOnly;
                using (var results = documentQuery.Execute())
                {
                    foreach (Document doc in results)
                    {
                        // HashSet.Add returns false for an ID already seen, and that is what
                        // filters out duplicates.
                        if (alreadyReturnedIDs.Add(doc.ID))
                        {
                            yield return doc;
                        }

                        // Cross references are followed even when doc itself was already returned.
                        // A new DocumentDataProvider is created for each document.
                        if (fieldDocumentType.IncludeCrossReferences)
                        {
                            var dataProvider = new DocumentDataProvider(session);
                            foreach (var cr in dataProvider.CrossReference(doc)) 
                            {
                                if (alreadyReturnedIDs.Add(cr.Document.ID))
                                {
                                    yield return cr.Document;
                                }
                            }
                        }

                        // check for signsote relationships
                        var dataAccess = Core.Signatures.SignatureDataAccessRegistry.Instance
                            .GetService()
                            .Create(session.DataSourceName);

                        // Because the yields sit inside these using blocks, the read and traverse
                        // overrides stay in effect while the caller handles each yielded signature
                        // document.
                        using (session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>()
                        {
                            DocumentPrivilege.AllowRead,
                            DocumentPrivilege.AllowTraverseRelationships
                        }))
                        {
                            foreach (var signatureInstance in
                                dataAccess.GetSignatureInstancesByDocumentForSync(doc.ID, doc.DefaultRenditionOfLatestRevision.RevisionID, doc.DefaultRenditionOfLatestRevision.FileTypeID))
                            {
                                // Signature item numbers share the ID set with document IDs, so an
                                // item already returned as a document is not fetched again.
                                if (alreadyReturnedIDs.Add(signatureInstance.sigitemnum))
                                {
                                    Document sigDoc;
                                    // override document query security since we want to include this doc in our query, only if its doc type enables sync to null dtps 
                                    using (session.Security.OverrideDocumentQuerySecurityChecks())
                                    {
                                        sigDoc = Document.FromID(session, signatureInstance.sigitemnum);
                                    }

                                    // A null result is dropped, but its ID stays in the set and is
                                    // not tried again.
                                    if (sigDoc != null)
                                    {
                                        yield return sigDoc;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        internal FieldApplicationKeywordSetData CreateFieldApplicationKeywordSetData(Session session)
        {
            var fieldApplication = FieldApplication.FromId(session, this.FieldApplicationID);
            var fieldApplicationKeyword = fieldApplication.GetKeyset(session);

            // The field application ID and sync token are always filled, including for
            // document-based queries whose token is 0.
            var fieldApplicationKeysetData = new FieldApplicationKeywordSetData()
            {
                FieldAppID = this.FieldApplicationID,
                KeysetSyncToken = this.KeysetSyncToken,
            };

            // When using document based FAK there are no key values since document is used for queries
            if (!fieldApplication.UseDocumentForQueryValues) 
            {
                // Reads the value of the configured query type from the matched keyset record, so
                // this path needs a keyset record.
                fieldApplicationKeysetData.PrimaryKeyValue = this.KeysetData.KeysetValues.Find(fieldApplicationKeyword.QueryTypeID).GetNormalizedString();
                fieldApplicationKeysetData.PrimaryKeyTypeID = fieldApplicationKeyword.QueryTypeID;

                SetSecondaryKeywords(fieldApplicationKeysetData, session);
            }

            return fieldApplicationKeysetData;
        }

        private void SetSecondaryKeywords(FieldApplicationKeywordSetData data, Session session)
        {
            // Only medical-based keysets look for a secondary key. If none is found, the secondary
            // fields keep the values they were created with.
            if (this.Keyset.MedicalBased)
            {
                var secondaryKey = GetSecondaryKeywordValue(data.PrimaryKeyTypeID, this._keysetData.KeysetValues, session.DataSourceName);
                if (secondaryKey != null)
                {
                    data.SecondaryKeyTypeID = secondaryKey.KeywordType.ID;
                    data.SecondaryKeyValue = secondaryKey.GetNormalizedString();
                }
            }
            else
            {
                // Non-medical keysets get an explicit secondary type of 0 and an empty value.
                data.SecondaryKeyTypeID = 0;
                data.SecondaryKeyValue = string.Empty;
            }
        }

        private static KeysetValue GetSecondaryKeywordValue(long primaryKeytypeID, KeysetValueList keysetValues, string dataSourceName)
        {
            // Uses the same chart metadata rule as CreateWithPrimaryAndSecondaryKey: the assigning
            // authority type of the primary type's entry selects the secondary value.
            var chartMetaData =
                ChartMetaData.GetChartMetaData(dataSourceName).FirstOrDefault(c => c.KeywordTypeID == primaryKeytypeID);

            // chartMetaData is null when the primary type has no chart metadata, and then no
            // secondary key is returned.
            if (chartMetaData != null && ChartMetaData.IsAssigningAuthorityEnabled(dataSourceName, chartMetaData.Type))
            {
                return keysetValues.Find(chartMetaData.AssigningAuthorityKeywordTypeID);
            }

            return null;
        }
    }
}
