using System.Collections.Generic;

namespace Meldanix.Core.MedicalRecords
{
	/// <summary>
	/// Relationship of Documents (ItemNum) to the applied Confidentiality codes (mrconfcodexitem.confcodenum)
	/// </summary>
	public class ConfidentialityCodesByDocumentID : Dictionary<long, HashSet<long>>
	{
	}
}
