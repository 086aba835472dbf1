/*
 * Reports whether a user is the admitting or attending physician on at least one chart of an MPI
 * number, based on a chart count.
 */
using Meldanix.Core.Healthcare.Data;

namespace Meldanix.Core.Healthcare.Services
{
    public class ChartService : IChartService
    {
        public bool IsAdmittingOrAttendingPhysician(string dataSourceName, long userID, long mpiNumber)
        {
            var chartDataAccess = new ChartDataAccessBase(dataSourceName);
            return chartDataAccess.GetAdmittingOrAttendingPhysicianChartCount(userID, mpiNumber) > 0;
        }
    }
}
