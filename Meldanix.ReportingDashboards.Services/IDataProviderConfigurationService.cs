namespace Meldanix.ReportingDashboards.Services
{
    using System.Collections.Generic;
    using Data;
    using Meldanix.ReportingDashboards.Shared.ConfigurationPropertyBag;
    using FenteLor;

    /// <summary>
    /// Provides services for getting and saving data provider configurations.
    /// </summary>
    public interface IDataProviderConfigurationService
    {
        /// <summary>
        /// Gets the value. Advances the enum to the next value if interperting the value was successful.
        /// </summary>
        /// <param name="enumerator">The enumerator.</param>
        /// <param name="enumerHasMoreItems">if set to <c>true</c> [enum has more items].</param>
        /// <returns>The value.</returns>
        object GetValue(
            IEnumerator<rptdataproviderprops> enumerator,
            out bool enumerHasMoreItems);

        /// <summary>
        /// Saves the configuration.
        /// </summary>
        /// <param name="dataSourceName">The data source name.</param>
        /// <param name="dataProviderId">The data provider id.</param>
        /// <param name="da">The data access.</param>
        /// <param name="configurationPropertyBag">The configuration backing bag.</param>
        void SaveConfiguration(
            string dataSourceName,
            long dataProviderId,
            IDataProviderDataAccess da,
            IConfigurationPropertyBag configurationPropertyBag);
    }
}
