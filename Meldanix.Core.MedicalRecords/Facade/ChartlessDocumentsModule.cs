using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Canvas;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.MedicalRecords.Interfaces;
using Meldanix.Core.MedicalRecords.Serialization;
using Meldanix.Logging;

namespace Meldanix.Core.MedicalRecords.Facade
{
    /// <summary>
    /// Facade for documents that belong to no chart: searching, filing to a chart, retyping and
    /// removing them.
    /// </summary>
    internal class ChartlessDocumentsModule : MRMModuleBase
    {

        protected override UIContextType[] AllowedDisplayColumns => new[]
                                                                    {
                                                                        UIContextType.ChartlessDocumentOrphanDocuments
                                                                    };

        internal ChartlessDocumentsModule(Session session)
          : base(session, MedicalRecordsContextType.ChartlessDocuments)
        {
        }

        /// <summary>
        /// Retrieve the display columns used to display the chartless documents in the medical records module
        /// </summary>
        /// <returns> Returns list of display types used to display the columns in the chartless documents grid view </returns>
        internal DisplayColumnList GetDisplayColumnsForChartlessDocuments()
        {
            return DisplayColumns.ChartlessDocuments;
        }

        /// <summary>
        /// Perform the chart search for chartless documents and return the result as a SearchResultsWrapper
        /// </summary>
        /// <returns> Returns the search results as a SearchResultsWrapper </returns>
        /// <param name="fields">The search parameters</param>
        internal SearchResultsWrapper<ChartList> ExecuteChartSearch(IEnumerable<SearchField> fields)
        {
            ChartList charts = new ChartlessDocumentsChartSearch(Session).GetCharts(fields, out long TotalCount);
            // Three counts are reported: the total found by the search, the count returned, and
            // the count left after the confidentiality filter.
            long SearchCount = charts.Count;

            MRMConfidentialityHelper.FilterCharts(Session, charts);

            return new SearchResultsWrapper<ChartList>(TotalCount, SearchCount, charts.Count, charts);
        }

        /// <summary>
        /// Returns all searchable chart meta data and populated meta data fields from the specified document
        /// </summary>
        /// <returns> Returns searchable chart meta data and optionally the populated fields as an ElementList </returns>
        internal Meldanix.Types.ElementList NewSearch(long docID, out ChartMetaDataList searchableMetaData)
        {
            searchableMetaData = ChartMetaData.GetSearchableChartMetaData(Session.DataSourceName, UIContextType.ChartlessDocumentOrphanDocuments);

            List<SearchField> fields = searchableMetaData.ToSearchFields(Session, UIContextType.ChartlessDocumentOrphanDocuments).ToList();
            // A docID of -1 means no document; the search fields then stay empty instead of being
            // filled from a document's keywords.
            if (docID != -1)
            {
                fields.PopulateKeywordValues(Session, docID);
            }

            return SearchField.Serialize(fields);
        }

        /// <summary>
        /// Updates the document type on the chartless document, and determines if the document
        /// is attached to the chart or not.
        /// </summary>
        /// <param name="docID">id of the document to change the doc type for</param>
        /// <param name="newDocTypeID">the new document type id to assign to the document</param>
        /// <param name="attachedToChart">true if attached to chart, false else</param>
        internal void ChangeDocType(long docID, long newDocTypeID, out bool attachedToChart)
        {
            // Throws if the user lacks the privilege, before any change is made to the document.
            CheckPrivilege(MedicalRecordsPrivilegeType.EditDocumentDocTypes);
            MedicalRecordsDocument.ChangeDocType(Session, docID, newDocTypeID, out attachedToChart);
        }

        /// <summary>
        /// Perform a search to find all orphan documents
        /// </summary>
        /// <param name="facilityID">(Optional) The facility ID to filter by</param>
        /// <param name="docTypeID">(Optional) The doc type id to filter by</param>
        /// <param name="fromDocDate">(Optional) The date to filter from</param>
        /// <param name="toDocDate">(Optional) The date to filter to</param>
        /// <returns>DocumentList that are orphan documents</returns>
        internal SearchResultsWrapper<DocumentList> GetAllOrphanDocuments(long facilityID, long docTypeID, long? fromDocDate, long? toDocDate)
        {
            DocumentList docs = OrphanDocument.GetAllOrphanDocuments(Session, facilityID, docTypeID, fromDocDate, toDocDate, out long searchResultCount);
            // totalCount is the number returned before the confidentiality filter, and
            // searchResultCount is the number the search matched.
            long totalCount = docs.Count;

            MRMConfidentialityHelper.FilterChartlessDocuments(Session, docs);

            bool orpanDocsLimitedByDeviceSetting = false;
            // More matches than returned means a device setting capped the result, so the true
            // match count is kept for the client.
            if (searchResultCount > totalCount)
            {
                orpanDocsLimitedByDeviceSetting = true;
            }

            // When nothing was capped but the filter removed documents, the match count is lowered
            // to the visible count so hidden documents are not revealed by the total.
            if (docs.Count != totalCount && !orpanDocsLimitedByDeviceSetting)
                searchResultCount = docs.Count;

            return new SearchResultsWrapper<DocumentList>(searchResultCount, totalCount, docs.Count, docs);
        }

        /// <summary>
        /// Gets initial data need to build the ChartlessDocuments screen
        /// </summary>
        /// <param name="showFacilitySelection">Whether or not the facility limiter should be shown</param>
        /// <param name="authorizedFacilities">The facilities to show in the filter</param>
        /// <returns>All document types </returns>
        internal DocumentTypeList GetChartlessDocumentsInitial(out bool showFacilitySelection, out MedicalFacilityList authorizedFacilities)
        {
            // Starts as an empty list so the out value is never null when facility selection is
            // off.
            authorizedFacilities = new MedicalFacilityList();
            showFacilitySelection = OrphanDocument.EnableChartlessDocumentsByFacilityFilter(Session);

            if (showFacilitySelection)
            {
                authorizedFacilities = OrphanDocument.GetAuthorizedFacilities(Session);
            }

            return MedicalRecordsDocumentType.GetDocumentTypes(Session);
        }

        /// <summary>
        /// Remove the chartless documents
        /// </summary>
        /// <param name="docIDs">The IDs of the chartless Document to remove</param>
        /// <param name="numRemoved">The number of documents that were actually removed</param>
        /// <returns>An ElementList of the docs that failed to remove</returns>
        internal Meldanix.Types.ElementList RemoveChartlessDocuments(long[] docIDs, out long numRemoved)
        {
            numRemoved = 0;
            Meldanix.Types.ElementList failedDocs = new Meldanix.Types.ElementList("failedDocs");
            // Each document is removed on its own; one failure is recorded and the loop goes on,
            // so a partial removal is possible. An empty array returns an empty list and zero.
            foreach (var d in docIDs)
            {
                try
                {
                    OrphanDocument.FromID(Session, d).Remove();
                    numRemoved++;
                }
                catch (Exception)
                {
                    Meldanix.Types.Element e = new Meldanix.Types.Element("ID");
                    e["ID"] = d;
                    failedDocs.Add(e);
                }
            }

            return failedDocs;
        }

        /// <summary>
        /// Assign chartless document to a selected chart
        /// </summary>
        /// <returns>An ElementList of the docs that failed to assign</returns>
        internal AssignChartlessDocumentsResult AssignChartlessDocuments(IAssignChartlessDocumentsSetupDataLoader dataLoader)
        {
            Meldanix.Types.ElementList failedDocs = new Meldanix.Types.ElementList("failedDocs");
            int numAssigned = 0;
            // A null loader or null loaded data both return an empty result with zero assigned,
            // not an error.
            if (dataLoader == null)
            {
                return new AssignChartlessDocumentsResult(failedDocs, numAssigned);
            }

            var data = dataLoader.LoadData(Session);
            if (data == null)
            {
                return new AssignChartlessDocumentsResult(failedDocs, numAssigned);
            }

            foreach (var doc in data.OrphanDocuments)
            {
                // Null entries are skipped and counted neither as assigned nor as failed.
                if (doc != null)
                {
                    bool isAssigned = false;
                    try
                    {
                        isAssigned = doc.AttachToMedicalContainers(data.Chart);
                    }
                    catch (Exception e)
                    {
                        isAssigned = false;
                        ErrorViewerWriter.WriteMessage(string.Format("A problem occurred while trying to attach document with ID [{0}]. Error: {1}", doc.ID, e));
                    }
                    finally
                    {
                        // Counting happens in finally, so each non-null document lands in exactly
                        // one place: assigned, or the failure list if attaching returned false or
                        // threw.
                        if (isAssigned)
                        {
                            numAssigned++;
                        }
                        else
                        {
                            Meldanix.Types.Element e = new Meldanix.Types.Element("ID");
                            e["ID"] = doc.ID;
                            failedDocs.Add(e);
                        }
                    }
                }
            }

            return new AssignChartlessDocumentsResult(failedDocs, numAssigned);
        }

        /// <summary>
        /// Retrieve the display columns used to successfully display the failures for the chartless documents
        /// </summary>
        /// <returns> Returns a list of display types used to display the columns in the chartless documents failure grid view </returns>
        internal DisplayColumnList GetDisplayColumnsForChartlessDocumentFailures()
        {
            return DisplayColumns.GetChartlessDocumentFailuresColumns(Session.DataSourceName);
        }
    }
}
