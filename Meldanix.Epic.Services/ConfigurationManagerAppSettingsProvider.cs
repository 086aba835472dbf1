/*
 * Looks up a setting by key in the application's appSettings section.
 */
using System.Configuration;

namespace Meldanix.Epic.Services
{
	internal sealed class ConfigurationManagerAppSettingsProvider : IAppSettingsProvider
	{
		public string GetSetting( string key )
			=> ConfigurationManager.AppSettings[ key ];
	}
}
