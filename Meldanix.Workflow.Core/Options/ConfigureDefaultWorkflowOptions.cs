using System;
using System.Configuration;

using Meldanix.Applications.Web;
using ConfigSections = Meldanix.Applications.Web.ConfigSections;
using Meldanix.Workflow.Shared;

using Microsoft.Extensions.Options;

namespace Meldanix.Workflow.Core.Options
{
    /// <summary>
    /// Defines an implementation of <seealso cref="IConfigureOptions{TOptions}"/> for <seealso cref="WorkflowOptions"/>.
    /// </summary>
    [Attributes.ExcludeFromUnitTestCodeCoverage("Workflow options are tested by the unit tests that make use of them")]
    internal class ConfigureDefaultWorkflowOptions : IConfigureOptions<WorkflowOptions>
    {
        /// <summary>
        /// Configures the provided workflow options.
        /// </summary>
        /// <param name="options">The options instance to apply the configured values to.</param>
        /// <exception cref="ArgumentNullException"> Thrown when the options instance to configure is null.</exception>
        public void Configure(WorkflowOptions options)
        {
            // Configuration is applied to the instance passed in, so a null instance is rejected
            // before any setting is read.
            Guard.VerifyArgumentNotNull(options, nameof(options));

            // Both settings fall back to defaults when the key is absent or cannot be parsed, so a
            // typo in either value goes unnoticed at startup.
            options.Platform = GetAppSettingAsEnum(AppSettingNames.WorkflowPlatform, Platforms.Utility);
            // The value is passed on without any range check, so a setting such as 150 or -1
            // reaches the options as written.
            options.CompressionQuality = GetAppSetting(AppSettingNames.CompressionQuality, 100L);

            // The section is looked up again on each access; the null test must come first,
            // because without it the EnableChecksum read would throw when the section is absent.
            if (ConfigSections.AppServerPopConfigSection.GetAppServerPopConfigSectionSettings() != null
                && ConfigSections.AppServerPopConfigSection.GetAppServerPopConfigSectionSettings().EnableChecksum.Value)
            {
                // Both values are read from the config section rather than from appSettings, so
                // the EnableLegacyChecksumCreation and DPChecksum names in AppSettingNames play no
                // part here.
                options.EnableLegacyChecksumCreation = ConfigSections.AppServerPopConfigSection.GetAppServerPopConfigSectionSettings().EnableLegacyChecksumCreation.Value;
                options.PopChecksumKey = ConfigSections.AppServerPopConfigSection.GetAppServerPopConfigSectionSettings().ChecksumKey.Value;

                // An empty or whitespace-only key is rejected the same as a missing one, so
                // startup stops instead of running with checksums enabled and no key; when
                // checksums are off, PopChecksumKey keeps its empty default and no check is made.
                if (string.IsNullOrWhiteSpace(options.PopChecksumKey))
                {
                    throw new ConfigurationErrorsException("ChecksumKey is not configured, please add the appropriate key for Pop Integrations.");
                }
            }
        }

        /// <summary>
        /// Gets the value of the specified <paramref name="appSettingName"/> app setting as a <see cref="bool"/>, but only if
        /// said app setting has a value in App.config; otherwise, the given <paramref name="defaultValue"/> is returned.
        /// </summary>
        /// <param name="appSettingName">The name of the app setting containing the value to retrieve.</param>
        /// <param name="defaultValue">The default value to return if the app setting is not found in App.config.</param>
        /// <returns>The value of the specified <paramref name="appSettingName"/>app setting as a <see cref="bool"/>,
        /// if the app setting has a value in App.config; otherwise, the given <paramref name="defaultValue"/> is returned.</returns>
        private bool GetAppSetting(string appSettingName, bool defaultValue)
        {
            Guard.StringIsNotNullOrWhitespace(appSettingName, nameof(appSettingName));

            string value = ConfigurationManager.AppSettings[appSettingName];
            // AppSettings returns null only when the key is missing, so this branch separates an
            // absent key from one whose value is present but invalid.
            if (value == null)
            {
                return defaultValue;
            }

            // Only "true" or "false", in any case and with surrounding whitespace allowed, will
            // parse; "1", "yes" or an empty value returns the default.
            if (!bool.TryParse(value, out bool result))
            {
                return defaultValue;
            }

            return result;
        }

        /// <summary>
        /// Gets the value of the specified <paramref name="appSettingName"/> app setting as a <see cref="long"/>, but only if
        /// said app setting has a value in App.config; otherwise, the given <paramref name="defaultValue"/> is returned.
        /// </summary>
        /// <param name="appSettingName">The name of the app setting containing the value to retrieve.</param>
        /// <param name="defaultValue">The default value to return if the app setting is not found in App.config.</param>
        /// <returns>The value of the specified <paramref name="appSettingName"/>app setting as an <see cref="long"/>,
        /// if the app setting has a value in App.config; otherwise, the given <paramref name="defaultValue"/> is returned.</returns>
        private long GetAppSetting(string appSettingName, long defaultValue)
        {
            Guard.StringIsNotNullOrWhitespace(appSettingName, nameof(appSettingName));
            Guard.DoNotVerify(defaultValue);

            string value = ConfigurationManager.AppSettings[appSettingName];
            if (value == null)
            {
                return defaultValue;
            }

            // A value that is not a whole number in the current culture, or that falls outside the
            // range of long, falls back to the default silently instead of failing startup. For
            // example, "85" gives 85, while "85%" or "high" gives the default.
            if (!long.TryParse(value, out long result))
            {
                return defaultValue;
            }

            return result;
        }

        /// <summary>
        /// Gets the value of the specified <paramref name="appSettingName"/> app setting as a <see cref="string"/>, but only if
        /// said app setting has a value in App.config; otherwise, the given <paramref name="defaultValue"/> is returned.
        /// </summary>
        /// <param name="appSettingName">The name of the app setting containing the value to retrieve.</param>
        /// <param name="defaultValue">The default value to return if the app setting is not found in App.config.</param>
        /// <returns>The value of the specified <paramref name="appSettingName"/>app setting as a <see cref="string"/>,
        /// if the app setting has a value in App.config; otherwise, the given <paramref name="defaultValue"/> is returned.
        /// </returns>
        private string GetAppSetting(string appSettingName, string defaultValue)
        {
            Guard.StringIsNotNullOrWhitespace(appSettingName, nameof(appSettingName));
            Guard.DoNotVerify(defaultValue);

            string value = ConfigurationManager.AppSettings[appSettingName];
            if (value == null)
            {
                return defaultValue;
            }

            // An empty string that is present in the config is returned as is, not replaced by the
            // default; only a missing key yields defaultValue.
            return value;
        }

        /// <summary>
        /// Gets the value of the specified <paramref name="appSettingName"/> app setting as a <see cref="Enum"/>, but only if
        /// said app setting has a value in App.config; otherwise, the given <paramref name="defaultValue"/> is returned.
        /// </summary>
        /// <typeparam name="Tenum">The type of the enum.</typeparam>
        /// <param name="appSettingName">The name of the app setting containing the value to retrieve.</param>
        /// <param name="defaultValue">The default value to return if the app setting is not found in App.config.</param>
        /// <returns>The value of the specified <paramref name="appSettingName"/> app setting as a <see cref="Enum"/>,
        /// if the app setting has a value in App.config; otherwise, the given <paramref name="defaultValue"/> is returned.
        /// </returns>
        private Tenum GetAppSettingAsEnum<Tenum>(string appSettingName, Tenum defaultValue)
            where Tenum : struct
        {
            Guard.DoNotVerify(defaultValue);
            Guard.StringIsNotNullOrWhitespace(appSettingName, nameof(appSettingName));

            string value = ConfigurationManager.AppSettings[appSettingName];
            if (value == null)
            {
                return defaultValue;
            }

            // The match ignores case, so "utility" and "Utility" both parse. Enum.TryParse also
            // accepts a numeric string, even one that matches no defined member, and returns it as
            // that value.
            if (!Enum.TryParse<Tenum>(value, true, out Tenum result))
            {
                return defaultValue;
            }

            return result;
        }

        /// <summary>
        /// Holds the names of all app settings used by this configure class.
        /// </summary>
        private static class AppSettingNames
        {
            /// <summary>
            /// Gets the name of the app setting containing the current Workflow platform.
            /// </summary>
            public const string WorkflowPlatform = "WorkflowPlatform";
            /// <summary>
            /// Gets the name of the app setting containing the compression quality to use on JPEG image files.
            /// </summary>
            public const string CompressionQuality = "CompressionQuality";
            /// <summary>
            /// Gets the name of the app setting indicating whether or not to allow legacy checksums to still be created.
            /// </summary>
            public const string EnableLegacyChecksumCreation = "EnableLegacyChecksumCreation";
            /// <summary>
            /// Gets the name of the app setting containing the checksum key for notification generation to pop checks.
            /// </summary>
            public const string DPChecksum = "DPChecksum";
        }
    }
}
