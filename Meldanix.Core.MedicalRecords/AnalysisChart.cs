/*
 * Reassigns or unassigns charts for analysis and reanalysis after screening each chart, and
 * reports the charts it refused. Every public method follows the same path. A screening helper
 * loads the charts through ChartDataAccess for the MRMS control system and splits them into valid
 * IDs and ChangeChartFailureReason entries with localized messages. Only the valid IDs then go to
 * ChartAnalysis, along with the matching transaction log action. Reassignment screens by facility,
 * and also by queue access for analysis under a workflow analysis system; unassignment screens out
 * only charts on hold.
 */
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Logging.Audit;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.MedicalRecords.Abstractions;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Core.MedicalRecords.Interfaces;
using Meldanix.Core.MedicalRecords.Serialization;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Localization;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Services;
using Meldanix.Services.Common;
using Meldanix.Types;
using Microsoft.Extensions.Logging;

namespace Meldanix.Core.MedicalRecords
{
  internal class AnalysisChart
  {
    internal static List<ChangeChartFailureReason> ReassignChartsForAnalysisWithChecks(Session session,
      List<long> chartIDs, long analystID)
    {
      List<long> validChartIDs;
      var failedChartReasons = getUnauthoriziedFailuresList(session, chartIDs, analystID, true, out validChartIDs);

      ChartAnalysis.ReassignChartsForAnalysis(session, validChartIDs.ToArray(), analystID, DeficiencyTransactionLogAction.ReAssignAnalyst);

      return failedChartReasons;
    }

    internal static List<ChangeChartFailureReason> ReassignChartsForReanalysisWithChecks(Session session,
      List<long> chartIDs, long reanalystID)
    {
      List<long> validChartIDs;
      // Passing false for isAnalysis skips the queue checks, so reanalysts are screened on
      // facility alone.
      var failedChartReasons = getUnauthoriziedFailuresList(session, chartIDs, reanalystID, false, out validChartIDs);

      ChartAnalysis.ReassignChartsForReanalysis(session, validChartIDs.ToArray(), reanalystID, DeficiencyTransactionLogAction.ReAssignReanalyst);

      return failedChartReasons;
    }

    internal static List<ChangeChartFailureReason> UnassignChartsForAnalysisWithChecks(Session session, long[] chartIDs)
    {
      List<long> validChartIDs;
      var failedChartReasons = getOnHoldFailuresList(session, chartIDs, out validChartIDs);

      // Unassigning reuses the reassign call with analyst ID 0 and the Unassign log action. Charts
      // on hold were already removed from the list.
      ChartAnalysis.ReassignChartsForAnalysis(session, validChartIDs.ToArray(), 0, DeficiencyTransactionLogAction.Unassign);

      return failedChartReasons;
    }

    internal static List<ChangeChartFailureReason> UnassignChartsForReanalysisWithChecks(Session session, long[] chartIDs)
    {
      List<long> validChartIDs;
      var failedChartReasons = getOnHoldFailuresList(session, chartIDs, out validChartIDs);

      ChartAnalysis.ReassignChartsForReanalysis(session, validChartIDs.ToArray(), 0, DeficiencyTransactionLogAction.Unassign);

      return failedChartReasons;
    }

    private static ChartList getChartsForUnassign(Session session, long[] chartIDs)
    {
      var dac = new ChartDataAccess(session);

      return dac.GetChartsForMRControlSys(chartIDs, MedicalControlSystem.MRMS);
    }

    /// <summary>
    /// An ID that the chart lookup does not return lands in neither list, so that chart is neither
    /// changed nor reported as failed.
    /// </summary>
    private static List<ChangeChartFailureReason> getOnHoldFailuresList(Session session, long[] chartIDs, out List<long> validChartIDs)
    {
      var failedCharts = new List<ChangeChartFailureReason>();
      var validCharts = new List<long>();

      foreach (var chart in getChartsForUnassign(session, chartIDs))
      {
        if(chart.IsOnHold)
        {
          failedCharts.Add(new ChangeChartFailureReason(chart.ID, chart.ChartIDNumber, Strings.GetString("STR_RC_UNASSIGN_CHART_IS_SUSPENDED")));
        }
        else
        {
          validCharts.Add(chart.ID);
        }
      }

      validChartIDs = validCharts;
      return failedCharts;
    }

    /// <summary>
    /// The facilities checked are those authorized for the target userID, not for the session user.
    /// Example: the target is authorized for facilities A and B, and the charts sit at A, B and C.
    /// The C chart fails with the facility message. When isAnalysis is false, the A and B charts
    /// are valid at once.
    /// </summary>
    private static List<ChangeChartFailureReason> getUnauthoriziedFailuresList(Session session, List<long> chartIDs, long userID, bool isAnalysis, out List<long> validChartIDs)
    {
      var failedCharts = new List<ChangeChartFailureReason>();
      var validCharts = new List<long>();

      var queueProvider = Common.Core.ServiceProvider.GetRequiredService<Meldanix.Workflow.Providers.IQueueProvider>();
      var facilities = MedicalFacility.GetAuthorizedFacilities(session, userID);
      var dac = new ChartDataAccess(session);
      var chartList = dac.GetChartsForMRControlSys(chartIDs.ToArray(), MedicalControlSystem.MRMS);

      foreach(var chart in chartList)
      {
        if(!facilities.Contains(chart.Facility))
        {
          failedCharts.Add(new ChangeChartFailureReason(chart.ID, chart.ChartIDNumber, Strings.GetString("STR_RC_CHANGE_ANALYST_FAILED_FACILITY")));
        }
        else if(WorkflowUtility.IsWorkflowAnalysisSystem(session) && isAnalysis)
        {
          Meldanix.Workflow.IQueue queue = null;
          // The lookup prefers the chart's virtual e-form when its ID is above 0 and takes the
          // first MRM queue of Charts type. If that yields none, it falls back to a work item
          // built from the chart itself.
          if(chart.VirtualEFormDocumentID > 0)
          {
            var eform = chart.GetVirtualEForm();
            queue = queueProvider.GetQueuesForItem(session.DataSourceName, eform)
                                 .OfType<Meldanix.Workflow.MedicalRecords.IMRMQueue>().FirstOrDefault(candidate => candidate.MRMQueueType == Meldanix.Workflow.MRMQueueType.Charts);
          }
          if(queue == null)
          {
            var mrmQueue = queueProvider.GetQueuesForItem(session.DataSourceName, chart.CreateChartWorkItem())
                .OfType<Meldanix.Workflow.MedicalRecords.IMRMQueue>().FirstOrDefault(candidate => candidate.MRMQueueType == Meldanix.Workflow.MRMQueueType.Charts);
            queue = mrmQueue;
          }

          // If neither item has a Charts queue, the access check below has no queue to test, so
          // the chart fails. continue keeps it out of the valid list.
          if(queue == null)
          {
            failedCharts.Add(new ChangeChartFailureReason(chart.ID, chart.ChartIDNumber,
                                                          Strings.GetString("STR_RC_CHANGE_ANALYST_FAILED_CHART")));
            continue;
          }

          // The check asks whether the target user holds the Charting privilege for this chart in
          // the found queue.
          if(!MedicalUserInfo.HasChartAccess(session, MedicalRecordsPrivilegeType.Charting, queue.ID, chart.ID, userID))
          {
            failedCharts.Add(new ChangeChartFailureReason(chart.ID, chart.ChartIDNumber,
                                                          Strings.GetString("STR_RC_CHANGE_ANALYST_FAILED_QUEUE")));
            continue;
          }
        }

        validCharts.Add(chart.ID);
      }

      validChartIDs = validCharts;
      return failedCharts;
    }
  }
}
