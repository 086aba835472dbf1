/*
 * Handles routed messages about a single deficiency rather than a whole chart. Replying first
 * looks the deficiency up in the reanalysis-deficiency view and assigns it for reanalysis, then
 * runs the base reply. CanReply uses the same lookup, so a reply is offered only while that view
 * returns the deficiency.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common.MedicalRecords;
using Meldanix.Localization;
using Meldanix.Types;

namespace Meldanix.Core.MedicalRecords
{
    public class RouteDeficiencyChartMessage : ChartMessage
    {
        #region Constructors
        public RouteDeficiencyChartMessage(Session session, RoutingType type) : base(session)
        {
            SetRoutingType(type);
        }

        public RouteDeficiencyChartMessage(ChartMessage cm) : base(cm) { }
        #endregion

        #region Public Methods
        //
        // Reassign the deficiency in this message to the message recipient
        //
        public void ReassignRoutedChart()
        {
            long firstReviewerUserID = this.FromUserID;
            Session session = this.Session;

            // A null result means the deficiency is not in the reanalysis-deficiency view, and the
            // message then throws rather than skipping the reassignment.
            IDeficiency deficiency = Deficiency.GetDeficiencyInReanalysisDeficiencyView(session, this.DeficiencyID);

            if (deficiency != null)
            {
                Deficiency.AssignDeficiencyForReanalysis(session, deficiency, firstReviewerUserID, DeficiencyTransactionLogAction.RouteDeficiency);
            }
            else
            {
                throw new MedicalRecordsException(Strings.GetString("DEFICIENCY_COULD_NOT_BE_REASSIGNED"));
            }
        }

        protected override ChartMessage CreateReply()
        {
            // Replies always use the ReanalysisDeficiency routing type, whatever routing type this
            // message was created with.
            return new RouteDeficiencyChartMessage(this.Session, RoutingType.ReanalysisDeficiency);
        }

        public override void Reply(string text)
        {
            // If the reassignment throws, base.Reply is skipped and no reply is made.
            ReassignRoutedChart();
            base.Reply(text);
        }

        public override bool CanReply()
        {
            return Deficiency.GetDeficiencyInReanalysisDeficiencyView(this.Session, this.DeficiencyID) != null;
        }
        #endregion
    }
}
