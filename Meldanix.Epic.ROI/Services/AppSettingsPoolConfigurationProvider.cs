/*
 * Reads the minimum and maximum pool sizes from the "minPoolSize" and "maxPoolSize" app settings
 * once, in the constructor, through getValueFromAppSettings. Each setting falls back to its own
 * default when it is missing or is not an integer. It is also raised to that default when it is
 * smaller, so the minimum is at least 1 and the maximum at least 2.
 */
using Meldanix.Common;
using Meldanix.Epic.Logging;

namespace Meldanix.Epic.ROI.Services
{
    /// <inheritdoc cref="IPoolConfigurationProvider"/>
    internal sealed class AppSettingsPoolConfigurationProvider : IPoolConfigurationProvider
    {
        #region Constants

        private const int _minimumDefaultPoolSize = 1;
        private const int _maximumDefaultPoolSize = 2;

        private const string _minimumPoolSizeAppSettingsKey = "minPoolSize";
        private const string _maximumPoolSizeAppSettingsKey = "maxPoolSize";

        #endregion // Constants

        #region Instance Fields

        private readonly Meldanix.Epic.Services.IAppSettingsProvider _appSettingsProvider;

        #endregion // Instance Fields

        #region IPoolConfigurationProvider Members

        public int MinimumPoolSize { get; }

        public int MaximumPoolSize { get; }

        #endregion // IPoolConfigurationProvider Members

        #region Constructor

        public AppSettingsPoolConfigurationProvider(Meldanix.Epic.Services.IAppSettingsProvider appSettingsProvider)
        {
            Guard.VerifyArgumentNotNull(appSettingsProvider, nameof(appSettingsProvider));

            _appSettingsProvider = appSettingsProvider;

            MinimumPoolSize = getValueFromAppSettings(_minimumPoolSizeAppSettingsKey, _minimumDefaultPoolSize);

            // The two keys are read independently and never compared with each other, so a minimum
            // of 5 with a maximum of 3 is returned as read.
            MaximumPoolSize = getValueFromAppSettings(_maximumPoolSizeAppSettingsKey, _maximumDefaultPoolSize);
        }

        private int getValueFromAppSettings(string key, int defaultValue)
        {
            // int.TryParse fails on null, blank or non-numeric text such as "ten", which leaves
            // value at 0 until the default is assigned.
            if (!int.TryParse(_appSettingsProvider.GetSetting(key), out int value))
            {
                TraceWriterProvider.Current.WriteVerbose(ROITraceCategory.AppSettings, $"'{key}' has not been configured. Defaulting to '{defaultValue}'.");
                value = defaultValue;
            }

            // The default also acts as a floor: maxPoolSize "1" becomes 2 and minPoolSize "0" or
            // "-5" becomes 1, while a larger value such as 10 passes through unchanged.
            if (value < defaultValue)
            {
                value = defaultValue;
                TraceWriterProvider.Current.WriteVerbose(ROITraceCategory.AppSettings, $"'{key}' was less than default value. Defaulting to '{defaultValue}'.");
            }

            TraceWriterProvider.Current.WriteVerbose(ROITraceCategory.AppSettings, $"'{key}' has been read as '{value}'.");

            return value;
        }

        #endregion // Constructor
    }
}
