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
    /// Provides data access for all Chart Search Operations.
    /// Description: 
    /// This is the normal custom search that overrides the base with defaults that should enforce security.
    /// Use whenever possible!
    /// </summary>
    internal class ChartSearchDataAccess : ChartSearchDataAccessBase
    {
        public ChartSearchDataAccess(string datasourceName)
            : base(datasourceName)
        {
        }

        public ChartSearchDataAccess(Session session)
            : base(session)
        {
        }

        /// <summary>
        /// Facility limits come only from UseFacilityBasedSecurity, and VIP chart access is always
        /// enforced.
        /// </summary>
        internal override bool ApplyFacilitySecurityOverride
        {
            get { return false; }
        }

        internal override bool IgnoreVIPSecurity
        {
            get { return false; }
        }
    }
}
