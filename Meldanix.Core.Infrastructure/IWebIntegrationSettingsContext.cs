using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// Read-only access to webintegrationsettings. A single integration is looked up by its
    /// integration type, a value defined in the database rather than in code.
    /// </summary>
    public interface IWebIntegrationSettingsContext
    {
        /// <summary>
        /// Gets the specified integration type from webintegrationsettings.
        /// </summary>
        /// <param name="integrationType">One of the defined integration types in the database as a reference.</param>
        webintegrationsettings GetWebIntegration(long integrationType);
        /// <summary>
        /// Gets the complete list of web integrations from webintegrationsettings.
        /// </summary>
        IEnumerable<webintegrationsettings> GetWebIntegrations();
    }
}
