/*
 * Reads the data source name from the "dmsdatasource" app setting once, in the constructor, and
 * exposes it to consumers of IDataSourceProvider.
 */
using System;
using Meldanix.Common;
using Meldanix.Epic.Logging;

namespace Meldanix.Epic.ROI.Services
{
    /// <inheritdoc cref="IDataSourceProvider"/>
    internal sealed class AppSettingsDataSourceProvider : IDataSourceProvider
    {
        #region Constants

        private const string _dataSourceAppSettingsKey = "dmsdatasource";
        private const string _dataSourceAppSettingsDefaultValue = "[Datasource]";

        #endregion // Constants

        #region IDataSourceProvider Members

        public string DataSourceName { get; }

        #endregion // IDataSourceProvider Members

        #region Constructor

        public AppSettingsDataSourceProvider(Meldanix.Epic.Services.IAppSettingsProvider appSettingsProvider)
        {
            Guard.VerifyArgumentNotNull(appSettingsProvider, nameof(appSettingsProvider));

            DataSourceName = appSettingsProvider.GetSetting(_dataSourceAppSettingsKey);
            // A blank value, or the placeholder "[Datasource]" in any letter case, only logs an
            // error. The constructor does not throw, so DataSourceName keeps whatever was read,
            // including null or the placeholder.
            if (string.IsNullOrWhiteSpace(DataSourceName) || string.Equals(_dataSourceAppSettingsDefaultValue, DataSourceName, StringComparison.OrdinalIgnoreCase))
            {
                TraceWriterProvider.Current.WriteError(ROITraceCategory.AppSettings, $"DataSource has not been configured.");
            }
        }

        #endregion // Constructor
    }
}
