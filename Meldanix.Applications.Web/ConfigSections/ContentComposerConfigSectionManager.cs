/*
 * Opens a config file from an arbitrary path as a web configuration, reads its ContentComposer
 * section, and exposes the credentials with empty-string fallbacks. TryUpdateSection rewrites
 * those credentials, optionally re-encrypts the section, and saves the file.
 */
using Meldanix.Logging;
using Microsoft.Extensions.Logging;
using System.Configuration;
using System.IO;
using System.Web.Configuration;

namespace Meldanix.Applications.Web.ConfigSections
{
    public class ContentComposerConfigSectionManager
    {
        #region Member Variables

        private readonly System.Configuration.Configuration _config;
        private readonly ContentComposerConfigSection _cocoSection;

        #endregion

        #region Constructor

        /// <summary>
        /// The file's folder is mapped as the root virtual directory "/", with the file's own name
        /// as its config file, so the mapped configuration reads exactly this file. A missing path
        /// leaves both fields null, and every accessor below then falls back.
        /// </summary>
        public ContentComposerConfigSectionManager(string configPath)
        {
            if (File.Exists(configPath))
            {
                var fileInfo = new FileInfo(configPath);
                var mapping = new VirtualDirectoryMapping(fileInfo.DirectoryName, true, fileInfo.Name);
                var fileMap = new WebConfigurationFileMap();
                fileMap.VirtualDirectories.Add("/", mapping);
                _config = WebConfigurationManager.OpenMappedWebConfiguration(fileMap, "/");

                _cocoSection = _config.GetSection("Meldanix.ContentComposer.Core") as ContentComposerConfigSection;
            }
            else
            {
                _config = null;
                _cocoSection = null;
            }
        }

        #endregion

        #region CoCo Configuration Methods

        /// <summary>
        /// A null section or element anywhere in the chain yields string.Empty instead of null.
        /// </summary>
        public string ClientId => _cocoSection?.ClientId?.Value ?? string.Empty;

        public string ClientSecret => _cocoSection?.ClientSecret?.Value ?? string.Empty;

        public string Username => _cocoSection?.Username?.Value ?? string.Empty;

        public string Password => _cocoSection?.Password?.Value ?? string.Empty;

        /// <summary>
        /// True only when the file existed and actually contains the section element, not merely a
        /// registered default.
        /// </summary>
        public bool IsPresent()
        {
            return _cocoSection?.ElementInformation?.IsPresent ?? false;
        }

        public bool TryUpdateSection(string clientId, string clientSecret, string userName, string password,
          bool encrypt = true)
        {
            // When the section is absent there is nothing to write, and this still counts as
            // success.
            if (!IsPresent())
            {
                return true;
            }

            // The section is decrypted before editing, so the new values are saved in clear form
            // unless they are protected again below. With encrypt set to false, a formerly
            // encrypted section is therefore saved unencrypted.
            if (_cocoSection.SectionInformation.IsProtected)
            {
                _cocoSection.SectionInformation.UnprotectSection();
            }

            _cocoSection.ClientId.Value = clientId;
            _cocoSection.ClientSecret.Value = clientSecret;
            _cocoSection.Password.Value = password;
            _cocoSection.Username.Value = userName;

            if (encrypt)
            {
                _cocoSection.SectionInformation.ProtectSection("DpapiProvider");
            }

            try
            {
                // Modified mode writes back only the changed settings. Only
                // ConfigurationErrorsException is caught, logged and turned into false; any other
                // exception reaches the caller.
                _config.Save(ConfigurationSaveMode.Modified);
            }
            catch (ConfigurationErrorsException ex)
            {
                ErrorViewerWriter.Write(ex, null, LogLevel.Error);
                return false;
            }
            return true;
        }
        #endregion
    }
}
