/*
 * Cancels a report capture batch named by a workflow item's Batch ID keyword. Execute gets the
 * keyword type for the batch ID from the task configuration and finds that keyword on the item. It
 * parses the keyword's value as a number and asks the report capture API to cancel that batch.
 * Success is reported only when the API result is Success; every other outcome is written to the
 * workflow trace and leaves the result False with an Error status.
 */
using System;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Core.Workflow;
using Meldanix.Core.ReportCapture;
using Meldanix.Entity;
using Meldanix.Logging;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.Workflow.Core.Trace;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.ExternalReportCapture.Actions.CancelReportCaptureBatch
{
    using Meldanix.Core.Workflow.Tasks.Configuration.ExternalReportCapture.Actions.CancelReportCaptureBatch;
    using Keyword = Meldanix.Common.Core.Keywords.Keyword;

    /// <summary>
    /// and should be updated on the submit action, 
    /// on passing the configuration when creating a new <see cref="Configuration"/> instance.
    /// </summary>
    internal class Execution : ExecutionBase<Configuration, IWorkItem>
    {
        public Execution() : base() { }

        public override ExecutionResult Execute(ISession sessionIn, IWorkItem item, IQueue queue, Configuration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(sessionIn, "sessionIn");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(args, "args");

            var session = (Session)sessionIn;
            // Result and status start as failure, so every early return or caught exception
            // reports False and Error without further assignments.
            var result = ExecutionResult.False;

            args.LastExecutionStatus = LastExecutionStatus.Error;

            var trace = Meldanix.Workflow.Core.Trace.WorkflowTrace.GetWorkflowTrace(session);

            KeywordTypeList keyTypeList = KeywordType.GetKeywordTypes(session.DataSourceName);

            
            // Batch ID
            long batchIDKeywordID = GetKeywordID(configuration.TaskConfiguration, "Batch ID");

            // Check if BatchID Exists and stop if not
            Meldanix.Keywords.IKeyword batchIDKeyword;
            // A missing Batch ID keyword ends the task here with no API call. A missing Batch ID
            // configuration has already thrown TaskTypeConfigurationException from GetKeywordID,
            // outside the try.
            if (!ChcekIfKeywordExists(item, keyTypeList, batchIDKeywordID, out batchIDKeyword))
            {
                trace.WriteAlways("Error Canceling Report Capture Batch. Workflow Item does not contain a Report Capture BatchID");
                return result;
            }
           
            try
            {
                // The keyword's normalized string is parsed as a long: "1234" cancels batch 1234,
                // while a non-numeric value throws FormatException, which the catch below traces
                // and logs.
                var event_properties = Meldanix.Core.ReportCapture.ReportCaptureAPI.CancelBatch(session, long.Parse(((Keyword)batchIDKeyword).NormalizedString), "Workflow Request");

                if(event_properties.Result == EventManager.ReportCaptureEventProperties.ReportCaptureResult.Success)
                {
                    result = ExecutionResult.True;
                    args.LastExecutionStatus = LastExecutionStatus.Success;
                    return result;
                }
                // Reached when the API returns a non-Success result without throwing; only the
                // trace records it.
                trace.WriteAlways(string.Format("Error Canceling Report Capture Batch {0}{1} Please Check error logs", ((Keyword)batchIDKeyword).NormalizedString, Environment.NewLine));

            }
            catch(Exception ex)
            {
                trace.WriteAlways(string.Format("Error Canceling Report Capture Batch{0}{1}Error: {2}",
                    ((Keyword)batchIDKeyword).NormalizedString, Environment.NewLine, ex.Message));
                // Exceptions are also sent to the error viewer at Error level, in addition to the
                // trace entry above.
                ErrorViewerWriter.Write(ex, true, null, Microsoft.Extensions.Logging.LogLevel.Error);
            }
            return result; 
            
        }

        /// <summary>
        /// Returns the database ID of the configured keyword type, throwing
        /// TaskTypeConfigurationException when the property is absent.
        /// </summary>
        private long GetKeywordID(ITaskConfiguration config, string propertyName)
        {
            ItemID ktID;
            if (!config.TryGetValue(propertyName, out ktID))
            {
                throw new TaskTypeConfigurationException(string.Format("{0} Property was not configured for action", propertyName));
            }
            return ktID.DatabaseID;
        }

        private bool ChcekIfKeywordExists(IWorkItem content, KeywordTypeList keywordTypeList, long KeywordID, out Meldanix.Keywords.IKeyword keyword)
        {
            bool exists = false;
            keyword = null;
            KeywordType kt = keywordTypeList.Find(KeywordID);
            // The cast requires the item to implement IWorkItemWithKeywords, otherwise it throws
            // InvalidCastException; only the first keyword of the type is returned.
            if (((IWorkItemWithKeywords)content).TryGetFirstKeyword(kt, out keyword))
            {
                return true;
            }

            return exists;
        }
    }
}
