using Meldanix;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Core.MedicalRecords.Interfaces;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords;
using Meldanix.Logging;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Wraps one chartlessdocs row, which marks a document as not yet filed to any chart, together
    /// with the document's item data; Session must be set before any instance method that queries
    /// or saves is called.
    /// </summary>
    public class OrphanDocument : CoreDataObjectContainerSessionBased<FenteLor.chartlessdocs>, IOrphanDocument
    {
        //Underlying item dataobject for the orphan document
        private FenteLor.itemdata _itemdata;
        /// <summary>
        /// Creates an empty OrphanDocument
        /// </summary>
        public OrphanDocument() : base() { }

        /// <summary>
        /// Creates an OrphanDocument with a corresponding item dataobject
        /// </summary>
        /// <param name="session">Current session object</param>
        /// <param name="cd">chartlessdocs dataobject</param>
        /// <param name="it">item dataobject</param>
        public OrphanDocument(Session session, FenteLor.chartlessdocs cd, FenteLor.itemdata it)
            : base(cd)
        {
            Session = session;
            _itemdata = it;
        }

        /// <summary>
        /// Gets the ID of the Orphan Document
        /// </summary>
        public long ID
        {
            // The chartlessdocs row is keyed by the document's item number, so this ID is also the
            // document ID used by Document.FromID and the security overrides.
            get { return dataObject.itemnum; }
        }

        /// <summary>
        /// Gets the ID of the document's master patient index
        /// </summary>
        public long MasterPatientIndexID
        {
            get { return dataObject.mpinum; }
        }

        /// <summary>
        /// Gets the ID of the medical record associated with the document
        /// </summary>
        public long MedicalRecordID
        {
            get { return dataObject.mrnum; }
        }

        /// <summary>
        /// Gets the name of the document
        /// </summary>
        public string Name
        {
            // Item data is optional; with none, Name is null and DocumentTypeID is -1, so callers
            // must treat -1 as "unknown type" rather than a real type ID.
            get { return (_itemdata != null ? _itemdata.itemname : null); }
        }

        /// <summary>
        /// Gets the document type of the document
        /// </summary>
        public long DocumentTypeID
        {
            get { return (_itemdata != null ? _itemdata.itemtypenum : -1); }
        }

        /// <summary>
        /// Returns the orphan document represented by the document ID.
        /// </summary>
        /// <param name="session">Current session object</param>
        /// <param name="documentID">ID of the document</param>
        /// <returns>The orphan document represented by the document ID.</returns>
        public static IOrphanDocument FromID(Session session, long documentID)
        {
            // The privilege check runs before any data is read, so a caller without
            // ViewChartlessDocument gets the exception and nothing is loaded.
            Privilege.CheckPrivilege(session, MedicalRecordsPrivilegeType.ViewChartlessDocument);
            DataAccess dataAccess = new DataAccess(session);
            IOrphanDocument orphanDoc = dataAccess.GetChartlessDocument(documentID);
            // Each returned document gets a view override registered on the session, so the caller
            // can open it even when normal document privileges would block it; the override is
            // kept in the session's list, not disposed here.
            IDisposable RestrictedOverride = session.Security.OverrideDocumentPrivilegeChecks(orphanDoc.ID, DocumentPrivilege.ViewDocument);
            session.Security.AddKeyToSecurityMapList(RestrictedOverride);
            return orphanDoc;
        }

        /// <summary>
        /// Gets all orphan Documents in OnBase which are marked by the ChartlessDocs table
        /// and match the search criteria.
        /// </summary>
        /// <param name="session">Current session object</param>
        /// <returns>A list of orphan documents.</returns>
        public static Meldanix.Core.DocumentList GetAllChartlessDocuments(Session session)
        {
            Privilege.CheckPrivilege(session, MedicalRecordsPrivilegeType.ViewChartlessDocument);
            // An empty constraint set applies no filters beyond the chartless element and the
            // sort, and this overload does not cap results at the search limit.
            return GetOrphanDocuments(session, emptyConstraints);
        }

        /// <summary>
        /// Gets a count of all chartless documents
        /// </summary>
        /// <param name="session">Current session object</param>
        /// <returns>The count of chartless documents</returns>
        public static long GetAllChartlessDocumentCount(Session session)
        {
            Privilege.CheckPrivilege(session, MedicalRecordsPrivilegeType.ViewChartlessDocument);
            // Counts with the same empty constraints as GetAllChartlessDocuments, so the count
            // matches the full unfiltered list.
            DocumentQueryBuilder builder = new DocumentQueryBuilder(session, emptyConstraints);
            return builder.Query.ExecuteCount();
        }

        /// <summary>
        /// Indicates whether the chartless document list can use the facility filter chart metadata
        /// </summary>
        /// <param name="session">Current session object</param>
        /// <returns>True if the list filter is enabled, false o.w.</returns>
        /// <remarks>This is a temporary method to preserve backwards compatibility between
        /// the chartless document viewer and the new filter facility tag keyword.</remarks>
        internal static bool EnableChartlessDocumentsByFacilityFilter(Session session)
        {
            MedicalSystemSettings settings = MedicalSystemSettings.GetMedicalSystemSettings(session.DataSourceName);
            // Both conditions must hold: the facility metadata must map to a keyword type (ID
            // above zero) and the system setting must be on; if either is missing, filtering by
            // facility is off.
            return ChartMetaData.GetChartMetaData(session.DataSourceName)[ChartMetaDataType.ChartlessDocumentsFacility].KeywordTypeID > 0 &&
                settings.FilterChartlessDocumentsByFacility;
        }

        /// <summary>
        /// Returns a list of facilities with values to be used as filters when listing chartless documents.
        /// Contains values for "All", "Unknown" AND any facility the full facility list which is in the user's 
        /// assigned middle tier group.
        /// </summary>
        /// <param name="session">Current session object</param>
        /// <returns>Returns a list of facilities with values to be used as filters when listing chartless documents.
        /// Contains values for "All", "Unknown" AND any facility the full facility list which is in the user's 
        /// assigned middle tier group.</returns>
        /// <remarks>This is a temporary method to preserve backwards compatibility between
        /// the chartless document viewer and the new filter facility tag keyword.</remarks>
        internal static MedicalFacilityList GetAuthorizedFacilities(Session session)
        {
            MedicalFacilityList list = new MedicalFacilityList();
            // The two pseudo-entries -2 ("All") and -1 ("Unknown") come first; they match the
            // special cases handled by the facility filter switch in DocumentQueryBuilder, so
            // these IDs must stay in step with it.
            list.AddRange(
                new MedicalFacility[]
                {
                    new MedicalFacility { ID = -2, Name = Meldanix.Localization.Strings.GetString("STR_RC_ALL") },
                    new MedicalFacility { ID = -1, Name = Meldanix.Localization.Strings.GetString("STR_RC_UNKNOWN") }
                });
            list.AddRange(MedicalFacility.GetAuthorizedFacilities(session));
            return list;
        }

        /// <summary>
        /// Gets all orphan Documents in OnBase which are marked by the ChartlessDocs table
        /// and match the search criteria.
        /// </summary>
        /// <param name="session">Current session object</param>
        /// <param name="facilityID">Facility ID to filter on - required in a custom search</param>
        /// <param name="docTypeID">DocumentType ID to filter on - optional in a custom search</param>
        /// <param name="fromDocDate">Date criteria - optional in a custom search</param>
        /// <param name="toDocDate">Date criteria - optional in a custom search</param>
        /// <param name="actualResultsCount">returns an out variable indicating the number of total
        /// results if all records were returned from the database</param>
        /// <returns>A list of orphan documents.</returns>
        internal static Meldanix.Core.DocumentList GetAllOrphanDocuments(Session session, long facilityID, long docTypeID,
                                                                       long? fromDocDate, long? toDocDate,
                                out long actualResultsCount)
        {
            Dictionary<ChartlessDocumentSearchField, string> constraints = new Dictionary<ChartlessDocumentSearchField,string>();

            //If we pass in a negative value, then that means the facility filter keyword
            //value was the driver for this query, else it was the facility keyword itself
            if (facilityID <= 0)
            {
                constraints.Add(ChartlessDocumentSearchField.FacilityFilterID, facilityID.ToString());
            }
            else
            {
                constraints.Add(ChartlessDocumentSearchField.FacilityID, facilityID.ToString());
            }

            // A docTypeID of zero or less means "any type", so no constraint is added.
            if (docTypeID > 0)
            {
                constraints.Add(ChartlessDocumentSearchField.DocumentTypeID, docTypeID.ToString());
            }

            if (fromDocDate != null)
            {
                // Dates are passed as epoch-time longs in string form; DocumentQueryBuilder parses
                // them back with long.Parse and maps the null-time value to an open bound.
                constraints.Add(ChartlessDocumentSearchField.DocumentDateFirst, fromDocDate.Value.ToString());
            }

            if (toDocDate != null)
            {
                constraints.Add(ChartlessDocumentSearchField.DocumentDateLast, toDocDate.Value.ToString());
            }

            // Goes through the capped overload, so the list stops at MaxChartSearchResultLimit
            // while actualResultsCount reports the full match count.
            return GetOrphanDocuments(session, constraints, out actualResultsCount);
        }

        /// <summary>
        /// Retrieves a list of orphan documents matching the constraints provided
        /// </summary>
        /// <param name="session">Current session object</param>
        /// <param name="constraints">Key/Value pairs containing search field names and values</param>
        /// <returns>The documents found with the given constraints</returns>
        public static Meldanix.Core.DocumentList GetOrphanDocuments(Session session, Dictionary<ChartlessDocumentSearchField, string> constraints)
        {
            //Create new list of documents
            DocumentList documents = new DocumentList();
            
            //Execute the query
            DocumentQueryBuilder builder = new DocumentQueryBuilder(session, constraints);
            // Disposing the results closes the underlying query cursor; every document read is
            // given a view override registered on the session.
            using (DocumentResults results = (DocumentResults)builder.Query.Execute())
            {
                while (results.MoveNext())
                {
                    //Add each document to the list
                    documents.Add(results.Current);
                    IDisposable RestrictedOverride = session.Security.OverrideDocumentPrivilegeChecks(results.Current.ID, DocumentPrivilege.ViewDocument);
                    session.Security.AddKeyToSecurityMapList(RestrictedOverride);
                }
            }
            
            //Return list of documents
            return documents;
        }

        /// <summary>
        /// Retrieves a list of orphan documents matching the constraints provided and the count of total
        /// records possibly returned if the search weren't limted by the max search results setting.
        /// </summary>
        /// <param name="session">Current session object</param>
        /// <param name="constraints">Key/Value pairs containing search field names and values</param>
        /// <param name="actualResultsCount">returns an out variable indicating the number of total
        /// results if all records were returned from the database</param>
        /// <returns>The documents found with the given constraints</returns>
        public static Meldanix.Core.DocumentList GetOrphanDocuments(Session session, Dictionary<ChartlessDocumentSearchField, string> constraints,
                                                            out long actualResultsCount)
        {
            DocumentQueryBuilder builder = new DocumentQueryBuilder(session, constraints);
            // The count runs as its own query before the capped read, so actualResultsCount can
            // exceed documents.Count; for example, 500 matches with a limit of 200 returns 200
            // documents and a count of 500.
            actualResultsCount = builder.Query.ExecuteCount();

            DocumentList documents = new DocumentList();
            // A second builder is created for the read because the first one's query has already
            // been used for ExecuteCount.
            DocumentQueryBuilder innerBuilder = new DocumentQueryBuilder(session, constraints);
            long maxResults = Core.Healthcare.MedicalSystemSettings.GetMedicalSystemSettings(session.DataSourceName).MaxChartSearchResultLimit;
            using (DocumentResults results = (DocumentResults)innerBuilder.Query.Execute())
            {
                while (results.MoveNext())
                {
                    documents.Add(results.Current);
                    IDisposable RestrictedOverride = session.Security.OverrideDocumentPrivilegeChecks(results.Current.ID, DocumentPrivilege.ViewDocument);
                    session.Security.AddKeyToSecurityMapList(RestrictedOverride);
                    // Checked after the add, so the list holds exactly maxResults items when there
                    // are at least that many matches; a limit of zero or less still returns one
                    // document.
                    if (documents.Count >= maxResults)
                    {
                        break;
                    }
                }
            }

            return documents;
        }

        /// <summary>
        /// Reindexes and attaches an Orphan Document to a Patient's Chart.  
        /// Scans the Document for keywords for the Document Type.
        /// </summary>
        /// <param name="chart">The chart to carry over to the Document Keywords</param>
        /// <returns>true if the document was successfully attached, false o.w.</returns>
        public bool AttachToMedicalContainers(Chart chart)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(chart, "chart");
            Document document;

            // Query security is suspended only while the document is loaded, so an orphan the user
            // cannot normally query can still be found; later steps use the user's own privileges.
            using (Session.Security.OverrideDocumentQuerySecurityChecks())
            {
                document = Document.FromID(Session, this.ID);
            }
            if (document == null)
            {
                // ThrowOptional may not throw under some failure options; if it returns, document
                // is still null and the next line will throw a NullReferenceException.
                Meldanix.Common.Core.CommonCoreGuard.ThrowOptional(
                    new DocumentNotFoundException(
                    String.Format("Document with ID: [{0}] was not found.", this.ID)), FailureOptions.TreatReadOnly);
            }

            // Reindex rights are checked against the document's actual type before any keyword is
            // changed, so a refused user leaves the document untouched.
            if (!User.GetDocumentTypePrivileges(Session, DocumentPrivilege.CanReindexDocument, document.DocumentTypeID))
            {
                throw new SessionDoesNotHaveRightsException("User " + Session.User.DisplayName + " does not have permission to reindex documents");
            }

            // Only keywords are rewritten and the document reindexed here; autoCompleteDeficiency
            // and createChartXItemData are not called on this path.
            return updateDocumentKeywords(chart, document);
        }

        /// <summary>
        /// Removes the orphan document from View Chartless Documents
        /// </summary>
        public void Remove()
        {
            DataAccess dataAccess = new DataAccess(Session);
            dataAccess.Delete(this);
        }

        private void autoCompleteDeficiency(Chart chart, Document document)
        {
            ChartDeficiency.AutoCompleteDeficiencies(chart, document);
            DeficiencyTransactionLog transactionLog = new DeficiencyTransactionLog(chart, DeficiencyTransactionLogAction.IndexedChartlessDocument);
            transactionLog.DocumentID = this.ID;
            transactionLog.Save();
        }

        private void createChartXItemData(Chart chart)
        {
            ChartXItemData chartItem = new ChartXItemData();
            chartItem.ChartID = chart.ID;
            chartItem.DocumentID = this.ID;
            // The two modes are opposites: outside MRMS, analysis is not needed and coding starts
            // incomplete; under MRMS, analysis starts incomplete and coding is not needed.
            if (chart.MRControlSys.IsNotMRMS())
            {
                chartItem.AnalysisStatus = ChartXItemDataAnalysisStatus.Unnecessary;
                chartItem.CodingStatus = ChartXItemDataCodingStatus.Incomplete;
            }
            else
            {
                chartItem.AnalysisStatus = ChartXItemDataAnalysisStatus.Incomplete;
                chartItem.CodingStatus = ChartXItemDataCodingStatus.Unnecessary;
            }
            chartItem.CurrentPage = 0;
            // The type is read again from the stored document rather than from _itemdata, so it
            // reflects any reindex that changed the type.
            chartItem.DocumentTypeID = MedicalRecordsDocument.GetDocument(this.Session, this.ID).DocumentTypeID;
            chartItem.Session = this.Session;
            chartItem.Save();
        }

        private bool updateDocumentKeywords(Chart chart, Document document)
        {
            // Any failure outside the per-keyword handlers is logged and reported as false, so
            // callers must check the return value; keyword changes stored before the failure are
            // not rolled back.
            try
            {
                //Get a dictionary of the chart metadata that can be mapped to KeywordTypes
                Dictionary<KeywordType, string> chartMetaDataMapping = ChartMetaData.GetChartMetaDataKeywordTypeColumnNamesForDocument(this.Session.DataSourceName, document.DocumentTypeID);
                //Get a KeywordTypeList for those chart metadata mapping.
                KeywordTypeList mappedChartMetaDataKeywordTypes = new KeywordTypeList();
                mappedChartMetaDataKeywordTypes.AddRange(chartMetaDataMapping.Keys);

                //Step 1, Update mapped keywords from chart metadata
                // We could check every keyword here for bin, patient demographics etc, but we will first
                // only look at the configured templated specific keywords.
                if (!User.GetDocumentTypePrivileges(Session, DocumentPrivilege.CanSeeRestrictedDocumentTypeKeywords, document.DocumentTypeID))
                {
                    foreach (var keywordType in mappedChartMetaDataKeywordTypes)
                    {
                        if (keywordType.IsReadOnly(document.DocumentType) ||
                            keywordType.IsHidden(document.DocumentType))
                        {
                            Meldanix.Common.Core.CommonCoreGuard.ThrowOptional(
                                new KeywordAccessException(
                                    string.Format(
                                    "Error when attaching Document: [{0}] to chart: [{1}]. " + 
                                    "The session does not have privileges to restricted keywords. The keyword type mapped to chart metadata with " +
                                    "ID: [{2}] is configured as a restricted keyword on this document type with ID: [{3}].",
                                    document.ID, chart.ChartIDNumber, keywordType.ID, document.DocumentTypeID)),
                                FailureOptions.TreatReadOnly);
                        }
                    }
                }

                var existingKeywordTypes = new List<KeywordType>();
                ChartMetaDataList chartMetaData = ChartMetaData.GetChartMetaData(this.Session.DataSourceName);
                // Loop through all document keywords with a mapped keywordTypes
                foreach (Keyword documentKeyword in document.GetKeywordsOfType(mappedChartMetaDataKeywordTypes))
                {
                    string columnName = string.Empty;
                    string columnValue = string.Empty;
                    // Each keyword is handled on its own; a failure is logged and the loop goes
                    // on, so one bad mapping does not stop the other keywords from being written.
                    try
                    {
                        columnName = chartMetaDataMapping[documentKeyword.KeywordType];

                        ChartMetaData currentChartMetaData = chartMetaData.GetMetaDataForKeywordType(documentKeyword.KeywordType.ID);
                        // Keyword types with no direct chart metadata fall back to the
                        // assigning-authority value of the linked MRN, MPI or chart number.
                        if (currentChartMetaData != null)
                        {
                            columnValue = currentChartMetaData.GetChartMetadataKeywordValue(Session, chart.GetColumnValue(columnName));
                        }
                        else
                        {
                            // We don't have a match based on the chart metadata left the assigning authority value to
                            // fall back to.
                            columnValue = getKeywordValueForAAKeywordType(documentKeyword.KeywordType.ID, chartMetaData, chart);
                        }

                        // A null value leaves the keyword's existing value in place instead of
                        // clearing it.
                        if (columnValue != null)
                        {
                            documentKeyword.SetLocalizedString(columnValue);
                        }

                        // Records which mapped types the document already carries, so the next
                        // loop only adds types that are missing, and each at most once.
                        if (!existingKeywordTypes.Contains(documentKeyword.KeywordType))
                        {
                            existingKeywordTypes.Add(documentKeyword.KeywordType);
                        }
                    }
                    catch (Exception ex)
                    {
                        if (documentKeyword != null && documentKeyword.KeywordType != null)
                        {
                            ErrorViewerWriter.WriteMessage("Error Updating Document Keyword KWId:{0} ColumnName:{1} Value:{2} ItemNum:{3}",
                                documentKeyword.KeywordType.ID,
                                columnName,
                                columnValue,
                                document.ID);
                        }
                        ErrorViewerWriter.Write(ex);
                    }
                }


                // Mapped keyword types that are missing from the document are added from the
                // chart, so after the attach every mapped type with a value is on the document.
                IEnumerable<KeywordType> keywordTypesNotOnOrphan = mappedChartMetaDataKeywordTypes.Where<Meldanix.Common.Core.Keywords.KeywordType>(keywordType => !existingKeywordTypes.Contains(keywordType));
                // Loop through all mapped keyword types that where not found on the document and add them.
                foreach (KeywordType keywordType in keywordTypesNotOnOrphan)
                {
                    Keyword keyword = null;
                    string columnName = string.Empty;
                    string columnValue = string.Empty;
                    try
                    {
                        // Since these are already created on the chart we need to actually create the keyword type in
                        // the metadata
                        ChartMetaData currentChartMetaData = chartMetaData.GetMetaDataForKeywordType(keywordType.ID);
                        columnName = chartMetaDataMapping[keywordType];
                        columnValue = chart.GetColumnValue(columnName);

                        // An empty chart column or a type with no direct metadata falls back to
                        // the assigning-authority value, with its metadata also switched to the
                        // assigning-authority entry.
                        if (columnValue.IsNullOrEmpty() || currentChartMetaData == null)
                        {
                            // Could fall back to assigning authority
                            columnValue = getKeywordValueForAAKeywordType(keywordType.ID, chartMetaData, chart);
                            currentChartMetaData = chartMetaData.GetAssigningAuthorityMetaDataForKeywordType(keywordType.ID);
                        }

                        // A keyword is added only when both a value and its metadata exist;
                        // otherwise the type stays off the document without an error.
                        if (columnValue.IsNotNullOrEmpty() && currentChartMetaData != null)
                        {
                            keyword = KeywordType.CreateKeyword(Session, keywordType, columnValue);
                            if (keyword != null)
                            {
                                document.AddKeyword(keyword);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // keyword is still null if the failure happened before CreateKeyword, so
                        // this message is only logged for failures after the keyword was built.
                        if (keyword != null && keyword.KeywordType != null)
                        {

                            ErrorViewerWriter.WriteMessage("Error Adding Keyword to document KW KWId:{0} ColumnName:{1} Value:{2}",
                                keyword.KeywordType.ID,
                                columnName,
                                columnValue);
                        }
                        ErrorViewerWriter.Write(ex);
                    }
                }

                //Step 4, store them keywords!
                document.StoreKeywords();

                //Step 5, Auto Name
                document.AutoName();

                // Keywords are stored and the document auto-named before the reindex, so the
                // reindex works from the updated values and name.
                StorageProvider provider = new StorageProvider(this.Session);
                DocumentStorageProperties results = new DocumentStorageProperties();
                results.DocumentProperties.Document = document;
                results.DocumentProperties.DocumentType = document.DocumentType;
                provider.ReindexDocument(results);

                return true; //No Exceptions? Success!
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.WriteMessage("Unknown Error updating document keywords");
                ErrorViewerWriter.Write(ex);
                return false;
            }
        }

        private string getKeywordValueForAAKeywordType(long keywordTypeID, ChartMetaDataList chartMetaData, Chart chart)
        {
            ChartMetaData metaData = chartMetaData.GetAssigningAuthorityMetaDataForKeywordType(keywordTypeID);
            // Returns null unless the metadata exists and uses assigning authority; callers treat
            // null as "leave the keyword unchanged" or "don't add it".
            if (metaData != null &&
                metaData.UsesAssigningAuthority)
            {
                if (metaData.Type == ChartMetaDataType.MRN)
                {
                    return chart.MedicalRecord.AssigningAuthorityCode;
                }
                else if (metaData.Type == ChartMetaDataType.MasterPatientIndex)
                {
                    return MasterPatientIndex.FromID(this.Session, chart.MPIID).MasterPatientIndexAssigningAuthority;
                }
                else if (metaData.Type == ChartMetaDataType.ChartNumber)
                {
                    return chart.ChartAssigningAuthority;
                }
            }

            return null;
        }

        #region Private

        /// <summary>
        /// Shared and never changed, so every unfiltered query uses the same empty constraint set;
        /// adding to it would change every later unfiltered call.
        /// </summary>
        private static Dictionary<ChartlessDocumentSearchField, string> emptyConstraints = new Dictionary<ChartlessDocumentSearchField, string>();

        #endregion
    }
}
