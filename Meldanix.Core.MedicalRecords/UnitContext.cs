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
using Meldanix.Types;
using Meldanix.Unity;
using Meldanix.Common.Core;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// MedicalRecords context class for restricting access to charts by medical unit.
    /// </summary>
    /// <seealso cref="Meldanix.Core.MedicalRecords.MedicalRecordsContext" />
    internal class UnitContext : MedicalRecordsContext
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UnitContext"/> class.
        /// </summary>
        /// <param name="session">The Session.</param>
        public UnitContext(Session session)
            : base(session)
        { }

        /// <summary>
        /// Applies the access rights to the chart.
        /// </summary>
        /// <param name="chart">The chart.</param>
        /// <returns></returns>
        protected override Chart applyAccessRights(Chart chart)
        {
            // The privilege check runs before the unit lookup, so a user without the medical-units
            // privilege is stopped before any access is granted.
            Privilege.CheckPrivilege(Session, MedicalRecordsPrivilegeType.MedicalUnitsPrivilege);

            // Access is granted only when the chart's default unit appears among the user's
            // assigned units.
            if (MedicalUnit.GetAssignedMedicalUnits(Session).Find(chart.DefaultUnitNumber) != null)
            {
                grantAccess(chart);
            }

            return chart;
        }
    }
}
