/*
 * Handles chart messages that route a chart or deficiency to a reviewer and must move work when
 * they are answered. The GetMessages variants load messages for the session user, by user, by
 * chart or by deficiency, and pass them through FilterRouted. FilterRouted keeps routed kinds
 * addressed to that user. GetMessagesForChartForContext narrows those results to one review
 * context. Reply reassigns first and only then calls the base reply, and CanReply gates it on
 * whether the user is assigned to the chart for the message's privilege type.
 */
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Common.Core;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using Meldanix.Localization;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.Workflow.Providers;

namespace Meldanix.Core.MedicalRecords
{
    public class RouteChartMessage : ChartMessage
    {
        #region Constructors
        [Obsolete("Do not use", true)]
        public RouteChartMessage() : base() { }

        /// <summary>
        /// The routing type comes from the caller and is also reused by CreateReply, so a reply
        /// keeps the same routing type as its source.
        /// </summary>
        public RouteChartMessage(Session session, RoutingType type) : base(session)
        {
            SetRoutingType(type);
        }

        public RouteChartMessage(ChartMessage cm) : base(cm) { }
        #endregion

        #region Static Methods
        /// <summary>
        /// Both overloads hide the base GetMessages with new, so calls made through ChartMessage do
        /// not reach them.
        /// </summary>
        public new static RouteChartMessageList GetMessages(Session session)
        {
            var messageAccess = new ChartMessageDataAccess(session);
            return FilterRouted(messageAccess.GetChartMessagesToUser(session.User.ID), session);
        }

        public static new RouteChartMessageList GetMessages(Session session, long chartID)
        {
            var messageAccess = new ChartMessageDataAccess(session);
            return FilterRouted(messageAccess.GetChartMessagesToUserForChart(session.User.ID, chartID), session);
        }

        /// <summary>
        /// Get route messages for a deficiency
        /// </summary>
        /// <param name="session"></param>
        /// <param name="deficiencyID"></param>
        /// <returns></returns>
        public static RouteChartMessageList GetMessagesForDeficiency(Session session, long deficiencyID)
        {
            var messageAccess = new ChartMessageDataAccess(session);
            return FilterRouted(messageAccess.GetMessagesToUserForDeficiency(session.User.ID, deficiencyID), session);
        }

        public static RouteChartMessageList GetMessagesForChartForContext(Session session, long chartID, MedicalRecordsPrivilegeType context)
        {
            // The chart's routed messages are loaded once and then filtered in memory by the
            // context.
            RouteChartMessageList all = GetMessages(session, chartID);

            var rtl = new RouteChartMessageList();

            // Only Analysis, Reanalysis and Coding select messages. Any other context returns an
            // empty list, and reanalysis-deficiency messages are never returned here. For example,
            // if a chart has two analysis messages and one coding message, the Analysis context
            // returns those two and Reanalysis returns none.
            switch (context)
            {
                case MedicalRecordsPrivilegeType.Analysis:
                    rtl.AddRange(all.Where(m => m.IsRouteAnalysisMessage));
                    break;
                case MedicalRecordsPrivilegeType.Reanalysis:
                    rtl.AddRange(all.Where(m => m.IsRouteReanalysisMessage));
                    break;
                case MedicalRecordsPrivilegeType.Coding:
                    rtl.AddRange(all.Where(m => m.IsRouteCodingMessage));
                    break;
            }

            return rtl;
        }
        #endregion
        #region Private Methods
        private static RouteChartMessageList FilterRouted(IEnumerable<ChartMessage> messages, Session session)
        {
            var rtl = new RouteChartMessageList();
            foreach (var m in messages)
            {
                // A message counts as routed if it carries any of the four route flags. Messages
                // with none of them are dropped, whatever their recipient.
                if (m.IsRouteAnalysisMessage || m.IsRouteCodingMessage || m.IsRouteReanalysisMessage || m.IsRouteReanalysisDeficiencyMessage)
                {
                    // It's my message if I am the recipient
                    if (m.ToUserID == session.User.ID)
                    {
                        rtl.Add(new RouteChartMessage(m));
                    }
                }
            }

            return rtl;
        }

        #endregion

        #region Public Methods
        //
        // Reassign the charts in this message to the message recipient
        //
        private void ReassignRoutedChart()
        {
            // The ID passed on as the target of the reassignment is the message sender's,
            // FromUserID.
            long firstReviewerUserID = this.FromUserID;
            Session session = this.Session;

            bool reassigned = false;

            // The flags are tested in order: analysis, then reanalysis, then coding. Only the
            // first one that is set does any reassignment.
            if (IsRouteAnalysisMessage)
            {
                ChartAnalysis.ReassignChartsForAnalysis(Session, new long[] { ChartID }, firstReviewerUserID, DeficiencyTransactionLogAction.Notes);
                reassigned = true;
            }
            else if (IsRouteReanalysisMessage)
            {
                ChartAnalysis.ReassignChartsForReanalysis(session, new long[] { ChartID }, firstReviewerUserID, DeficiencyTransactionLogAction.Notes);
                reassigned = true;
            }
            else if (IsRouteCodingMessage)
            {
                IQueue wfQueue = null;
                // The workflow queue is looked up only for a positive WorkflowQueueID. With zero
                // or a negative ID, RouteCodingChart receives a null queue.
                if (this.WorkflowQueueID > 0)
                {
                    wfQueue = ServiceProvider.GetRequiredService<IQueueProvider>().GetQueue(session.DataSourceName, this.WorkflowQueueID);
                }
                ChartCodeFlow.RouteCodingChart(session, ChartID, this.CodingQueueID, session.User.ID, wfQueue, firstReviewerUserID);
                reassigned = true;
            }

            // This is reached with no reassignment when the message carries none of the three
            // flags, for example one flagged only as a reanalysis-deficiency route.
            if (!reassigned)
            {
                throw new MedicalRecordsException(Strings.GetString("CHART_COULD_NOT_BE_REASSIGNED"));
            }
        }
        #endregion

        public override bool CanReply()
        {
            Session session = this.Session;

            // Any privilege type other than Coding, Analysis or Reanalysis allows a reply without
            // an assignment check.
            switch (GetPrivilegeType())
            {
                case MedicalRecordsPrivilegeType.Coding:
                    // default to the facilities queue unless this is a workflow review, in which case we need contextual information to know which queue to search for
                    var context = WorkflowUtility.IsWorkflowCodingSystem(session) ? this.WorkflowQueueID : this.CodingQueueID;
                    return Chart.IsUserAssignedToCodingChart(session, this.ChartID, context);

                case MedicalRecordsPrivilegeType.Analysis:
                    return Chart.IsUserAssignedToAnalysisChart(session, this.ChartID);
                case MedicalRecordsPrivilegeType.Reanalysis:
                    return Chart.IsUserAssignedToReanalysisChart(session, this.ChartID);
                default:
                    return true;
            }
        }

        protected override ChartMessage CreateReply()
        {
            return new RouteChartMessage(Session, GetRoutingType());
        }

        public override void Reply(string text)
        {
            // The reassignment must come first. If it throws, base.Reply is never called, so no
            // reply exists for a chart that did not move.
            ReassignRoutedChart();
            base.Reply(text);
        }
    }
}
