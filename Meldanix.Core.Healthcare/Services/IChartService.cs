/*
 * Checks whether a user is admitting or attending physician for the given MPI number.
 */
using Meldanix.Common.Core.Healthcare;

namespace Meldanix.Core.Healthcare.Services
{
	public interface IChartService
	{
		bool IsAdmittingOrAttendingPhysician(string dataSourceName, long userID, long mpiNumber);
	}
}
