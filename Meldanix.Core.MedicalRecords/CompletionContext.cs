/*
 * Opens charts for completion work when the user holds a pending deficiency on the chart. The user
 * is the session user unless ImpersonateUserID is set to a positive ID, which lets the same checks
 * run for another user. The analysis row for the chart and that user must be in ChartCompletion or
 * PreanalysisCompletion status. Document deficiencies are searched first, then chart deficiencies,
 * then chart deficiencies again with the extra flag set, stopping at the first one assigned to the
 * user as physician or resident. No exception is caught here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Data.Legacy;
using Meldanix.Core.MedicalRecords;
using Meldanix.Core.MedicalRecords.Data;

namespace Meldanix.Core.MedicalRecords
{
    internal class CompletionContext : MedicalRecordsContext
    {
        /// <summary>
        /// Holds 0 for no impersonation; it is set only through ImpersonateUserID.
        /// </summary>
        private long _impersonateUserID;

        public CompletionContext(Session session) : base(session)
        {
            _impersonateUserID = 0;
        }

        protected override Chart applyAccessRights(Chart chart)
        {
            long userID;

            // Only a positive value counts: 0 or a negative ID falls back to the session user. For
            // example, ImpersonateUserID 0 with session user 55 checks user 55.
            if (this.ImpersonateUserID > 0)
            {
                userID = this.ImpersonateUserID;
            }
            else
            {
                userID = Session.User.ID;
            }

            ChartAnalysisDataAccess analysisDA = new ChartAnalysisDataAccess(Session);

            ChartAnalysis analysis = analysisDA.GetAnalysis(chart.ID, userID);

            // With no analysis row for this chart and user, or with one in another status,
            // AccessRights stays as it was loaded.
            if (analysis != null)
            {
                if (analysis.Status == ChartAnalysisStatus.ChartCompletion ||
                    analysis.Status == ChartAnalysisStatus.PreanalysisCompletion)
                {
                    // Each later search runs only while this is still false, so a match among the
                    // document deficiencies skips both chart deficiency queries.
                    bool hasAccess = false;
                    // get document deficiencies
                    DocumentDeficiencyList docDefs = chart.GetDocumentDeficiencies(Meldanix.Common.MedicalRecords.DeficiencyStatus.Pending, userID, true);
                    // check if I am assigned to any def
                    for (int i = 0; i < docDefs.Count; i++)
                    {
                        DocumentDeficiency def = docDefs[i];
                        // if so - give access
                        if (def.PhysicianAssignedID == userID || def.ResidentAssignedID == userID)
                        {
                            hasAccess = true;
                            break;
                        }
                    }

                    if (!hasAccess)
                    {
                        // get chart def on areas = "U" or "C"
                        ChartDeficiencyList docDefs1 = new ChartDeficiencyList();

                        docDefs1 = chart.GetChartDeficiencies(Meldanix.Common.MedicalRecords.DeficiencyStatus.Pending, userID);

                        // check if I am assigned to any def
                        for (int i = 0; i < docDefs1.Count; i++)
                        {
                            ChartDeficiency def = docDefs1[i];
                            // if so - give access
                            if (def.PhysicianAssignedID == userID || def.ResidentAssignedID == userID)
                            {
                                hasAccess = true;
                                break;
                            }
                        }

                        if (!hasAccess)
                        {
                            // get chart def on areas "C" provider - check if I am assigned to any def
                            docDefs1 = chart.GetChartDeficiencies(Meldanix.Common.MedicalRecords.DeficiencyStatus.Pending, userID, true);

                            // check if I am assigned to any def
                            for (int i = 0; i < docDefs1.Count; i++)
                            {
                                ChartDeficiency def = docDefs1[i];
                                // if so - give access 
                                if (def.PhysicianAssignedID == userID || def.ResidentAssignedID == userID)
                                {
                                    hasAccess = true;
                                    break;
                                }
                            }
                        }
                    }

                    if (hasAccess)
                    {
                        this.grantAccess(chart);
                    }
                }
            }

            return chart;

        }

        /// <summary>
        /// Set this before loading charts so that applyAccessRights evaluates that user. The value
        /// stays for later calls on this context until it is reset to 0.
        /// </summary>
        public long ImpersonateUserID
        {
            get { return _impersonateUserID; }
            set { _impersonateUserID = value; }
        }
    }
}
