/*
 * Holds one lazily created, process-wide registry for the web integration settings data access
 * factory. A factory given to InitializeFactory takes the place of the default, and a null one
 * brings the default back.
 */
using System;

namespace Meldanix.Core.Data
{
    public class WebIntegrationSettingsDataAccessRegistry
    {
        private static Lazy<WebIntegrationSettingsDataAccessRegistry> _instance = new Lazy<WebIntegrationSettingsDataAccessRegistry>(
            () =>
            {
                return new WebIntegrationSettingsDataAccessRegistry();
            }
        );

        public static WebIntegrationSettingsDataAccessRegistry Instance
        {
            get { return _instance.Value; }
        }

        public void InitializeFactory(IWebIntegrationSettingsDataAccessFactory factory)
        {
            _factory = factory;
        }

        /// <summary>
        /// Unlike the public Instance and InitializeFactory, this is internal, so only code in this
        /// assembly can get a factory through the registry. When none is set, it builds a new
        /// default factory on every call.
        /// </summary>
        internal IWebIntegrationSettingsDataAccessFactory GetService()
        {
            return _factory ?? new WebIntegrationSettingsDataAccessFactory();
        }

        private IWebIntegrationSettingsDataAccessFactory _factory;

        private WebIntegrationSettingsDataAccessRegistry()
        { }
    }
}
