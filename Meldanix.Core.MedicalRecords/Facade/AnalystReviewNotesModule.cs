using Meldanix;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Meldanix.Common.Canvas;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.MedicalRecords;
using Meldanix.Types;
using Meldanix.Core.MedicalRecords.Serialization;
using Extensions = Meldanix.EnumerableUtils;
using Meldanix.Core.Healthcare;

namespace Meldanix.Core.MedicalRecords.Facade
{
    /// <summary>
    /// Provides services for Analyst Review Notes
    /// </summary>
    internal class AnalystReviewNotesModule : MRMModuleBase
    {
        #region - - - - - - Constructors - - - - - -

        /// <summary>
        /// Initializes a new instance of the <see cref="AnalystReviewNotesModule"/> class.
        /// </summary>
        /// <param name="session">The session.</param>
        internal AnalystReviewNotesModule(Session session)
            : base(session, MedicalRecordsContextType.AnalystReviewNotes)
        {
        }

        #endregion

        #region - - - - - - Properties - - - - - -
        protected override UIContextType[] AllowedDisplayColumns
        {
            get { return new UIContextType[] { UIContextType.Document }; }
        }
        #endregion

        #region - - - - - - Methods - - - - - -

        /// <summary>
        /// Get the analyst review notes columns.
        /// </summary>
        /// <returns>List of display columns</returns>
        internal DisplayColumnList GetAnalystReviewNotesColumns()
        {
            return DisplayColumns.GetAnalystReviewNotesColumns(Session.DataSourceName);
        }

        /// <summary>
        /// Gets the chart note with the specified ID.
        /// </summary>
        /// <param name="ID">The ID.</param>
        /// <returns>Chart Note</returns>
        internal ChartNote GetChartNote(long ID)
        {
            return ChartNote.GetNote(Session, ID);
        }

        /// <summary>
        /// Gets the deficiencies for the specified chart.
        /// </summary>
        /// <param name="chartID">The chart ID.</param>
        /// <returns>List of deficiencies</returns>
        internal SearchResultsWrapper<IList<IDeficiency>> GetDeficiencies(long chartID)
        {

            // With false, no new list is created when none is found.
            bool createNewListIfNull = false;
            var deficiencies = Deficiency.GetDeficienciesForAnalystReviewNotes(Session, chartID, createNewListIfNull);
            // The total is taken before confidential deficiencies are removed, so the wrapper can
            // show both counts.
            var totalResultsCount = (long)deficiencies.Count;
            MRMConfidentialityHelper.FilterDeficiencies(Session, deficiencies, ConfidentialityFilterType.Documents);

            return new SearchResultsWrapper<IList<IDeficiency>>(totalResultsCount, deficiencies.Count, deficiencies);
        }

        /// <summary>
        /// Gets new search serialized as Element
        /// </summary>
        /// <param name="searchableMetaData">The searchable meta data.</param>
        /// <returns>the meta data for new search</returns>
        internal ElementList NewSearch(out ChartMetaDataList searchableMetaData)
        {
            searchableMetaData = ChartMetaData.GetSearchableChartMetaData(Session.DataSourceName, UIContextType.AnalystReviewNotes);
            return SearchField.Serialize(searchableMetaData.ToSearchFields(Session, UIContextType.AnalystReviewNotes));
        }

        /// <summary>
        /// Gets the more charts to assign for the analyst.
        /// </summary>
        /// <param name="fields">The fields.</param>
        /// <returns>List of charts</returns>
        internal ChartList GetMoreCharts(IEnumerable<SearchField> fields)
        {
            return new AnalystReviewNotesChartSearch(Session).SearchUnassigned(fields);
        }

        /// <summary>
        /// Assigns the notes for charts.
        /// </summary>
        /// <param name="chartIDs">The chart I ds.</param>
        internal void AssignNotesForCharts(IEnumerable<long> chartIDs)
        {
            // Only unassigned review notes are picked up, so notes already held by someone else
            // keep their owner.
            foreach (ChartNote note in ChartNote.GetUnassignedAnalystReviewNotesForCharts(Session, chartIDs))
            {
                note.Assign(Session.User.ID);
            }
        }

        /// <summary>
        /// Gets the tab documents.
        /// </summary>
        /// <param name="chartID">The chart ID.</param>
        /// <param name="tabID">The tab ID.</param>
        /// <param name="navigationMode">The navigation mode.</param>
        /// <param name="newTabID">The integer of the resulting tab</param>
        /// <param name="isPatientDocsTab">Indicates if the results are from the patient documents tab.</param>
        /// <returns>List of medical records documents</returns>
        internal MedicalRecordsDocumentList GetTabDocuments(long chartID, long tabID, ChartNavigationMode navigationMode, out long newTabID, out bool isPatientDocsTab)
        {
            return UITabList.GetTabDocuments(
                    new AnalystReviewNotesContext(Session).GetChart(chartID),
                    tabID,
                    MedicalRecordsContextType.AnalystReviewNotes,
                    navigationMode,
                    out newTabID,
                    out isPatientDocsTab);
        }

        /// <summary>
        /// <para>
        /// Completes the note.
        /// </para>
        /// <para>
        /// Sets the status of note to "Cleared and Closed"
        /// </para>
        /// </summary>
        /// <param name="ID">The ID.</param>
        /// <param name="responseText">The response text.</param>
        internal void CompleteNote(long ID, string responseText)
        {
            var note = ChartNote.GetNote(Session, ID);
            note.Complete(responseText);
        }

        /// <summary>
        /// Gets the analysis review notes.
        /// </summary>
        /// <param name="confidentialChartCount">number of charts that were filtered because they were confidential</param>
        /// <returns>List of analysis review notes</returns>
        internal SearchResultsWrapper<ChartNoteList> GetAnalysisReviewNotes(out long confidentialChartCount)
        {
            var notes = ChartNote.GetAnalystReviewNotes(this.Session, Session.User.ID);
            // The total is counted before any filtering, so the wrapper reports both the raw and
            // the visible count.
            var totalResultsCount = notes.Count;
            MRMConfidentialityHelper.FilterChartNotes(Session, notes, ConfidentialityFilterType.PatientsandCharts);
            // Only charts filtered for patient or chart confidentiality are reported; the counter
            // is reset so the document pass below does not add to it.
            confidentialChartCount = notes.ConfidentialItemsFiltered;
            notes.ConfidentialItemsFiltered = 0;
            MRMConfidentialityHelper.FilterChartNotes(Session, notes, ConfidentialityFilterType.Documents);
            notes.FilterSecureTabChartNotes(Session);

            Extensions.Action(notes, n =>
            {
                // A DocumentID above 0 means the note refers to a document, so its tab is looked
                // up.
                if (n.DocumentID > 0)
                {
                    {
                        var chart = new AnalystReviewNotesContext(Session).GetChart(n.ChartID);
                        Document doc = null;
                        // The document is loaded with document query security overridden, only to
                        // read its document type for the tab lookup.
                        using (this.Session.Security.OverrideDocumentQuerySecurityChecks()) //the user may not have rights to create new searches. Override so that we get tab info on the document
                        {
                            doc = Document.FromID(this.Session, n.DocumentID);
                        }
                        var tab = chart.GetTabForDocumentType(doc.DocumentTypeID, MedicalRecordsContextType.Analysis, Session.User.ID);
                        n.TabID = tab.ID;
                        n.CanAddDeficiency = chart.CanAddDeficiency;
                    }
                }
                else
                {
                    // Clients read a TabID of -1 as a note that has no document.
                    n.TabID = -1; //default invalid ID for clients to know there's no document
                }
            });
            return new SearchResultsWrapper<ChartNoteList>(totalResultsCount, notes.Count, notes);
        }

        /// <summary>
        /// Unassigns the notes.
        /// </summary>
        /// <param name="notes">The notes.</param>
        internal void UnassignNotes(ElementList notes)
        {
            // Every element must carry an ID value that converts to Int64, or Convert throws.
            long[] identifiers = Extensions.Convert(notes, note => Convert.ToInt64(note["ID"])).ToArray();
            foreach (ChartNote note in ChartNote.GetNotes(this.Session, identifiers))
            {
                note.Unassign();
            }
        }

        /// <summary>
        /// Saves the response text.
        /// </summary>
        /// <param name="ID">The ID.</param>
        /// <param name="responseText">The response text.</param>
        internal void SaveNoteResponseText(long ID, string responseText)
        {
            var note = ChartNote.GetNote(Session, ID);
            note.ResponseText = responseText;
            note.Update();
        }

        #endregion
    }
}
