/*
 * Reads the medical alert rows for one patient index ID. The query is built once as a static field
 * and shared by all instances, and mpiID is the only value supplied on each call.
 */
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Healthcare.Data
{
    internal class MPIXMedicalAlertDataAccess : DataAccessBase
    {
        internal MPIXMedicalAlertDataAccess(string datasourceName)
            : base(datasourceName) { }

        internal MPIXMedicalAlertList GetMedicalAlerts(long mpiID)
        {
            return _getMPIXMedicalAlerts.ExecuteListAs<MPIXMedicalAlertList>(NewDataOperation(), mpiID);
        }

        private static IQuery _getMPIXMedicalAlerts = Select.From<mpixmedalert>().Where
            .Column(mpixmedalert.Columns.MPINUM).Equals.Value.EndQuery;
    }
}
