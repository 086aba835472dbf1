using System.Linq;
using Meldanix;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Common.Canvas;
using DisplayColumn = Meldanix.Common.Canvas.DisplayColumn;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Serialization;
using Meldanix.Data.Legacy;
using Meldanix.Types;
using Meldanix.Workflow;
using ElementList = Meldanix.Types.ElementList;

namespace Meldanix.Core.MedicalRecords.Facade
{
    /// <summary>
    /// Facade over chart holds for the session user; every list it returns has already been cut
    /// down by the confidentiality filter.
    /// </summary>
    internal class ChartHoldModule : MRMModuleBase
    {
        /// <summary>
        /// No context privilege is asked here: the hold queues are offered by their user privileges.
        /// </summary>
        internal ChartHoldModule(Session session)
            : base(session)
        {
        }

        /// <summary>
        /// Only display columns for the chart hold context may be requested through this module.
        /// </summary>
        protected override UIContextType[] AllowedDisplayColumns => new[]
                                                                    {
                                                                        UIContextType.ChartHold
                                                                    };

        /// <summary>
        /// Given a privilege, get a list of charts that are in a non-federated text editor queue and have holds (from the quality/UM
        /// department) against it that need resolved within the context of that hold type
        /// </summary>
        /// <param name="queueType"> privilege option selected that dictates which charts to get that are in a non-federated text editor queue
        /// and have holds (ex. from the quality/UM department) against it that need resolved</param>
        /// <returns> a list of charts filtered by those that are confidential and a total count for all charts </returns>
        internal SearchResultsWrapper<ChartHoldList> GetChartHoldsForUser(ChartHoldQueueType queueType)
        {
            ChartHoldList charts = ChartHold.GetChartHoldsForUser(Session, queueType);
            // The count is taken before filtering, so the total counts every hold found,
            // confidential ones included, while the second count counts only what the user may
            // see.
            long TotalCount = charts.Count;

            // Filtering removes entries from the list in place, so charts.Count after this line
            // can be smaller than TotalCount.
            MRMConfidentialityHelper.FilterChartHolds(Session, charts, ConfidentialityFilterType.PatientsChartsandDocuments);

            return new SearchResultsWrapper<ChartHoldList>(TotalCount, charts.Count, charts);
        }

        /// <summary>
        /// Gets all the hold reasons in a chart hold list given the context and the ID of a chart
        /// </summary>
        /// <param name="contextType"> the medical records context the hold reasons are requested in</param>
        /// <param name="chartID"> the ID of a chart corresponding to the chart holds being resolved</param>
        /// <returns> a list of chart hold reasons to be resolved </returns>
        internal ChartHoldList GetChartHoldReasons(MedicalRecordsContextType contextType, long chartID)
        {
            return ChartHold.GetChartHoldReasons(Session, contextType, chartID);
        }


        /// <summary>
        /// Given a list of chart holds, remove them from the given user's chart holds queue
        /// </summary>
        /// <param name="holds"> a list of chart holds that aren't done being reviewed and will returned to the review list </param>
        internal void RemoveHoldsForUser(ElementList holds)
        {
            ChartHold.UserRemoveHolds(Session, holds);
        }

        /// <summary>
        /// Returns the reasons any hold could not be added; the queue IDs mean different things
        /// depending on whether the site runs workflow coding.
        /// </summary>
        internal List<AddChartHoldFailureReason> AddChartHolds(long chartID, long queueID, long workflowQueueID, ElementList chartHoldReasons, MedicalRecordsContextType contextType)
        {
            //if we are a workflow client and this is a request to add a chart hold to the coding queue, set the workflow queue id from the queueidparameter
            if (contextType == MedicalRecordsContextType.Coding && WorkflowUtility.IsWorkflowCodingSystem(Session))
            {
                // On a workflow coding system the caller's queueID is really a workflow queue, so
                // it is moved into workflowQueueID and the plain queue is cleared to zero.
                // Changing this order would lose the value.
                workflowQueueID = queueID;
                queueID = 0;
            }

            return ChartHold.AddHolds(Session, chartID, queueID, workflowQueueID, chartHoldReasons, contextType);
        }

        /// <summary>
        /// Gets all the user's chart holds that they are the notifier for given the chartID
        /// </summary>
        /// <param name="chartID"> the ID of a chart corresponding to the chart holds being resolved</param>
        /// <returns> a list of chart holds to be resolved </returns>
        internal SearchResultsWrapper<ChartHoldList> GetUserChartHoldsForNotifierList(long chartID)
        {
            ChartHoldList charts = ChartHold.GetChartHoldsForNotifierList(Session, chartID);
            // As in GetChartHoldsForUser, the total is counted before confidential holds are
            // removed.
            long TotalCount = charts.Count;

            MRMConfidentialityHelper.FilterChartHolds(Session, charts, ConfidentialityFilterType.PatientsChartsandDocuments);

            return new SearchResultsWrapper<ChartHoldList>(TotalCount, charts.Count, charts);
        }

        /// <summary>
        /// Retrieve the list of chart hold queues for the current user
        /// </summary>
        /// <returns> Returns the list of chart hold queues as an Element the client can present to the user </returns>
        internal Meldanix.Types.ElementList GetUserChartHoldQueuesForSession()
        {
            Meldanix.Types.ElementList chartHoldQueueTypeList = new Meldanix.Types.ElementList("ChartHoldQueueType");
            // Each queue type is offered only if the user holds the matching privilege, so a user
            // with no such privileges gets an empty list, not an error.
            foreach (ChartHoldQueueType queueType in Enum.GetValues(typeof(ChartHoldQueueType)))
            {
                if (Privilege.HasPrivilege(Session, queueType.AsUserMedicalRecordsPrivilegeType()))
                {
                    chartHoldQueueTypeList.Add(UserChartHoldQueue(Session, queueType));
                }
            }

            return chartHoldQueueTypeList;
        }

        /// <summary>
        /// Retrieve the chart hold count for the chart hold queues for the current user
        /// </summary>
        /// <param name="chartID">Chart ID to check in user chart hold queue</param>
        /// <returns> Returns the count of chart holds </returns>
        internal long GetChartHoldCountForUser(long chartID)
        {
            return ChartHold.GetChartHoldCountForUser(Session, chartID);
        }

        /// <summary>
        /// Retrieve the display columns used to successfully display the failures for the add chart holds function
        /// </summary>
        /// <returns> Returns a list of display types used to display the columns in the chart holds grid view </returns>
        internal DisplayColumnList GetDisplayColumnsForAddChartHoldFailures()
        {
            return DisplayColumns.GetAddChartHoldReasonFailuresColumns();
        }

        /// <summary>
        /// Retrieve the display columns used to display the chart holds
        /// </summary>
        /// <returns> Returns a list of display types used to display the columns in the chart holds grid view </returns>
        internal DisplayColumnList GetChartHoldReasonsDisplayColumns()
        {
            return new DisplayColumnList()
                             .AddDisplayColumn(new DisplayColumn("DisplayType", Localization.Strings.GetString("STR_RC_REASON"))
                                                   {
                                                       TextWrapping = true,
                                                       Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
                                                       IsScrollTipField = true
                                                   })
                             .AddDisplayColumn(new DisplayColumn("DocumentTypeName", Localization.Strings.GetString("STR_RC_DOCUMENTTYPE"))
                                                   {
                                                       TextWrapping = true,
                                                       Size = DisplayColumn.SizeInfo.AutoSizedColumn()
                                                   })
                             .AddDisplayColumn(new DisplayColumn("AssignedPhysicianName", Localization.Strings.GetString("STR_RC_IDEFICIENCY_ASSIGNED_PHYSICIAN"))
                                                   {
                                                       TextWrapping = true,
                                                       Size = DisplayColumn.SizeInfo.AutoSizedColumn()
                                                   })
                             .AddDisplayColumn(new DisplayColumn("Date", Localization.Strings.GetString("STR_RC_DATE"))
                                                   {
                                                       TextWrapping = true,
                                                       Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
                                                       IsDateTime = true
                                                   })
                             .AddDisplayColumn(new DisplayColumn("ReasonText", Localization.Strings.GetString("STR_RC_COMMENT"))
                                                   {
                                                       TextWrapping = true,
                                                       Size = DisplayColumn.SizeInfo.AutoSizedColumn()
                                                   });
        }

        /// <summary>
        /// Retrieve the display columns used to display the chart hold notifier list
        /// </summary>
        /// <returns> Returns a list of display types used to display the columns in the chart holds notifier list view </returns>
        internal DisplayColumnList GetChartHoldNotifierDisplayColumns()
        {
            return DisplayColumns.GetNotifierChartHoldListColumns(Session.DataSourceName);
        }

        /// <summary>
        /// Returns null rather than a count when the site setting hides queue counts, which also
        /// avoids running the count query.
        /// </summary>
        private static string GetUserHoldQueueChartCount(Session session, ChartHoldQueueType chartHoldQueueType)
        {
            return MedicalSystemSettings.GetMedicalSystemSettings(session.DataSourceName).ShowQueueCounts ? ChartHold.GetChartHoldsForUserCount(session, chartHoldQueueType).ToString() : null;
        }

        private static Element UserChartHoldQueue(Session session, ChartHoldQueueType chartHoldQueueType)
        {
            Element element = new Element("ChartHoldQueueType");
            // The client identifies the queue by the enum's integer value, so renumbering
            // ChartHoldQueueType would change what the client sends back.
            element.Properties.Add("ID", (int)chartHoldQueueType);
            element.Properties.Add("Name", ((Enum)chartHoldQueueType).LocalizeString());
            element.Properties.Add("ChartCount", ChartHoldModule.GetUserHoldQueueChartCount(session, chartHoldQueueType));

            return element;
        }
    }
}
