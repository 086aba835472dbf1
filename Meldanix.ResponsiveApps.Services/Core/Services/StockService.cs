/*
 * Answers the stock endpoints: a liveness ping, the identity provider address and the full set of
 * client URLs. Each async method runs its work on the thread pool and returns what the StockHelper
 * calls produce. GetConfig is static and can also be called directly with an optional request URI.
 */
using Meldanix.Core;
using Meldanix.ResponsiveApps.Services.Core.Configuration;
using Meldanix.ResponsiveApps.Services.Core.Services.Helpers;
using Meldanix.ResponsiveApps.Services.Models;
using Meldanix.ResponsiveApps.Services.Services;
using Meldanix.WorkView.Core;
using System;
using System.Threading.Tasks;

namespace Meldanix.ResponsiveApps.Services.Core.Services
{
    public class StockService : IStockService
    {
        /// <summary>
        /// Always returns true and does no checks, so it only shows that the service responds.
        /// </summary>
        public async Task<bool> Ping()
        {
            return await Task.Run(() =>
            {
                return true;
            });
        }

        public async Task<ResponsiveAppsModel> GetIdentityProvider()
        {
            return await Task.Run(() =>
            {
                string identityProvider = StockHelper.GetIdentityProvider();
                return new ResponsiveAppsModel()
                {
                    IdentityProvider = identityProvider,
                };
            });
        }

        public async Task<ConfigurationModel> GetConfiguration(Uri requestUri)
        {
            return await Task.Run(() =>
            {
                return GetConfig(requestUri);
            });
        }

        /// <summary>
        /// The files URL is resolved first because the picker and document viewer URLs are built
        /// from it; when it is null, both of those are null too.
        /// </summary>
        public static ConfigurationModel GetConfig(Uri requestUri = null)
        {
            // Any URL may be null when its feature flag is off, and the model carries those nulls
            // unchanged.
            string identityProvider = StockHelper.GetIdentityProvider();
            string workViewApi = StockHelper.GetWorkViewApiUrl(requestUri);
            string workViewFiles = StockHelper.GetWorkViewFilesUrl(requestUri);
            string responsiveAppsApi = StockHelper.GetResponsiveAppsApi(requestUri);
            string workViewPicker = StockHelper.GetWorkViewPickerUrl(workViewFiles);
            string workViewDocumentViewer = StockHelper.GetWorkViewDocumentViewer(workViewFiles);

            return new ConfigurationModel()
            {
                WorkViewApi = workViewApi,
                WorkViewFiles = workViewFiles,
                WorkViewPicker = workViewPicker,
                WorkViewDocumentViewer = workViewDocumentViewer,
                ResponsiveAppsApi = responsiveAppsApi,
                IdentityProvider = identityProvider,
            };
        }
    }
}
