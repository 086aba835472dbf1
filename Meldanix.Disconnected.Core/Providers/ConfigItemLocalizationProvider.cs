/*
 * Localization stub: both lookups ignore the type and ID and return defaultName unchanged, so a
 * caller that omits it gets null.
 */
using Meldanix.Disconnected.Core;

namespace Meldanix.Disconnected.Core.Providers
{
	internal sealed class ConfigItemLocalizationProvider : IConfigItemLocalizationProvider
	{
		public string GetLocalizedName(ConfigurationItemType type, long requestedID, string defaultName = null)
		{
			return defaultName;
		}

		public string GetLocalizedAutoName(ConfigurationItemType type, long requestedID, string defaultName = null)
		{
			return defaultName;
		}
	}
}
