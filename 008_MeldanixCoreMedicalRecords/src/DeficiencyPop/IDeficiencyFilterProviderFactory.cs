namespace Meldanix.Core.MedicalRecords.DeficiencyPop
{
	/// <summary>
	/// Creates the filter provider and can clear the active filter.
	/// </summary>
	internal interface IDeficiencyFilterProviderFactory
	{
		IDeficiencyFilterProvider GetDeficiencyFilterProvider();
		void ClearFilter();
	}
}
