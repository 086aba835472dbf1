/*
 * Decides a workflow rule by comparing the current processing status of a report capture batch
 * with a status chosen in the task configuration. The configured "Batch ID" item is used only to
 * look up a keyword type. The work item's first keyword of that type supplies the batch number,
 * which is parsed as a long and passed to ReportCaptureData.GetReportCaptureBatchStatus. The rule
 * returns True on an exact match and False otherwise, including when the keyword is null or its
 * normalized text is not a whole number. Missing configuration values and an unreadable keyword
 * raise exceptions instead of returning False.
 */
using System;

using Meldanix;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.ReportCapture;
using Meldanix.Common.Core.Workflow;
using Meldanix.Core.ReportCapture;
using Meldanix.Keywords;
using Meldanix.Workflow;
using Meldanix.Workflow.Core;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.ExternalReportCapture.Rules.CheckReportCaptureStatus
{
  using Configuration = Meldanix.Core.Workflow.Tasks.Configuration.ExternalReportCapture.Rules.CheckReportCaptureStatus.Configuration;
  using KeywordType = Meldanix.Common.Core.Keywords.KeywordType;
  /// <summary>
  /// Methods used to implement the External Report Capture Status semantic component
  /// </summary>
  internal class Execution
    : ExecutionBase<Configuration, IWorkItem>
  {
    public Execution()
      : base()
    {
    }

    public override ExecutionResult Execute(
      ISession sessionIn,
      IWorkItem item,
      IQueue queue,
      Configuration configuration,
      ITaskExecutionArgs args)
    {
      Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
      Guard.VerifyArgumentNotNull(item, nameof(item));
      Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
      Guard.VerifyArgumentNotNull(args, nameof(args));

      Session session = (Session)sessionIn;

      // Starts as False so that every path that never reaches a match, such as a keyword that does
      // not parse, yields False.
      ExecutionResult execResult = ExecutionResult.False;

      ItemID batchId;
      if (!configuration.TaskConfiguration.TryGetValue("Batch ID", out batchId))
      {
        throw new Meldanix.Workflow.Tasks.TaskTypeConfigurationException("BatchID property was not configured for rule.");
      }

      long selectedReportCaptureStatus;
      if (!configuration.TaskConfiguration.TryGetValue("SelectedStatusType", out selectedReportCaptureStatus))
      {
        throw new Meldanix.Workflow.Tasks.TaskTypeConfigurationException("SelectedStatusType property was not configured for rule.");
      }

      // The configured ID names a keyword type, not a batch; the batch number itself comes from
      // the item's keyword value.
      KeywordType reportTypeKeywordType = KeywordType.GetKeywordTypes(session.DataSourceName).Find(batchId.DatabaseID);
      // The cast requires the work item to carry keywords, and a failed lookup throws rather than
      // returning False.
      if (!((IWorkItemWithKeywords)item).TryGetFirstKeyword(reportTypeKeywordType, out IKeyword keyword)){
        throw new Exception($"Could not retrieve value for keyword type '{reportTypeKeywordType.Name}'.");
      }

      if (keyword != null)
      {
        long batchIDLong = -1;
        // A non-numeric value such as "ABC" fails the parse and leaves the result at False without
        // querying the batch status.
        if (long.TryParse(((Meldanix.Common.Core.Keywords.Keyword)keyword).NormalizedString, out batchIDLong))
        {
          ReportCaptureCurrentProcessStatus reportCaptureCurrentProcessStatus = ReportCaptureData.GetReportCaptureBatchStatus(session, batchIDLong);
          // Compares the status enum's integer value with the stored long, so a status whose
          // underlying value is 3 matches only when SelectedStatusType is 3.
          if ((int)reportCaptureCurrentProcessStatus == selectedReportCaptureStatus)
          {
            execResult = ExecutionResult.True;
          }
          else
          {
            execResult = ExecutionResult.False;
          }
        }
      }

      return execResult;
    }
  }
}
