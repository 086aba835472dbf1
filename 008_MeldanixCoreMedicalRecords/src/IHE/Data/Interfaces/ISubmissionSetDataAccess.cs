using Meldanix.Common.Core.MedicalRecords.IHE;

namespace Meldanix.Core.MedicalRecords.IHE.Data.Interfaces
{
	/// <summary>
	/// Submission sets by ID, with updates to availability status.
	/// </summary>
	public interface ISubmissionSetDataAccess
	{
		IHESubmissionSet FromID(long ID);
		void UpdateAvailabilityStatus(long ID, AvailabilityStatusType availabilityStatus);
		void Delete(long ID);
	}
}
