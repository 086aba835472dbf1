/*
 * Enforces Medical Records authorization for analysis work against the session given at
 * construction. One check throws unless the session holds at least one of the listed privileges.
 * The other throws unless the user may open a given chart, either through an explicit chart grant
 * or, for non-VIP charts only, through an authorized facility. Both failures raise the same
 * localized no-permission exception.
 */
using System;
using System.Collections.Generic;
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
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Localization;
using System.Linq;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.DeficiencyPop.Analysis
{
    internal sealed class AnalysisPermissionsModule : IAnalysisPermissionsModule
    {
        public Session Session
        {
            get;
            private set;
        }

        internal AnalysisPermissionsModule(Session session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            this.Session = session;
        }

        /// <summary>
        /// An empty privilege list makes Any return false, so the call always throws.
        /// </summary>
        void IAnalysisPermissionsModule.VerifySessionHasOneOf(params MedicalRecordsPrivilegeType[] medRecPrivs)
        {
            if (!medRecPrivs.Any(priv => Privilege.HasPrivilege(this.Session, priv)))
            {
                throw new MedicalRecordsNoPermissionException(Strings.GetString("STR_RC_USER_DOES_NOT_HAVE_MR_PRIVILEGES"));
            }
        }

        void IAnalysisPermissionsModule.VerifyChartAccess(IChart chart)
        {
            // A null chart passes without any check.
            if (chart != null)
            {
                bool accessIsPermitted = false;
                // A direct chart grant permits access even to a VIP chart. A VIP chart with no
                // grant is refused, because the facility fallback below is skipped for it.
                var chartLookup = ChartAccess.GetChartAccessForUser(this.Session).ToLookup(a => a.ChartID);
                if (chartLookup.Contains(chart.ID))
                {
                    accessIsPermitted = true;
                }
                else if (!chart.IsVIP)
                {
                    var facilities = MedicalFacility.GetAuthorizedFacilities(this.Session).ToLookup(f => f.ID);
                    if (facilities.Contains(chart.FacilityNumber))
                    {
                        accessIsPermitted = true;
                    }
                }

                if (!accessIsPermitted)
                {
                    throw new MedicalRecordsNoPermissionException(Strings.GetString("STR_RC_USER_DOES_NOT_HAVE_MR_PRIVILEGES"));
                }
            }
        }
    }
}
