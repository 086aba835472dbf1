/*
 * Gives the form manager a chart search view model built on the shared base class, with that
 * base's privilege check replaced by an empty one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Core.Healthcare;

namespace Meldanix.Core.MedicalRecords.HealthcareFormManager
{
    internal class ChartSearchViewModel : ChartSearchViewModelBase
    {
        internal ChartSearchViewModel(Session session) : base(session)
        {

        }

        /// <summary>
        /// The empty body means no privilege check is made for the given session.
        /// </summary>
        protected override void CheckPrivileges(Session session)
        {
            //dont check for client privs on java
        }
    }
}
