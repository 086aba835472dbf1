using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords
{
	/// <summary>
	/// A list of DocumentTypeXSystemTasks.
	/// </summary>
	/// <nav>products,medical_records,med_rec_session,med_rec_object</nav>
	public class DocumentTypeXSystemTaskList : DataObjectList<DocumentTypeXSystemTask>
	{
	}
}
