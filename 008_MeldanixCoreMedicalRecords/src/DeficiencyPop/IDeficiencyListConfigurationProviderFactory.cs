using Meldanix.Common.Core.Healthcare;

namespace Meldanix.Core.MedicalRecords.DeficiencyPop
{
	/// <summary>
	/// Builds a list configuration provider bound to the given UI context.
	/// </summary>
	internal interface IDeficiencyListConfigurationProviderFactory
	{
		IDeficiencyListConfigurationProvider GetDeficiencyListConfigurationProvider(UIContextType currentUIContextType);
	}
}
