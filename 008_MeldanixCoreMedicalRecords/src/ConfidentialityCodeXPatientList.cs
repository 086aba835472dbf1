using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords
{
	/// <summary>
	/// container to list multiple ConfidentialityCodeXPatient
	/// </summary>
	public class ConfidentialityCodeXPatientList : DataObjectList<ConfidentialityCodeXPatient> { };
}
