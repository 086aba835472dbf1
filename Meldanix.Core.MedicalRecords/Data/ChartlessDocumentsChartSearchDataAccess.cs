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
    /// Provides data access for Chart Search Operations used for chartless documents.
    /// Description: 
    /// This specific class applies the facility security override while still enforcing VIP chart access security.
    /// </summary>
    internal class ChartlessDocumentsChartSearchDataAccess : ChartSearchDataAccessBase
    {
        public ChartlessDocumentsChartSearchDataAccess(string datasourceName)
            : base(datasourceName)
        {
        }

        public ChartlessDocumentsChartSearchDataAccess(Session session)
            : base(session)
        {
        }

        /// <summary>
        /// The facility limit is always applied, but VIP chart access rules still filter the
        /// results.
        /// </summary>
        internal override bool ApplyFacilitySecurityOverride
        {
            get { return true; }
        }

        internal override bool IgnoreVIPSecurity
        {
            get { return false; }
        }
    }
}
