namespace Meldanix.Core.MedicalRecords.IHE.Data.Interfaces
{
	/// <summary>
	/// Code rows belonging to a submission set.
	/// </summary>
	public interface ISubmissionSetXCodeDataAccess
	{
		System.Collections.Generic.IEnumerable<IHESubmissionSetXCode> FromID(long ID);
		void Delete(long ID);
	}
}
