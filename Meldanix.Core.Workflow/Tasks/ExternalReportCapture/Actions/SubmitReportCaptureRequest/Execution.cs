/*
 * Creates a report capture batch for one patient, identified by the account number and medical
 * record number on a workflow item, then records the batch ID on the item. Execute resolves the
 * configured keyword types and reads the account, the MRN and the optional facility from the item.
 * It rejects items that already carry a Batch ID, builds a one-patient request with the configured
 * document types and calls CreateBatch. The new batch ID is added as a keyword, and the item is
 * stored in the finally block whether the call succeeded or threw. It returns True with a Success
 * status only when the API reports Success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Keywords;
using Keyword = Meldanix.Common.Core.Keywords.Keyword;
using Meldanix.Common.Core.ReportCapture;
using Meldanix.Common.Core.Workflow;
using Meldanix.Core.ReportCapture;
using Meldanix.Core.ReportCapture.Handlers;
using Meldanix.Entity;
using Meldanix.Keywords;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.ExternalReportCapture.Actions.SubmitReportCaptureRequest
{
    using Meldanix.Core.Workflow.Tasks.Configuration.ExternalReportCapture.Actions.SubmitReportCaptureRequest;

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
            // Failure defaults: any path that does not reach the Success check returns False with
            // an Error status.
            var result = ExecutionResult.False;

            args.LastExecutionStatus = LastExecutionStatus.Error;

            var trace = Meldanix.Workflow.Core.Trace.WorkflowTrace.GetWorkflowTrace(session);

            KeywordTypeList keyTypeList = KeywordType.GetKeywordTypes(session.DataSourceName);

            // Account Number
            // Required COPY VALUE FROM KEYWORD (ACCOUNT)
            var accountKeyword = GetRequiredKeywordFromForm(configuration.TaskConfiguration, item, keyTypeList, "Account Number");

            // Medical Record Numer
            // Required COPY VALUE FROM KEYWORD (MRN)
            var mrnKeyword = GetRequiredKeywordFromForm(configuration.TaskConfiguration, item, keyTypeList, "Medical Record Number");

            // Facility Name
            // Optional COPY VALUE FROM KEYWORD (Facility Name)
            // Optional but has to be correct, unwanted behavior if not correct
            var optionalFacilityNameKeyword = GetOptionalKeywordFromForm(configuration.TaskConfiguration, item, keyTypeList, "Facility Name");
            
            // Document Types
            // Required, not pulled from keyword, filter list on setup based on selection
            var selectedDocumentList = GetDocumentList(configuration.TaskConfiguration, item, "SelectedDocumentTypes");

            // Batch ID
            long batchIDKeywordID = GetKeywordID(configuration.TaskConfiguration, "Batch ID");

            // Check if BatchID already Exists and stop if so
            Meldanix.Keywords.IKeyword batchIDKeyword;
            // An item that already has a Batch ID returns False before the try, so no batch is
            // created and nothing is stored.
            if (ChcekIfKeywordExists(item, keyTypeList, batchIDKeywordID, out batchIDKeyword))
            {
                trace.WriteAlways("Error Creating Report Capture Batch. Workflow Item already contains a Report Capture BatchID " + ((Keyword)batchIDKeyword).NormalizedString);
                args.LastExecutionStatus = LastExecutionStatus.Error;
                return ExecutionResult.False;
            }
            bool sBatchIDAdded = false;
            try
            {
                string FACILITY = (optionalFacilityNameKeyword != null) ? optionalFacilityNameKeyword.NormalizedString : string.Empty;
                ReportCaptureSource source = ReportCaptureSource.Workflow;
                // CreatePatientList takes the account first, but the ReportCapturePatient it
                // builds receives the MRN before the account.
                List<ReportCapturePatient> patientList = CreatePatientList(session, accountKeyword.NormalizedString, 
                    mrnKeyword.NormalizedString, FACILITY);
                ReportCaptureBatchRequest request = new ReportCaptureBatchRequest(selectedDocumentList, patientList, source, item.ID.ToString());
                var event_properties = Meldanix.Core.ReportCapture.ReportCaptureAPI.CreateBatch(session, request, false);

                // Math.Abs stores the ID without a sign, so -57 becomes "57". The keyword is added
                // before the result check, so a non-Success result that carries an ID still leaves
                // that ID on the item.
                var key = CreateKeywordFromValue(session, batchIDKeywordID, Math.Abs(event_properties.BatchID).ToString());

                // sBatchIDAdded keeps the catch block from adding the same ID again.
                if(((IWorkItemWithKeywords)item).TryAddKeyword(key))
                {
                    sBatchIDAdded = true;
                }

                if (event_properties.Result == EventManager.ReportCaptureEventProperties.ReportCaptureResult.Success)
                {
                    result = ExecutionResult.True;
                    args.LastExecutionStatus = LastExecutionStatus.Success;
                }
            }
            catch (ReportCaptureException rce)
            {
                // Only ReportCaptureException is handled: a positive BatchID on it is recorded on
                // the item if not already added, and the result stays False. Other exceptions
                // propagate after the finally block stores the item.
                if(rce.BatchID > 0)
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
                // Persists any added batch ID keyword on every path past the duplicate check,
                // failures included.
                item.Store(session, 0, 0, true, false);
            }

            return result;
        }

        /// <summary>
        /// Throws TaskTypeConfigurationException when the keyword type is not configured; otherwise
        /// returns the item's keyword of that type, or throws when the item lacks it.
        /// </summary>
        private Keyword GetRequiredKeywordFromForm(ITaskConfiguration config, IWorkItem content, KeywordTypeList keywordTypeList, string propertyName)
        {
            ItemID ktID;
            if (!config.TryGetValue(propertyName, out ktID))
            {
                throw new TaskTypeConfigurationException(string.Format("{0} Property was not configured for action", propertyName));
            }
            return SetPropertyValueFromKeyword(content, keywordTypeList, ktID.DatabaseID);

        }

        /// <summary>
        /// Null means not configured, type None or database ID -1. A configured real type whose
        /// keyword is missing on the item throws instead of returning null.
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
        /// The cast requires the item to implement IWorkItemWithKeywords. The first keyword of the
        /// type is returned, and its absence throws with the type's name in the message.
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

        private long GetKeywordID(ITaskConfiguration config, string propertyName)
        {
            ItemID ktID;
            if (!config.TryGetValue(propertyName, out ktID))
            {
                throw new TaskTypeConfigurationException(string.Format("{0} Property was not configured for action", propertyName));
            }
            return ktID.DatabaseID;
        }

        /// <summary>
        /// The out keyword is the one Execute quotes in its trace message when a batch ID already
        /// exists.
        /// </summary>
        private bool ChcekIfKeywordExists(IWorkItem content, KeywordTypeList keywordTypeList, long KeywordID, out Meldanix.Keywords.IKeyword keyword)
        {
            bool exists = false;
            keyword = null;
            KeywordType kt = keywordTypeList.Find(KeywordID);
            if(((IWorkItemWithKeywords)content).TryGetFirstKeyword(kt, out keyword))
            {
                return true;
            }

            return exists;
        }

        /// <summary>
        /// An empty selection throws, so CreateBatch always receives at least one document type ID.
        /// </summary>
        private List<long> GetDocumentList(ITaskConfiguration config, IWorkItem content, string propertyName)
        {
            ItemID[] ktIds;
            if (!config.TryGetValue(propertyName, out ktIds))
            {
                throw new TaskTypeConfigurationException(string.Format("{0} Property was not configured for action", propertyName));
            }
            IEnumerable<long> longs = ktIds.Convert(item => item.DatabaseID);
            if (longs.ToList().Count <= 0)
            {
                throw new Exception("The Document Type List was empty");
            }
            return longs.ToList();
        }

        /// <summary>
        /// Wraps a single ReportCapturePatient, so each run of this task requests exactly one
        /// patient.
        /// </summary>
        private List<ReportCapturePatient> CreatePatientList(Session session, string ACCT, string MRN, string facilityName)
        {
            return new List<ReportCapturePatient>()
            {
                new ReportCapturePatient(session, MRN, ACCT, facilityName),
            };
        }

        /// <summary>
        /// Fetches the keyword type list from the data source again instead of reusing Execute's
        /// list, then creates a keyword holding the given value.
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
