using Meldanix.ADCU.Common;

namespace Meldanix.ADCU.Comparison
{
	/// <summary>
	/// Comparison configuration keys
	/// </summary>
	public class ComparisonConfigurationKeys : ConfigurationKeys
	{
		internal ComparisonConfigurationKeys()
		{
		}
	}
}
