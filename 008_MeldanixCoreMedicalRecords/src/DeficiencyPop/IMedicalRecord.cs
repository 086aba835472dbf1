namespace Meldanix.Core.MedicalRecords.DeficiencyPop
{
	/// <summary>
	/// Medical record ID paired with its assigning authority code.
	/// </summary>
	internal interface IMedicalRecord
	{
		long ID { get; }
		string AssigningAuthorityCode { get; }
	}
}
