namespace Meldanix.Core.MedicalRecords.DeficiencyPop
{
	/// <summary>
	/// Master patient index ID paired with its assigning authority.
	/// </summary>
	internal interface IMasterPatientIndex
	{
		long ID { get; }
		string MasterPatientIndexAssigningAuthority { get; }
	}
}
