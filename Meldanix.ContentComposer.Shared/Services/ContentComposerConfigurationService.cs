/*
 * Reads the configuration section named "Meldanix.ContentComposer.Core" and wraps it in a
 * ContentComposerConfiguration. It returns null when the section is absent or is not a
 * ContentComposerConfigSection.
 */
using Meldanix.Applications.Web.ConfigSections;
using System.Configuration;

namespace Meldanix.ContentComposer.Shared.Services
{
    /// <summary>
    /// Content composer configuration service.
    /// </summary>
    public class ContentComposerConfigurationService : IContentComposerConfigurationService
    {
        /// <summary>
        /// Retrieve content composer configuration.
        /// </summary>
        /// <returns>Content Composer configuration.</returns>
        public IContentComposerConfiguration GetConfiguration()
        {
            var contentComposerConfigSection = ConfigurationManager.GetSection("Meldanix.ContentComposer.Core") as ContentComposerConfigSection;
            if (contentComposerConfigSection != null)
            {
                return new ContentComposerConfiguration(contentComposerConfigSection);
            }
            // No exception is raised for a missing section, so callers such as TokenService must
            // test the result for null.
            return null;
        }
    }
}
