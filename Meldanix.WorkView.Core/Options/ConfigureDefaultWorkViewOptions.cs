/*
 * Supplies default WorkViewOptions from the application's appSettings through the
 * IConfigureOptions hook, which the options system calls on options instances it builds. Only the
 * platform is set, taken from the WorkViewPlatform setting.
 */
using Microsoft.Extensions.Options;
using System.Configuration;

namespace Meldanix.WorkView.Core.Options
{
	internal class ConfigureDefaultWorkViewOptions : IConfigureOptions<WorkViewOptions>
	{
		// defaults
		public void Configure(WorkViewOptions options)
		{
			options.Platform = getAppSetting(AppSettingNames.WorkViewPlatform, Platforms.ClassicClient);
		}

		/// <summary>
		/// Falls back to the default when the setting is missing or when bool.TryParse rejects it,
		/// so a value such as "yes" yields the default.
		/// </summary>
		private bool getAppSetting(string appSettingName, bool defaultValue)
		{
			string appSettingValue = ConfigurationManager.AppSettings[appSettingName];
			if (appSettingValue is null)
			{
				return defaultValue;
			}
			if (!bool.TryParse(appSettingValue, out bool value))
			{
				return defaultValue;
			}
			return value;
		}

		private T getAppSetting<T>(string appSettingName, T defaultValue) where T : struct
		{
			string appSettingValue = ConfigurationManager.AppSettings[appSettingName];
			if (appSettingValue is null)
			{
				return defaultValue;
			}
			// The parse ignores case, so "classicclient" matches Platforms.ClassicClient. A
			// missing or unparseable value yields the default, and Enum.TryParse also accepts a
			// numeric string.
			if (!System.Enum.TryParse(appSettingValue, ignoreCase: true, out T value))
			{
				return defaultValue;
			}
			return value;
		}

		private static class AppSettingNames
		{
			public const string WorkViewPlatform = "WorkViewPlatform";
		}
	}
}
