using Meldanix;
using Meldanix.Common.Core.Keywords;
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
using Meldanix.Common.Core.API;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Facade.Common;
using Meldanix.Core.Notifications;
using Meldanix.Localization;
using Meldanix.Logging;
using Meldanix.Types;
using Meldanix.Workflow;
using Microsoft.Extensions.Logging;

namespace Meldanix.Core.MedicalRecords.Facade
{
    /// <summary>
    /// A module of functionality intended to be exposed to the canvas clients.
    /// </summary>
    internal partial class CommonModule : MRMModuleBase
    {
        private DeficiencyListActions _deficiencyListActions;
        private CombinedViewSearchActions _combinedViewSearchActions;
        private StagedDeficiencyListActions _stagedDeficiencyListActions;

        internal CommonModule( Session session )
            : base(session, Array.Empty<MedicalRecordsContextType>())
        {
        }

        /// <summary>
        /// DeficiencyListActions encapsulates a number of similar module functions that perform the same functionality
        /// but in a different context.  This includes the Missing tab, Discrepancy tab, and Deficiency Notifier
        /// </summary>
        internal DeficiencyListActions DeficiencyListActions
        {
            get
            {
                if(_deficiencyListActions == null)
                {
                    _deficiencyListActions = new DeficiencyListActions(Session);
                }
                return _deficiencyListActions;
            }
        }

        /// <summary>
        /// CombinedViewSearchActions encapsulates a number of functions related to searching for
        /// and retrieving documents from the Combined View
        /// </summary>
        internal CombinedViewSearchActions CombinedViewSearchActions
        {
            get
            {
                if (_combinedViewSearchActions == null)
                {
                    _combinedViewSearchActions = new CombinedViewSearchActions(Session);
                }
                return _combinedViewSearchActions;
            }
        }

        /// <summary>
        /// StagedDeficiencyListActions encapsulates a number of functions related to
        /// retrieving and modifying staged document deficiencies
        /// </summary>
        internal StagedDeficiencyListActions StagedDeficiencyListActions
        {
            get
            {
                if (_stagedDeficiencyListActions == null)
                {
                    _stagedDeficiencyListActions = new StagedDeficiencyListActions(Session);
                }
                return _stagedDeficiencyListActions;
            }
        }

        protected override UIContextType[] AllowedDisplayColumns
        {
            get
            {
                return new[] {UIContextType.DeficiencyNotifier};
            }
        }

        /// <summary>
        /// Get the tab list and first tab for a chart
        /// </summary>
        /// <param name="chartId">Specifies an ID of a chart</param>
        /// <param name="reviewQueueID">Specifies a review queue ID of a chart</param>
        /// <param name="contextType">Specifies the context the UI Tabs should be</param>
        /// <param name="selectedTab">outputs the selected tab</param>
        /// <returns>UITabList</returns>
        internal UITabList GetInitialChartTabs( long chartId, long reviewQueueID, MedicalRecordsContextType contextType, out UITab selectedTab )
        {
            switch(contextType)
            {
                //entrypoints which use their own single specific privilege
                case MedicalRecordsContextType.CodingDeficiency:
                case MedicalRecordsContextType.MissingTabDeficiency:
                case MedicalRecordsContextType.DiscrepancyTabDeficiency:
                case MedicalRecordsContextType.ReferenceChrono:
                case MedicalRecordsContextType.ReferenceHunter:
                case MedicalRecordsContextType.ReferenceRecent:
                case MedicalRecordsContextType.Release:
                case MedicalRecordsContextType.ViewOnly:
                    CheckPrivilegeForContext(contextType);
                    break;

                //entrypoint which uses the ALL specific privilege
                case MedicalRecordsContextType.Update:
                    CheckClientPrivilege( ClientPrivilege.ALL );
                    break;

                default:
                    throw new Exception( Strings.GetString( "STR_RC_INSUFFICIENTPRIVILEGES" ) );
            }

            Chart medrecChart = MedicalRecordsContext.GetContext( Session, contextType ).GetChart( chartId );
            UITabList tabList = UITabList.GetViewableTabs( medrecChart, contextType, reviewQueueID ); //this passes the review queue id, which the tab display would syncronize on

            if( !tabList.DoesChartHaveZeroDocuments )
            {
                //we don't call this when all the docs are partindex, thus the missing charts
                medrecChart.GrantDocViewToChartDocs();
            }
            //depending on how it's configured, the starting tab could have a different list of docs.
            selectedTab = tabList.GetDefaultSelectedTab( medrecChart, contextType );
            //Log that the chart was retrieved in the given context.
            Session.LogTransaction( chartId, DeficiencyTransactionLogAction.RetrievedChart );

            return tabList;
        }

        /// <summary>
        /// Change the chart ownership to a new coding queue and storage status
        /// </summary>
        /// <param name="chartID">Specifies an ID of a chart</param>
        /// <param name="contextType">Specifies an (editable) context for the queue it's put into</param>
        internal void TransitionToCoding(long chartID, MedicalRecordsContextType contextType )
        {
            CheckPrivilegeForContext( MedicalRecordsContextType.ReferenceHunter );

            Chart chart = MedicalRecordsContext.GetContext( Session, contextType ).GetChart( chartID );

            chart.ForceChartCoding();
        }

        /// <summary>
        /// Change the chart ownership back to analysis if needed.
        /// </summary>
        /// <param name="chartID">Specifies an ID of a chart</param>
        /// <param name="contextType">Specifies an (editable) context for the queue it's put into</param>
        internal void TransitionToAnalysis(long chartID, MedicalRecordsContextType contextType)
        {
            if (!MedicalSystemSettings.GetMedicalSystemSettings( Session.DataSourceName ).UseDeficiencyBasedReanalysis)
            {
                throw new Exception( Strings.GetString( "STR_RC_CONFIGERROR" ) );
            }

            CheckPrivilegeForContext( MedicalRecordsContextType.ReanalysisReview );

            Chart chart = MedicalRecordsContext.GetContext( Session, contextType ).GetChart( chartID );

            chart.TransitionChartToAnalysis();
        }

        /// <summary>
        /// Transitions a chart back to the analysis or queue state it previously held depeding
        /// on configuration.
        /// </summary>
        /// <param name="chartID">Specifies an ID of a chart</param>
        /// <param name="contextType">Specifies an (editable) context for the queue it's put into</param>
        internal void TransitionToReanalysis(long chartID, MedicalRecordsContextType contextType)
        {
            if (MedicalSystemSettings.GetMedicalSystemSettings( Session.DataSourceName ).UseDeficiencyBasedReanalysis)
            {
                throw new Exception( Strings.GetString( "STR_RC_CONFIGERROR" ) );
            }

            CheckPrivilegeForContext( MedicalRecordsContextType.ReanalysisReview );

            Chart chart = MedicalRecordsContext.GetContext( Session, contextType ).GetChart( chartID );

            chart.ForceChartReanalysis();
        }

        /// <summary>
        /// Given chart and document ids, flag the document as viewed for the active user
        /// </summary>
        /// <param name="chartID">Specifies an ID of a chart</param>
        /// <param name="docID">Specifies an ID of a specific Medical Records Document</param>
        internal void MarkDocumentViewed( long chartID, long docID )
        {
            CheckPrivilegeForContext( MedicalRecordsContextType.Analysis, MedicalRecordsContextType.Hunter );

            Chart chart = Chart.GetChart(Session, MedicalRecordsPrivilegeType.ChartView, chartID);

            if (chart != null)
            {
                chart.DoChartItemViewed(docID);
            }
        }

        /// <summary>
        /// Return a list of documents meant to be exported for a given chart and template. The list is a keyvalue type, with only
        /// a few columns
        /// </summary>
        /// <param name="templateID">Specifies an ID of a print template</param>
        /// <param name="chartID">Specifies an ID of a chart</param>
        /// <param name="reviewQueueID">Specifies a review queue ID of a chart</param>
        /// <param name="contextType">Specifies an context for the queue it's put into</param>
        internal MedicalRecordsDocumentList GetPrintTemplateDocsKeyValue(long templateID, long chartID, long reviewQueueID, MedicalRecordsContextType contextType )
        {
            CheckPrivilege( MedicalRecordsPrivilegeType.PrintTemplate );

            Chart chart = MedicalRecordsContext.GetContext( Session, contextType ).GetChart( chartID );

            MedicalRecordsDocumentList printDocs = chart.GetPrintTemplateChartDocuments(templateID, chart.UIPreferenceID);

            // Remove non-print docs that haven't been reviewed in review queue filtering
            if( contextType == MedicalRecordsContextType.ReviewQueue )
            {
                printDocs.FilterReviewQueue(Session, reviewQueueID);
            }

            if( printDocs.Count > 0 )
            {
                Session.LogTransaction( chartID, DeficiencyTransactionLogAction.ExportedTemplateDoc, templateID );
            }

            return printDocs;
        }

        internal Chart GetChartName( long chartID )
        {
            //Hack: use the TreeView Privilege
            CheckPrivilege( MedicalRecordsPrivilegeType.TreeView );
            return Chart.FromId( Session, chartID );
        }

        /// <summary>
        /// Return a list of documents meant to print for a given chart. The list is a keyvalue type, with only
        /// a few columns
        /// </summary>
        /// <param name="chartID">Specifies an ID of a chart</param>
        /// <param name="reviewQueueID">Specifies a review queue ID of a chart</param>
        /// <param name="contextType">Specifies an context for the queue it's put into</param>
        internal MedicalRecordsDocumentList GetChartDocumentsKeyValue(long chartID, long reviewQueueID, MedicalRecordsContextType contextType)
        {
            CheckPrivilege( MedicalRecordsPrivilegeType.PrintTemplate );
            Chart chart = MedicalRecordsContext.GetContext( Session, contextType ).GetChart( chartID );

            MedicalRecordsDocumentList printDocs = chart.GetDocuments();
            printDocs = printDocs.GetAuthorizedDocuments( Session, Session.User.ID, chart.UIPreferenceID );

            // Remove non-print docs that haven't been reviewed in review queue filtering
            if (contextType == MedicalRecordsContextType.ReviewQueue)
            {
                printDocs.FilterReviewQueue(Session, reviewQueueID);
            }

            if( printDocs.Count > 0 )
            {
                Session.LogTransaction( chartID, DeficiencyTransactionLogAction.ExportedPDFDoc );
            }

            return printDocs;
        }

        /// <summary>
        /// Return a Physician
        /// </summary>
        internal Physician GetPhysicianForCompletion()
        {
            CheckPrivilegeForContext( MedicalRecordsContextType.ElectronicDictation );
            return Physician.FromID( Session, Session.User.ID, true );
        }

        /// <summary>
        /// Return a Physician
        /// </summary>
        internal Physician GetPhysicianForCompletions()
        {
            CheckPrivilegeForContext( MedicalRecordsContextType.ElectronicDictation, MedicalRecordsContextType.ResidentSignature );
            return Physician.FromID( Session, Session.User.ID, true );
        }

        /// <summary>
        /// Return PhysicianList for Proxying
        /// </summary>
        internal PhysicianList GetPhysicansForProxying()
        {
            CheckPrivilegeForContext( MedicalRecordsContextType.ElectronicDictation, MedicalRecordsContextType.ResidentSignature );
            return Physician.GetProvidersForProxy( Session, Session.User.ID );
        }

        /// <summary>
        /// Cause the MRM session to stop maintaining the lock on the deficiency it included.
        /// </summary>
        /// <param name="deficiencyID"></param>
        internal void CancelTranscriptionEdit(long deficiencyID)
        {
            CheckPrivilegeForContext(MedicalRecordsContextType.ElectronicDictation, MedicalRecordsContextType.ResidentSignature);
            DocumentDeficiency deficiency = DocumentDeficiency.GetDeficiency(Session, deficiencyID);

            Transcription transcription = Transcription.FromDeficiency(Session, deficiency);
            transcription.CancelChanges();
        }

        internal void VerifyPINPrivileges()
        {
            CheckPrivilegeForContext( MedicalRecordsContextType.ElectronicDictation, MedicalRecordsContextType.ResidentSignature );
        }

        /// <summary>
        /// Return the metadata display columns for analysis
        /// </summary>
        internal DisplayColumnList GetDisplayColumnsListForAnalysis()
        {
            CheckPrivilegeForContext( MedicalRecordsContextType.Analysis, MedicalRecordsContextType.Hunter );

            return DisplayColumns.GetMetaDataDisplayColumns(UIContextType.AnalysisView, Session.DataSourceName);
        }

        /// <summary>
        /// Update message and save dictation job id
        /// </summary>
        /// <param name="deficiencyID">Deficiency ID</param>
        /// <param name="deficiencyType">Type of deficiency</param>
        /// <param name="message">The deficiency message to save</param>
        /// <param name="dictationJobID">The dictation job ID to save</param>
        internal void AutosaveCurrentDeficiency(long deficiencyID, DeficiencyType deficiencyType, string message, string dictationJobID )
        {
            // Only user's with transcription privileges are allowed to edit tasks (need to protect dictation job ID)
            CheckPrivilegeForContext( MedicalRecordsContextType.ElectronicDictation, MedicalRecordsContextType.ResidentSignature );

            if(deficiencyType.IsDictationDeficiency())
            {
                ChartDeficiency deficiency = ChartDeficiency.GetDeficiency( Session, deficiencyID );
                deficiency.DictationJobID = dictationJobID;
                deficiency.DeficiencyMessage = message;
                deficiency.Save();
            }
            else
            {
                IDeficiency deficiency = Deficiency.GetDeficiency( Session, deficiencyID, deficiencyType );

                if(deficiency == null)
                {
                    throw new Exception( Strings.GetString( "STR_RC_ERROR_ACCEPTING_DEFICIENCY" ) );
                }

                deficiency.DeficiencyMessage = message;
                deficiency.Save();
            }
        }

        /// <summary>
        /// Mark a document or chart deficiency as stat.
        /// </summary>
        /// <param name="deficiencyID"></param>
        internal void MarkStagedDeficienciesStat(long deficiencyID)
        {
            CheckPrivilegeForContext( MedicalRecordsContextType.Analysis, MedicalRecordsContextType.Hunter );

            StagedDocumentDeficiency deficiency = StagedDocumentDeficiency.GetDeficiency(Session, deficiencyID);

            if(deficiency != null)
            {
                deficiency.MarkStat( false );
            }
            else
            {
                ErrorViewerWriter.Write( -1, string.Format( "Failed to mark stat deficiency {0}. Deficiency not found.", deficiencyID ), LogLevel.Error );
            }
        }

        internal bool UserHasAccessToTheDocumentType(long chartID, long docTypeID, MedicalRecordsContextType contextType)
        {
            CheckPrivilegeForContext(MedicalRecordsContextType.Analysis, MedicalRecordsContextType.Hunter);

            if (chartID > 0 && docTypeID > 0)
            {
                Chart chart = Chart.GetChart(Session, chartID);
                UITab tab = chart.GetTabForDocumentType(docTypeID, contextType, Session.User.ID);
                if (tab == null)
                {
                    throw new MedicalRecordsBadConfigurationException( Strings.GetString( "STR_RC_MISCONFIGURED_FACILITY" ) );
                }

                if (tab.IsOtherTab && UITabXDocumentType.IsDocumentTypeInaccessibleToUser(Session, chart.UIPreference, docTypeID))
                {
                    return false;
                }
            }

            return true;
        }

        internal long GetDeficiencyCountForChart( long chartID )
        {
            verifyBasicDeficiencyNotifierPrivileges();
            var deficiencies = Chart.GetChart( Session, MedicalRecordsPrivilegeType.ChartView, chartID ).GetNonHistoricalDeficiencies();
            return deficiencies == null ? 0 : deficiencies.Count;
        }

        private void verifyBasicDeficiencyNotifierPrivileges()
        {
            if(!HasIndexingAndScanQueueAccess)
            {
                CheckPrivilegeForContext( getBasicDeficiencyNotifierPrivileges() );
            }
        }

        private void verifyAllDeficiencyNotifierPrivileges()
        {
            if(!HasIndexingAndScanQueueAccess)
            {
                MedicalRecordsContextType[] types = getBasicDeficiencyNotifierPrivileges().Append(MedicalRecordsContextType.ReviewQueue)
                    .ToArray();
                CheckPrivilegeForContext( types );
            }
        }

        // This gets the list of deficiencies (including the headers) and the chart object so the correct headers can be displayed in the UI
        internal List<IDeficiency> GetDeficienciesWithHeaders( long chartID, out Chart chart )
        {
            verifyBasicDeficiencyNotifierPrivileges();
            chart = Chart.GetChart( Session, MedicalRecordsPrivilegeType.ChartView, chartID );

            return chart.GetNonHistoricalDeficiencies();
        }

        /// <summary>
        /// Gets a document's deficiencies's count
        /// </summary>
        internal List<IDeficiency> GetDocumentDeficiencyCount( long chartID, long docID )
        {
            CheckIndexingAndScanQueues();
            return DocumentDeficiency.GetDocumentDeficienciesForChart( Session, chartID, docID );
        }

        /// <summary>
        /// Gets a staged document's deficiencies's count
        /// </summary>
        internal void GetStagedDocumentDeficiencyCount( long docID, long docTypeID, out long defCount, out long invalidDefCount )
        {
            CheckIndexingAndScanQueues();
            StagedDocumentDeficiency.GetDeficiencyCount( Session, docID, docTypeID, out defCount, out invalidDefCount );
        }

        /// <summary>
        /// Gets specialties for lookup
        /// </summary>
        internal SpecialtyList GetSpecialties()
        {
            verifyPhysicianLookupPrivileges();
            return Specialty.GetSpecialties( Session.DataSourceName );
        }

        /// <summary>
        /// Gets list of staged deficiencies for document
        /// </summary>
        internal StagedDocumentDeficiencyList GetStagedDocumentDeficienciesWithHeaders( long docID, long docTypeID )
        {
            CheckIndexingAndScanQueues();
            StagedDocumentDeficiencyList deficiencies;
            if (docTypeID > 0)
            {
                deficiencies = StagedDocumentDeficiency.GetValidatedStagedDeficiencies(Session, docID, docTypeID);
            }
            else
            {
                deficiencies = StagedDocumentDeficiency.GetDeficiencies(Session, docID);
            }

            return deficiencies;
        }

        /// <summary>
        /// Gets the access status for a chart
        /// </summary>
        internal ChartAccessRequest GetChartAccess( long chartID, MedicalRecordsContextType contextType, out ChartAccessType access )
        {
            CheckPrivilegeForContext( MedicalRecordsContextType.ChartAccess, MedicalRecordsContextType.ChartAccessHistory );

            Chart chart = MedicalRecordsContext.GetContext( Session, contextType ).GetChart( chartID );
            if( chart.AccessGranted )
            {
                access = ChartAccessType.AccessGranted;
            }
            else if( chart.AllowEmergencyAccess )
            {
                access = ChartAccessType.AccessEmergency;
            }
            else if( chart.AccessRequested )
            {
                access = ChartAccessType.AccessRequested;
            }
            else
            {
                access = ChartAccessType.AccessNotGranted;
            }

            ChartAccessRequest request = new ChartAccessRequest { ChartID = chartID, RequestDays = 120 };

            if( chart != null && chart.Facility != null )
            {
                request.RequestDays = chart.Facility.RequestDays; //Set the default to be from the facility
            }
            return request;
        }

        /// <summary>
        /// Gets the coding history for a chart
        /// </summary>
        /// <param name="chartID"></param>
        /// <returns></returns>
        internal ChartCodeHistoryList GetChartCodingHistory( long chartID )
        {
            CheckPrivilege( MedicalRecordsPrivilegeType.TreeView );
            return ChartCodeHistory.GetChartCodingHistory( Session, chartID );
        }

        internal KeywordList GetChartlessDocumentKeywords( long documentID )
        {
            CheckPrivilegeForContext( MedicalRecordsContextType.DocumentTransfer, MedicalRecordsContextType.ViewOnly );
            return Document.FromID( Session, documentID ).KeywordRecords.Keywords;
        }

        private Element createElement( string typeString, string localizedString, params MedicalRecordsPrivilegeType[] types )
        {
            Element el = new Element( typeString );
            string name = Strings.GetString( localizedString );
            el.Properties.Add( "Name", name );
            el.Properties.Add( "Privileges", string.Join( ",", types ) );
            return el;
        }

        /// <summary>
        /// Gets the patient location history changes still in the HIM table for a chart
        /// </summary>
        /// <param name="chartID"></param>
        /// <returns></returns>
        internal PatientLocationHistoryList GetPatientLocationHistoryList( long chartID )
        {
            CheckPrivilege( MedicalRecordsPrivilegeType.TreeView );

            SortedDictionary<long, List<PatientLocationHistoryChange>> changes = PatientLocationHistoryChange.compileChangeGroups( PatientLocationHistoryChange.GetPatientLocationHistoryChangeList( Session, chartID ) );

            return MRMModuleUtilities.applyChangeGroups( PatientLocationHistory.GetCurrent( Session, chartID ), changes );
        }

        /// <summary>
        /// Returns a tuple: the list of document types that exist in the data source, and the list of the user's selected document types.
        /// </summary>
        internal Tuple<IEnumerable<DocumentType>, DocumentTypeList> GetPersonalTabOptions()
        {
            DocumentTypeList userSpecificDocumentTypes = PersonalTabDocumentTypeSettings.GetDocumentTypes( Session.DataSourceName, Session.User.ID );

            DocumentTypeList dataSourceDocumentTypes = MedicalRecordsDocumentType.GetDocumentTypes( Session );

            IEnumerable<DocumentType> allDataSourceDocumentTypes = dataSourceDocumentTypes.Except( userSpecificDocumentTypes );
            return Tuple.Create( allDataSourceDocumentTypes, userSpecificDocumentTypes );
        }

        internal DisplayColumnList GetPhysicianListDisplayColumns()
        {
            verifyPhysicianLookupPrivileges();
            return DisplayColumns.PhysicianLookup;
        }

        internal PhysicianList GetPhysicians( Element searchPropertiesElement )
        {
            verifyPhysicianLookupPrivileges();
            var searchProperties = new PhysicianLookupProperties( searchPropertiesElement );

            return PhysicianSearch.SearchByName( Session, searchProperties.LastName, searchProperties.FirstName, searchProperties.SpecialtyID,
                                                 searchProperties.IsSecondary );
        }

        internal Physician GetPhysician( long userID )
        {
            verifyPhysicianLookupPrivileges();
            return Physician.FromID( Session, userID, false );
        }

        internal MedicalRecordsDocumentList GetDocumentsForReordering( long chartID, long docTypeID )
        {
            CheckPrivilege( MedicalRecordsPrivilegeType.ReorderDocuments );
            var docs = MedicalRecordsDocument.GetChartDocumentsForDocumentType( Session, chartID, docTypeID );
            MRMConfidentialityHelper.FilterDocuments( Session, docs );
            return docs;
        }

        /// <summary>
        /// Gets the review queues with their counts
        /// </summary>
        /// <returns></returns>
        internal ReviewQueueList GetReviewQueuesWithCounts()
        {
            CheckPrivilegeForContext( MedicalRecordsContextType.QABillingReview, MedicalRecordsContextType.ViewOnly );
            return ReviewQueue.GetReviewQueuesWithCounts( Session );
        }

        internal ReviewQueueList GetReviewQueuesWithCountOfUnexpiredCharts()
        {
            return ReviewQueue.GetReviewQueuesWithCountOfUnexpiredCharts( Session );
        }

        /// <summary>
        /// Grant emergency access on a chart
        /// </summary>
        /// <param name="chartID"></param>
        internal void GrantEmergencyAccess( long chartID, MedicalRecordsContextType contextType )
        {
            CheckPrivilegeForContext( MedicalRecordsContextType.ChartAccess, MedicalRecordsContextType.ChartAccessHistory );

            Chart chart = MedicalRecordsContext.GetContext( Session, contextType ).GetChart( chartID );
            chart.GrantEmergencyAccess();
        }

        /// <summary>
        /// Request chart access
        /// </summary>
        /// <param name="request"></param>
        internal void RequestChartAccess( MedicalRecordsContextType contextType, ChartAccessRequest request )
        {
            CheckPrivilegeForContext( MedicalRecordsContextType.ChartAccess, MedicalRecordsContextType.ChartAccessHistory );

            Chart chart = MedicalRecordsContext.GetContext( Session, contextType ).GetChart( request.ChartID );
            if( request.ReasonID == -3 )
            {
                chart.RequestChartAccess( request.Reason, request.RequestDays );
            }
            else
            {
                chart.RequestChartAccess( request.ReasonID, request.RequestDays );
            }
        }

        internal DocumentTypeList ReorderDocuments_GetDocumentTypesForCharts( long chartID )
        {
            CheckPrivilege( MedicalRecordsPrivilegeType.ReorderDocuments );
            return MedicalRecordsDocumentType.GetDocumentTypesForCharts( Session, chartID.AsEnumerable<long>() );
        }

        /// <summary>
        /// Get all Document Deficiencies for given docID
        /// </summary>
        internal List<IDeficiency> GetDocumentDeficienciesWithHeaders( long chartID, long docID, out string chartIDNumber )
        {
            CheckIndexingAndScanQueues();
            Chart chart = Chart.GetChart( Session, MedicalRecordsPrivilegeType.ChartView, chartID );
            chartIDNumber = chart.ChartIDNumber;
            return DocumentDeficiency.GetDocumentDeficienciesForChart( Session, chartID, docID );
        }

        internal DocumentDeficiency GetTranscriptionBodyForEdit( long deficiencyID )
        {
            CheckClientPrivilege( ClientPrivilege.UPDATE ); //transcription should only be from an update client
            CheckPrivilegeForContext( MedicalRecordsContextType.ElectronicDictation, MedicalRecordsContextType.ResidentSignature );
            return DocumentDeficiency.GetDeficiency( Session, deficiencyID );
        }

        /// <summary>
        ///  Gets the work status list for a coding queue.
        /// </summary>
        /// <param name="queueID"></param>
        /// <returns></returns>
        internal Graphs.WorkStatusList GetWorkStatusGraphForCodingQueue(long queueID)
        {
            CheckPrivilege( MedicalRecordsPrivilegeType.CodingQueueTreeView );
            return Graphs.GetWorkStatusListForCodingQueue( Session, queueID );
        }

        internal Graphs.WorkStatusList GetWorkStatusGraphWithoutCounts()
        {
            return Graphs.GetWorkStatusListWithoutCounts( Session );
        }

        internal Graphs.WorkStatusList GetWorkStatusGraph( WorkStatusGroup workStatusGroup )
        {
            return Graphs.GetWorkStatusList( Session, workStatusGroup );
        }

        /// <summary>
        /// Gets the Workflow CodingQueueList.
        /// </summary>
        /// <returns></returns>
        internal IEnumerable<IQueue> GetWFCodingQueuesForGraphs()
        {
            CheckPrivilege( MedicalRecordsPrivilegeType.CodingQueueTreeView );
            IEnumerable<IQueue> queues = WorkflowUtility.IsWorkflowCodingSystem(Session)
                                             ? WorkflowUtility.GetMRMQueues(Session, MRMQueueType.Coding)
                                             : Enumerable.Empty<IQueue>();
            return queues;
        }

        /// <summary>
        /// Gets the Legacy CodingQueueList.
        /// </summary>
        /// <returns></returns>
        internal CodingQueueList GetCodingQueuesForGraphs()
        {
            CheckPrivilege( MedicalRecordsPrivilegeType.CodingQueueTreeView );
            var queueList = !WorkflowUtility.IsWorkflowCodingSystem( Session )
                                ? CodingQueue.GetQueuesForSession( Session )
                                : new CodingQueueList();
            return queueList;
        }

        /// <summary>
        /// Saves the transcription body for a deficiency
        /// </summary>
        /// <param name="deficiencyID"></param>
        /// <param name="transcriptionBody"></param>
        /// <param name="isProxy"></param>
        /// <param name="isCovering"></param>
        internal void SaveTranscription( long deficiencyID, string transcriptionBody, bool isProxy, bool isCovering )
        {
            CheckClientPrivilege( ClientPrivilege.UPDATE ); //transcription should only be from an update client
            CheckPrivilegeForContext( MedicalRecordsContextType.ElectronicDictation, MedicalRecordsContextType.ResidentSignature );

            Transcription transcription = DocumentDeficiency.GetDeficiency( Session, deficiencyID ).Transcription;
            transcription.IsProxy = isProxy;
            transcription.Body = transcriptionBody;
            transcription.SaveChanges( isCovering );
        }

        internal void SavePersonalTabOptions( ElementList selectedDocumentTypes )
        {
            var settingsList = new List<PersonalTabDocumentTypeSettings>();
            long seqNumber = 1;
            foreach (Element documentType in selectedDocumentTypes)
            {
                long id = Convert.ToInt64(documentType["ID"]);
                var settings = new PersonalTabDocumentTypeSettings
                {
                    DocumentTypeID = id,
                    Sequence = seqNumber++,
                    UserID = Session.User.ID,
                };
                settingsList.Add(settings);
            }

            PersonalTabDocumentTypeSettings.UpdateSettings( Session.DataSourceName, Session.User.ID, settingsList );
        }

        internal DocumentTypeList GetDocumentTypesToChangeTo( long docID, out bool isEForm )
        {
            CheckPrivilege( MedicalRecordsPrivilegeType.MoveDocument );
            return MedicalRecordsDocument.GetDocumentTypesToChangeTo( Session, docID, out isEForm );
        }

        internal void ChangeDocumentType( long chartID, long docID, long newDocTypeID, MedicalRecordsContextType contextType, ChangeDocumentTypeProperties properties )
        {
            properties.AccessDenied = true;
            CheckPrivilege( MedicalRecordsPrivilegeType.MoveDocument );

            // Check if a chart exists, only move and show if it exists.
            bool chartItemDataExists = ChartXItemData.Exists( Session, chartID, docID );
            properties.CanChangeDocType = chartItemDataExists;
            if( !properties.CanChangeDocType )
            {
                properties.ChartAttached = false;
                return;
            }

            bool chartAttached;

            Chart chart = Chart.GetChart( Session, chartID );
            UITab tab = chart.GetTabForDocumentType( newDocTypeID, contextType, Session.User.ID );

            MedicalRecordsDocument.ChangeDocType( Session, docID, newDocTypeID, out chartAttached );
            properties.ChartAttached = chartAttached;

            if( tab != null && tab.IsOtherTab && UITabXDocumentType.IsDocumentTypeInaccessibleToUser( Session, chart.UIPreference, newDocTypeID ) )
            {
                properties.AccessDenied = true;
            }
            else
            {
                properties.AccessDenied = false;
            }
            properties.ChartAttached = chartAttached;
            properties.Tab = tab;
        }

        internal DeficiencyTransactionLogList GetChartTransactionLog( long chartID )
        {
            CheckPrivilege( MedicalRecordsPrivilegeType.TreeView );
            return DeficiencyTransactionLog.GetChartTransactionLog( Session, chartID );
        }

        internal sealed class ChangeDocumentTypeProperties
        {
            public ChangeDocumentTypeProperties()
            {
                AccessDenied = true;
            }

            public UITab Tab { get; set; }

            public bool AccessDenied { get; set; }

            public bool ChartAttached { get; set; }

            public bool CanChangeDocType { get; set; }
        }

        internal RouteChartMessageList GetMessagesForDeficiency( long deficiencyID )
        {
            CheckPrivilege( MedicalRecordsPrivilegeType.Analysis, MedicalRecordsPrivilegeType.GenerateReports );
            return RouteChartMessage.GetMessagesForDeficiency( Session, deficiencyID );
        }

        internal MedicalRecordsDocumentList GetTabDocumentsKeyValue(long chartID, long tabID, long reviewQueueID, MedicalRecordsContextType contextType )
        {
            CheckPrivilege( getAcceptablePrivilegesForGetTabDocumentsKeyValue() );

            Chart chart = MedicalRecordsContext.GetContext( Session, contextType ).GetChart( chartID );

            var docList = chart.GetDocumentsForTab( tabID, Session.User.ID );
            var docs = docList.GetAuthorizedDocuments( Session, Session.User.ID, chart.UIPreferenceID );

            // Remove non-print docs that haven't been reviewed in review queue filtering
            if( contextType == MedicalRecordsContextType.ReviewQueue )
            {
                docs.FilterReviewQueue(Session, reviewQueueID);
            }

            if( docs.Count > 0 )
            {
                Session.LogTransaction( chartID, DeficiencyTransactionLogAction.ExportedTabPDF, tabID );
            }

            return docs;
        }

        internal MedicalRecordsDocumentList GetTabDocumentsForCoders(Chart chart, MedicalRecordsContextType context, long tabID, CodingFilterType codingFiltertype, ChartNavigationMode navigationMode, out long newTabID, out bool isPatientDocsTab)
        {
            CheckPrivilege( getAcceptablePrivilegesForGetTabDocumentsForCoders() );

            newTabID = -1;
            isPatientDocsTab = false;
            if( navigationMode != ChartNavigationMode.Self )
            {
                UITab newTab = UITabList.GetViewableTabs( chart, context, 0 ).GetTabRelativeToCurrent( chart, tabID, navigationMode );
                newTabID = newTab != null ? newTab.ID : -1;
                isPatientDocsTab = newTab != null ? newTab.IsPatientDocsTab : false;
                tabID = newTabID;
            }

            return chart.GetDocumentsForTabCoders( tabID, Session.User.ID, codingFiltertype );
        }

        internal MedicalRecordsDocumentList GetTabDocuments( long chartID, long tabID, MedicalRecordsContextType contextType, ChartNavigationMode navigationMode, long reviewQueueID, out long newTabID, out bool isPatientDocsTab )
        {
            CheckPrivilege( getAcceptablePrivilegesForChartTabDocumentListGetTabDocuments() );

            Chart chart = MedicalRecordsContext.GetContext( Session, contextType ).GetChart( chartID );

            return UITabList.GetTabDocuments( chart, tabID, contextType, navigationMode, out newTabID, out isPatientDocsTab, reviewQueueID: reviewQueueID );
        }

        /// <summary>
        /// Returns system notifications.
        /// </summary>
        /// <returns>SystemNotificationList</returns>
        internal SystemNotificationList GetActiveSystemNotificationsForCurrentUser()
        {
            return new SystemNotificationModule( Session ).GetActiveSystemNotificationsForCurrentUser( Session.User.ID, 0 );
        }

        /// <summary>
        /// Create a ChartAnnotation of type analyst Review and associates it with the documentID,chartID and pageNumber requested
        /// </summary>
        /// <param name="chartID">Chart ID</param>
        /// <param name="documentID">Document ID</param>
        /// <param name="pageNumber">Page Number</param>
        /// <param name="noteTitle">Title for the note</param>
        /// <param name="noteText">Text for the note</param>
        internal void CreateAnalystReviewNote(long chartID, long documentID, long pageNumber, string noteTitle, string noteText)
        {
            CheckPrivilege(MedicalRecordsPrivilegeType.CodingQueueTreeView);

            ChartNote.CreateAnalystReviewNote(Session, chartID, documentID, pageNumber, noteTitle, noteText);
        }

        /// <summary>
        /// Return a SearchResultsWrapper representing the number found (based on priv restrictions), and SearchResultsWrapper.Items which are the notes the context/user is allowed to see
        /// </summary>
        /// <param name="chartID"></param>
        /// <param name="contextType">context in which to filter notes for</param>
        /// <returns></returns>
        internal SearchResultsWrapper<ChartNoteList> GetChartNotesCount(long chartID, MedicalRecordsContextType contextType)
        {
            CheckPrivilegeForContext(MedicalRecordsContextType.ChartAccessHistory);

            var allUserChartNotes = ChartNote.GetNotesForContext(Session, chartID, contextType, ChartNoteType.AllNotes);

            long allUserChartNotesCount = allUserChartNotes.Count;

            // Filter out the documents the user doesn't have access.
            MRMConfidentialityHelper.FilterChartNotes(Session, allUserChartNotes, ConfidentialityFilterType.Documents);
            return new SearchResultsWrapper<ChartNoteList>(allUserChartNotesCount, allUserChartNotes.Count, allUserChartNotes);
        }

        /// <summary>
        /// Returns true if there are notes with analyst review type associated with the chart.  False otherwise
        /// </summary>
        /// <param name="chartID">The chart to get the notes from</param>
        internal bool GetHasAnalystReviewNotes(long chartID)
        {
            CheckPrivilege(MedicalRecordsPrivilegeType.Analysis, MedicalRecordsPrivilegeType.GenerateReports);
            return ChartNote.HasActiveNotes( Session, chartID, MedicalRecordsPrivilegeType.InvalidPrivilegeType, ChartNoteType.AnalystReview );
        }

        /// <summary>
        /// Gets a list of chart queue history for the given chart
        /// </summary>
        /// <param name="chartID">chart's ID</param>
        /// <returns></returns>
        internal ChartQueueHistoryList GetChartQueueHistory(long chartID)
        {
            CheckPrivilege( MedicalRecordsPrivilegeType.TreeView );
            return ChartQueueHistory.GetList(Session, chartID);
        }

        internal PhysicianList GetCarbonCopyPhysicians(long documentID)
        {
            verifyPrivilegesForCarbonCopyPhysicians();

            PhysicianList physicianList = new PhysicianList();
            foreach (CarbonCopyPhysician ccPhysician in CarbonCopyPhysician.Find(Session, documentID))
            {
                physicianList.Add(Physician.GetNonresidentPhysicians(Session, true).Find(ccPhysician.UserID));
            }
            return physicianList;
        }

        internal DisplayColumnList GetCarbonCopyPhysiciansDisplayColumns()
        {
            verifyPrivilegesForCarbonCopyPhysicians();

            return DisplayColumns.CarbonCopyPhysician;
        }

        internal void SaveCarbonCopyPhysicians(ElementList elUserIDs, long documentID)
        {
            verifyPrivilegesForCarbonCopyPhysicians();
            var userIDs = elUserIDs.Convert(userID => Convert.ToInt64(userID["ID"])).ToList();
            CarbonCopyPhysician.Save(Session, documentID, userIDs);
        }

        internal PhysicianList GetNonresidentPhysicians()
        {
            CheckPrivilegeForContext( MedicalRecordsContextType.ElectronicDictation, MedicalRecordsContextType.ResidentSignature );
            return Physician.GetNonresidentPhysicians( Session, true );
        }

        internal PrintTemplateList GetPrintTemplates()
        {
            CheckPrivilege( MedicalRecordsPrivilegeType.PrintTemplate );
            return PrintTemplate.GetTemplatesForUser( Session );
        }

        internal PrintTemplateDocTypeList GetPrintTemplateDocTypes( long templateID )
        {
            CheckPrivilege( MedicalRecordsPrivilegeType.PrintTemplate );
            return PrintTemplate.FromID( Session, templateID ).GetTemplateDocTypes( Session );
        }

        internal PhysicianList GetActiveNonResidentPhysicians()
        {
            CheckPrivilege( MedicalRecordsPrivilegeType.CodingQueueTreeView );
            return Physician.GetNonresidentPhysicians( Session, false );
        }

        internal PhysicianList GetActiveResidentPhysicians()
        {
            CheckPrivilege( MedicalRecordsPrivilegeType.ResidentDefault );
            return Physician.GetResidentPhysicians( Session, false );
        }

        internal PhysicianList GetActivePhysicians()
        {
            CheckPrivilege( MedicalRecordsPrivilegeType.CodingQueueTreeView, MedicalRecordsPrivilegeType.WPHeader );
            return Physician.GetAllPhysicians( Session, false );
        }
        internal PhysicianList GetDeficiencyPrimarySigners()
        {
            CheckPrivilege( MedicalRecordsPrivilegeType.ResidentDefault );
            return (MedicalSystemSettings.GetMedicalSystemSettings( Session.DataSourceName ).AllowSecondaryOnlyDeficiencies ? Physician.GetAllPhysicians( Session, false ) : Physician.GetNonresidentPhysicians( Session, false ));
        }

        internal CodingQueueList GetQueuesForLifecycle( long lifecycleID )
        {
            CheckPrivilegeForContext( MedicalRecordsContextType.CodingQueues );
            return CodingQueue.GetQueuesForLifecycle( Session, lifecycleID );
        }

        internal ChartAccessReasonList GetChartAccessRequestReasons()
        {
            CheckPrivilegeForContext( MedicalRecordsContextType.ChartAccess, MedicalRecordsContextType.HealthInformationManagementTools );
            ChartAccessReasonList reasons = ChartAccessReason.GetChartAccessReasons( Session.DataSourceName ).Clone() as ChartAccessReasonList;
            ChartAccessReason otherReason = new ChartAccessReason { ID = -3, Reason = Strings.GetString( "STR_RC_REQUESTACCESS_OTHER_REASON" ) };
            reasons.Add( otherReason );
            return reasons;
        }

        /// <summary>
        /// Gets the coding queues based on the session
        /// </summary>
        /// <returns></returns>
        internal CodingQueueList GetCodingQueuesForSession()
        {
            CheckPrivilegeForContext( MedicalRecordsContextType.CodingQueues );
            return CodingQueue.GetQueuesForSession( Session );
        }

        /// <summary>
        /// Gets the Workflow coding queues based on the session (if running Workflow coding).
        /// </summary>
        /// <returns></returns>
        internal IEnumerable< IQueue > GetWorflowCodingQueuesForSession()
        {
            CheckPrivilegeForContext( MedicalRecordsContextType.CodingQueues );

            return WorkflowUtility.GetMRMQueues(Session, MRMQueueType.Coding);
        }

        /// <summary>
        /// Gets the Workflow analysis queues based on the session (if running Workflow Analysis).
        /// </summary>
        /// <returns></returns>
        internal IEnumerable<IQueue> GetAnalysisQueuesForSession()
        {
            CheckPrivilegeForContext(MedicalRecordsContextType.Analysis);

            return WorkflowUtility.GetMRMQueues(Session, MRMQueueType.Analysis);
        }

        internal void SaveDocumentOrder( long chartID, List<long> documentIDs )
        {
            CheckPrivilege( MedicalRecordsPrivilegeType.ReorderDocuments );
            ChartXItemData.UpdateSequenceNumbersForChart( Session, chartID, documentIDs );
        }

        internal ConsultingPhysicianAccessRequest GetRequestData( long requestID )
        {
            CheckPrivilege( MedicalRecordsPrivilegeType.WPHeader ); // Don't really care, we just need a privilege
            return ConsultingPhysicianAccessRequest.FromID( Session, requestID );
        }

        internal void ApproveConsultingPhysicianRequest( long requestID, string notes )
        {
            CheckPrivilege( MedicalRecordsPrivilegeType.WPHeader ); // Don't really care, we just need a privilege
            ConsultingPhysicianAccessRequest.ApproveConsultingRequest( Session, requestID, notes );
        }

        internal void RejectConsultingPhysicianRequest( long requestID, string notes )
        {
            CheckPrivilege( MedicalRecordsPrivilegeType.WPHeader ); // Don't really care, we just need a privilege
            ConsultingPhysicianAccessRequest.RejectConsultingRequest( Session, requestID );
        }

        internal ConsultingPhysicianAccessRequestList GetConsultingPhysicianRequestList( out long filteredItemCount )
        {
            CheckPrivilegeForContext( MedicalRecordsContextType.PhysicianCompletion );
            ConsultingPhysicianAccessRequestList requestList = ConsultingPhysicianAccessRequest.GetConsultingPhysicianAccessRequests( Session );
            filteredItemCount = MRMConfidentialityHelper.FilterPhysicianAccessRequests( Session, requestList );
            return requestList;
        }

       internal DisplayColumnList GetConsultingPhysicianRequestColumns()
       {
            CheckPrivilegeForContext( MedicalRecordsContextType.PhysicianCompletion );
            return DisplayColumns.GetConsultingPhysicianRequestColumns( Session.DataSourceName );
        }

        internal MedicalRecordsDocumentList GetDocuments(long[] documentIDs )
        {
            verifyPrivilegesForGetSelectedDocuments();
            return MedicalRecordsDocument.GetDocumentsWithStatus( Session, documentIDs );
        }

        internal DisplayColumnList GetDisplayColumnsForSelectedDocumentsView()
        {
            verifyPrivilegesForGetSelectedDocuments();
            return DisplayColumns.MedRecDocumentSelectedDocumentsView;
        }

        internal DisplayColumnList GetDisplayColumnsForPhysicianQueryList()
        {
            CheckPrivilegeForContext(MedicalRecordsContextType.CodingQueues, MedicalRecordsContextType.ReferenceHunter );
            return DisplayColumns.GetPhysicianQueryListColumns( Session.DataSourceName );
        }

        internal DisplayColumnList GetDisplayColumnsForChartDocumentTreeView()
        {
            verifyTreeViewGetDisplayColumnsPrivileges();
            return DisplayColumns.MedRecDocumentTreeView;
        }
        
        internal string GetChartMetaDataTypeDisplayName( long metaDataType )
        {
            verifyAnyAdministrationChartOrGeneralPrivileges();
            return ChartMetaData.GetChartMetaData( Session.DataSourceName ).Find( metaDataType ).DisplayName;
        }

        internal DisplayColumnList GetDisplayColumnsForChartTabDocumentList()
        {
            verifyChartTabDocumentListGetDisplayColumnsPrivileges();
            return DisplayColumns.MedRecDocument;
        }

        internal DisplayColumnList GetDisplayColumnsForDeficiencyNotifier()
        {
            verifyAllDeficiencyNotifierPrivileges();
            return GetDisplayColumnsList( UIContextType.DeficiencyNotifier );
        }

        private void verifyTreeViewGetDisplayColumnsPrivileges()
        {
            MedicalRecordsContextType[] types = getAcceptablePrivilegesForTreeView();
            CheckPrivilegeForContext( types );
        }

        internal void VerifyTreeViewFiltersPrivileges( MedicalRecordsContextType contextType )
        {
            CheckPrivilegeForContext( contextType );

            if (!getAcceptablePrivilegesForTreeView().Contains(contextType))
            {
                throw new Exception(Strings.GetString("STR_RC_INSUFFICIENTPRIVILEGES"));
            }
        }

        private void verifyAnyAdministrationChartOrGeneralPrivileges()
        {
            CheckPrivilege( getAdministrationPrivileges()
                .Concat( getChartPrivileges() )
                .Concat( getGeneralPrivileges() )
                .ToArray() );
        }

        private void verifyPrivilegesForCarbonCopyPhysicians()
        {
            CheckClientPrivilege(ClientPrivilege.UPDATE);
            CheckPrivilegeForContext( MedicalRecordsContextType.ElectronicDictation, MedicalRecordsContextType.ResidentSignature );
        }

        private void verifyChartTabDocumentListGetDisplayColumnsPrivileges()
        {
            CheckPrivilege( getAcceptablePrivilegesForGetTabDocumentsForCoders()
                        .Concat( getAcceptablePrivilegesForGetTabDocumentsKeyValue() )
                        .Concat( getAcceptablePrivilegesForChartTabDocumentListGetTabDocuments() )
                        .ToArray() );
        }
        
        private static MedicalRecordsPrivilegeType[] getAcceptablePrivilegesForGetTabDocumentsForCoders()
        {
            return new[] { MedicalRecordsPrivilegeType.CodingQueueTreeView };
        }
        
        private static MedicalRecordsPrivilegeType[] getAcceptablePrivilegesForGetTabDocumentsKeyValue()
        {
            return new[] { MedicalRecordsPrivilegeType.PrintTemplate };
        }

        internal bool AcquirePermission( MedicalRecordsPrivilegeType privilegeType )
        {
            return Privilege.HasPrivilege( Session, privilegeType );
        }
    }
}
