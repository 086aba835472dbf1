using System.Collections.Generic;

namespace Meldanix.Core.MedicalRecords
{
	/// <summary>
	/// Relationship of Patients (mpinum) to the applied Confidentiality codes (mrconfcodexpatient.confcodenum) used to validating VVIP related logic
	/// </summary>
	public class ConfidentialityCodeXPatientListByMPIID : Dictionary<long, HashSet<long>>
	{
	}
}
