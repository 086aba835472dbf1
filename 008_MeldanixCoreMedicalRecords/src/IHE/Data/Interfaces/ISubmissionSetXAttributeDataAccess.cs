namespace Meldanix.Core.MedicalRecords.IHE.Data.Interfaces
{
	/// <summary>
	/// Attribute rows belonging to a submission set.
	/// </summary>
	public interface ISubmissionSetXAttributeDataAccess
	{
		System.Collections.Generic.IEnumerable<IHESubmissionSetXAttribute> FromID(long ID);
		void Delete(long ID);
	}
}
