/*
 * Checks whether the Epic integration product is licensed on the configured data source. Any
 * exception from getting the license manager or from the product check is logged and reported as
 * not licensed, so callers get false rather than an error.
 */
using System;
using Meldanix.Common;
using Meldanix.Core.License;
using Meldanix.Epic.Logging;

namespace Meldanix.Epic.ROI.Services
{
    /// <inheritdoc cref="ILicenseProvider"/>
    internal sealed class CoreLicenseProvider : ILicenseProvider
    {
        #region Instance Fields

        private readonly IDataSourceProvider _dataSourceProvider;

        #endregion // Instance Fields

        #region Constructor

        public CoreLicenseProvider(IDataSourceProvider dataSourceProvider)
        {
            Guard.VerifyArgumentNotNull(dataSourceProvider, nameof(dataSourceProvider));

            _dataSourceProvider = dataSourceProvider;
        }

        #endregion // Constructor

        #region ILicenseProvider Members

        public bool IsEpicIntegrationLicensed()
        {
            try
            {
                // The license manager is looked up by data source name on every call; nothing is
                // cached here.
                LicenseManager licenseManager = LicenseManager.GetLicenseManager(_dataSourceProvider.DataSourceName);
                return licenseManager.IsProductLicensed(Meldanix.ServerProductCode.EpicIntegration);
            }
            catch (Exception ex)
            {
                ExceptionWriterProvider.WriteException(ex, $"License check failed for Integration for Epic.");
            }

            return false;
        }

        #endregion // ILicenseProvider Members
    }
}
