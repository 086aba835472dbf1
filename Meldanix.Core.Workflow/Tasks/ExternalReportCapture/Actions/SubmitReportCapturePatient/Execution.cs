/*
 * Creates a report capture batch for current inpatients from a workflow item and records the new
 * batch ID back on the item. Execute reads keyword types from the task configuration and pulls the
 * admit type, the optional printer and facility keywords and the configured document types. It
 * refuses to run if the item already carries a Batch ID. It then calls
 * CreateBatchForCurrentInpatients, writes the returned batch ID as a new keyword and stores the
 * item in the finally block. The outcome is signalled only through args.LastExecutionStatus,
 * because Execute returns ExecutionResult.None on every path that returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Core.ReportCapture;
using Meldanix.Common.Core.Workflow;
using Meldanix.Core.ReportCapture;
using Meldanix.Core.ReportCapture.Handlers;
using Meldanix.Entity;
using Meldanix.Keywords;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.ExternalReportCapture.Actions.SubmitReportCapturePatient
{
    using Meldanix.Core.Workflow.Tasks.Configuration.ExternalReportCapture.Actions.SubmitReportCapturePatient;

    /// <summary>
    /// external page
    /// and should be updated on the submit action, 
    /// on passing the configuration when creating a new <see cref="Configuration"/> instance.
    /// </summary>
    internal class Execution : ExecutionBase<Configuration, IWorkItem>
    {

        public Execution() : base() { }


        public override ExecutionResult Execute(ISession sessionIn, IWorkItem item, IQueue queue, 
            Configuration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(sessionIn, "sessionIn");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(args, "args");

            var session = (Session)sessionIn;
            // Result stays None throughout. LastExecutionStatus starts as Error and becomes
            // Success only when the API reports Success.
            var result = ExecutionResult.None;

            args.LastExecutionStatus = LastExecutionStatus.Error;

            KeywordTypeList keyTypeList = KeywordType.GetKeywordTypes(session.DataSourceName);

            // Inpatient Admit Type
            // Required COPY VALUE FROM KEYWORD (Reference)
            var referenceKeyword = GetRequiredKeywordFromForm(configuration.TaskConfiguration, item, keyTypeList, "Inpatient Admit Type");

            // Printer Name
            // Optional
            // If Printer Name is set then FacilityName is REQUIRED
            var optionalPrinterNameKeyword = GetOptionalKeywordFromForm(configuration.TaskConfiguration, item, keyTypeList, "Printer Name");
            // A missing or unconfigured printer becomes an empty string, which later means no
            // printer is set on the request.
            string PRINTER = (optionalPrinterNameKeyword != null) ? optionalPrinterNameKeyword.NormalizedString : string.Empty;

            // Facility Name
            // Optional or Required Depending on if Printer name is empty.
            Keyword facilityNameKeyword = null;
            // The printer decides whether the facility is required. With Printer Name "P1", the
            // facility keyword must exist on the item or an exception is thrown; with no printer
            // it may be null and is sent as an empty string.
            if(string.IsNullOrEmpty(PRINTER))
            {
                //printer Name is Empty so Facility Name is Optional Depending on Configuration
                facilityNameKeyword = GetOptionalKeywordFromForm(configuration.TaskConfiguration, item, keyTypeList, "Facility Name");
            }
            else
            {
                //printer Name is not empty so Facility Name is Required.
                facilityNameKeyword = GetRequiredKeywordFromForm(configuration.TaskConfiguration, item, keyTypeList, "Facility Name");
            }

            // Document Types
            // Required, not pulled from keyword, filter list on setup based on selection
            var selectedDocumentList = GetDocumentList(configuration.TaskConfiguration, item, "SelectedDocumentTypes");

            // Batch ID
            long batchIDKeywordID = GetKeywordID(configuration.TaskConfiguration, "Batch ID");

            // Check if BatchID already Exists and stop if so
            Meldanix.Keywords.IKeyword batchIDKeyword;
            // Returning here, before the try, also skips the Store in the finally block, so the
            // item is left unchanged.
            if (ChcekIfKeywordExists(item, keyTypeList, batchIDKeywordID, out batchIDKeyword))
            {
                args.WorkflowTrace.Write("Error Creating Report Capture Batch. Workflow Item already contains a Report Capture BatchID " + ((Keyword)batchIDKeyword).NormalizedString);
                args.LastExecutionStatus = LastExecutionStatus.Error;
                return result;
            }
            bool sBatchIDAdded = false;
            try
            {
                string REF = referenceKeyword.NormalizedString;
                string FACILITY = (facilityNameKeyword != null) ? facilityNameKeyword.NormalizedString : string.Empty;
                ReportCaptureSource source = ReportCaptureSource.Workflow;
                // The request carries an empty patient list and the work item's ID as a string;
                // the admit type and facility go to the inpatient call below as separate
                // arguments.
                ReportCaptureBatchRequest request = new ReportCaptureBatchRequest(selectedDocumentList, new List<ReportCapturePatient>(), source, item.ID.ToString());

                if (!string.IsNullOrEmpty(PRINTER))
                {
                    request.Printer = PRINTER;
                }
                var event_properties = Meldanix.Core.ReportCapture.ReportCaptureAPI.CreateBatchForCurrentInpatients(session, request, REF, FACILITY, false);

                // Math.Abs makes the stored value non-negative: a returned BatchID of -57 is
                // stored as "57".
                var key = CreateKeywordFromValue(session, batchIDKeywordID, Math.Abs(event_properties.BatchID).ToString());

                // The result of TryAddKeyword is tracked so the catch block does not add the batch
                // ID a second time.
                if (((IWorkItemWithKeywords)item).TryAddKeyword(key))
                {
                    sBatchIDAdded = true;
                }

                if (event_properties.Result == EventManager.ReportCaptureEventProperties.ReportCaptureResult.Success)
                {
                    args.LastExecutionStatus = LastExecutionStatus.Success;
                }
            }
            catch (ReportCaptureException rce)
            {
                // A ReportCaptureException with a positive BatchID still has its ID recorded on
                // the item if the try block had not added it. Exceptions of other types are not
                // caught and propagate after the finally block runs.
                if (rce.BatchID > 0)
                {
                    if (!sBatchIDAdded)
                    {
                        //The BatchID was not added to the Work Item yet, add it now
                        var key = CreateKeywordFromValue(session, batchIDKeywordID, Math.Abs(rce.BatchID).ToString());
                        ((IWorkItemWithKeywords)item).TryAddKeyword(key);                        
                    }
                }
            }
            finally
            {
                // Runs on success and on any exception after the duplicate check, so a batch ID
                // keyword added above is persisted even when the API call failed.
                item.Store(session, 0, 0, true, false);
            }

            return result;
        }

        /// <summary>
        /// Resolves the configured keyword type and returns the item's keyword of that type,
        /// throwing when either one is missing.
        /// </summary>
        private Keyword GetRequiredKeywordFromForm(ITaskConfiguration config, IWorkItem content, KeywordTypeList keywordTypeList, string propertyName)
        {
            ItemID ktID;
            if (!config.TryGetValue(propertyName, out ktID))
            {
                throw new TaskTypeConfigurationException(string.Format("{0} keyword type was not configured for action", propertyName));
            }
            return SetPropertyValueFromKeyword(content, keywordTypeList, ktID.DatabaseID);

        }

        /// <summary>
        /// Returns null when the property is not configured, or is configured with type None or
        /// database ID -1. When a real type is configured, the keyword must be on the item, and its
        /// absence throws.
        /// </summary>
        private Keyword GetOptionalKeywordFromForm(ITaskConfiguration config, IWorkItem content, KeywordTypeList keywordTypeList, string propertyName)
        {
            ItemID ktID;
            Keyword keyword = null;
            if (config.TryGetValue(propertyName, out ktID))
            {
                if (ktID.Type != global::Meldanix.Common.Core.Repository.RepositoryItemType.None && ktID.DatabaseID != -1)
                {
                    keyword = SetPropertyValueFromKeyword(content, keywordTypeList, ktID.DatabaseID);
                }
            }
            return keyword;
        }

        /// <summary>
        /// Reads the first keyword of the given type from the item and casts it to Keyword; a
        /// missing keyword throws with the type's name in the message.
        /// </summary>
        private Keyword SetPropertyValueFromKeyword(IWorkItem content, KeywordTypeList keywordTypeList, long KeywordID)
        {
            KeywordType kt = keywordTypeList.Find(KeywordID);
            IKeyword ikey;
            if (!((IWorkItemWithKeywords)content).TryGetFirstKeyword(kt, out ikey))
            {
                throw new Exception(string.Format("Could Not Retrieve Keyword Type Value for {0} from Form", kt.Name));
            }

            return (Keyword)ikey;
        }

        /// <summary>
        /// For Batch ID only the keyword type's ID is needed, because that value is written to the
        /// item rather than read from it.
        /// </summary>
        private long GetKeywordID(ITaskConfiguration config, string propertyName)
        {
            ItemID ktID;
            if (!config.TryGetValue(propertyName, out ktID))
            {
                throw new TaskTypeConfigurationException(string.Format("{0} keyword type was not configured for action", propertyName));
            }
            return ktID.DatabaseID;
        }

        private bool ChcekIfKeywordExists(IWorkItem content, KeywordTypeList keywordTypeList, long KeywordID, out Meldanix.Keywords.IKeyword keyword)
        {
            bool exists = false;
            keyword = null;
            KeywordType kt = keywordTypeList.Find(KeywordID);
            if (((IWorkItemWithKeywords)content).TryGetFirstKeyword(kt, out keyword))
            {
                exists = true;
            }

            return exists;
        }

        /// <summary>
        /// Maps each configured ItemID to its database ID. An unconfigured property throws
        /// TaskTypeConfigurationException and an empty selection throws Exception, so the batch
        /// never receives an empty document list.
        /// </summary>
        private List<long> GetDocumentList(ITaskConfiguration config, IWorkItem content, string propertyName)
        {
            ItemID[] ktIds;
            if (!config.TryGetValue(propertyName, out ktIds))
            {
                throw new TaskTypeConfigurationException(string.Format("{0} document type was not configured for action", propertyName));
            }
            IEnumerable<long> longs = ktIds.Convert(item => item.DatabaseID);
            if (longs.ToList().Count <= 0)
            {
                throw new Exception("The Document Type List was empty");
            }
            return longs.ToList();
        }

        /// <summary>
        /// Looks up the keyword type from the data source and creates a keyword holding the given
        /// value; it reaches the item only through TryAddKeyword and the later Store.
        /// </summary>
        private Keyword CreateKeywordFromValue(Session session, long keyTypeID, string keyValue)
        {
            KeywordType kt = KeywordType.GetKeywordTypes(session.DataSourceName).Find(keyTypeID);
            Keyword key = KeywordType.CreateKeyword(session, kt);

            key.SetNormalizedString(keyValue);
            return key;
        }
    }
}
