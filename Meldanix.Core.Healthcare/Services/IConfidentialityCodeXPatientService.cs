/*
 * Per-patient checks, keyed by MPI ID, for VVIP status and for access.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Healthcare;

namespace Meldanix.Core.Healthcare.Services
{
	public interface IConfidentialityCodeXPatientService
	{
		bool IsVVIP(long mpiID);
		bool HasAccess(long mpiID);
	}
}
