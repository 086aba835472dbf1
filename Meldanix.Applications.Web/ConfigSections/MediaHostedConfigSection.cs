/*
 * Maps the hosted media server connection settings to a typed section. The constructor records the
 * handler, tab, parent, checkbox and type strings, and GetMediaSettings looks the section up under
 * that type string.
 */
using System.Configuration;

namespace Meldanix.Applications.Web.ConfigSections
{
    public class MediaHostedConfigSection : CustomConfigSection
    {
        public MediaHostedConfigSection()
        {
            handler = "Meldanix.Common.Core.Media.MediaConfiguration, Meldanix.Applications.Web";
            tabName = "Media";
            parent = "Integrations";
            checkboxName = "protectedencryptMedia";
            type = "Meldanix.Core.Media.HostedApplicationServer";
        }

        [ConfigurationProperty("url")]
        public CustomStringValueElement URL { get { return this["url"] as CustomStringValueElement; } }

        [ConfigurationProperty("datasource")]
        public CustomStringValueElement DataSource { get { return this["datasource"] as CustomStringValueElement; } }

        [ConfigurationProperty("username")]
        public CustomStringValueElement UserName { get { return this["username"] as CustomStringValueElement; } }

        [ConfigurationProperty("password")]
        public CustomStringValueElement Password { get { return this["password"] as CustomStringValueElement; } }

        public static MediaHostedConfigSection GetMediaSettings()
        {
            // Yields null if the section is missing, or if the object built for it is not a
            // MediaHostedConfigSection, because of the as cast.
            return ConfigurationManager.GetSection("Meldanix.Core.Media.HostedApplicationServer") as MediaHostedConfigSection;
        }
    }
}
