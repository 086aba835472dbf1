using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords.Data
{
    /// <summary>
    /// Provides data access for all Chart Search Operations for Chart Access Admin staff.
    /// Description: 
    /// This specific class applies the facility security override and ignores VIP chart access security, so it
    /// looks at all charts that meet the specified search criteria (rather than the ones that a chart access
    /// admin user has chart access to).
    /// </summary>
    internal class ChartAccessAdminSearchDataAccess : ChartSearchDataAccessBase
    {
        public ChartAccessAdminSearchDataAccess(string datasourceName)
            : base(datasourceName)
        {
        }

        public ChartAccessAdminSearchDataAccess(Session session)
            : base(session)
        {
        }

        /// <summary>
        /// True means the facility constraint is always added, even when facility-based security is
        /// off.
        /// </summary>
        internal override bool ApplyFacilitySecurityOverride
        {
            get { return true; }
        }

        /// <summary>
        /// True drops the VIP access join and constraint, so restricted charts show up in results.
        /// </summary>
        internal override bool IgnoreVIPSecurity
        {
            get { return true; }
        }
    }
}
