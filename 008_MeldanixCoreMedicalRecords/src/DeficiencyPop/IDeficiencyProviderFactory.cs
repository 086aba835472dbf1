namespace Meldanix.Core.MedicalRecords.DeficiencyPop
{
	internal interface IDeficiencyProviderFactory
	{
		/// <summary>
		/// Provider for one physician, built with the filters supplied.
		/// </summary>
		IDeficiencyProvider GetDeficiencyProvider(long physicianID, IDeficiencyFilterProvider deficiencyFilterProvider);
	}
}
