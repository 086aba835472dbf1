using Meldanix.Applications.Web.ConfigSections;
using Meldanix.Common;

namespace Meldanix.ContentComposer.Shared
{
    /// <summary>
    /// Implements <see cref="IContentComposerConfiguration"/> using configuration from the web.config file
    /// </summary>
    public class ContentComposerConfiguration : IContentComposerConfiguration
    {
        /// <summary>
        /// Holds the section itself rather than copied values, so each property reads the section's
        /// current element on every access.
        /// </summary>
        private readonly ContentComposerConfigSection _config;

        /// <summary>
        /// Initializes a new instance of the <see cref="ContentComposerConfiguration"/> class.
        /// </summary>
        /// <param name="config">Content Composer configuration section from web.config.</param>
        public ContentComposerConfiguration(ContentComposerConfigSection config)
        {
            // Rejects a null section here so the property getters can dereference it without
            // checks.
            Guard.VerifyArgumentNotNull(config, nameof(config));
            _config = config;
        }

        /// <summary>
        /// Gets the client identifier.
        /// </summary>
        public string ClientId => _config.ClientId.Value;

        /// <summary>
        /// Gets the client secret.
        /// </summary>
        public string ClientSecret => _config.ClientSecret.Value;

        /// <summary>
        /// Gets the username.
        /// </summary>
        public string Username => _config.Username.Value;

        /// <summary>
        /// Gets the password.
        /// </summary>
        public string Password => _config.Password.Value;
    }
}
