/*
 * Holds the public access login account and data source as a typed section shown on the Login tab
 * with no parent. GetPublicAccessSettings loads it by the type string set in the constructor.
 */
using System.Configuration;

namespace Meldanix.Applications.Web.ConfigSections
{
    public class PublicAccessConfigSection : CustomConfigSection
    {
        public PublicAccessConfigSection() 
        {
            handler = "Meldanix.Applications.Web.ConfigSections.PublicAccessConfigSection, Meldanix.Applications.Web";
            tabName = "Login";
            parent = string.Empty;
            checkboxName = "protectedencryptPublicAccess";
            type = "Meldanix.Web.PublicAccess";
        }
        /// <summary>
        /// This section calls its account attribute user, not username as most sibling sections do.
        /// </summary>
        [ConfigurationProperty("user")]
        public CustomStringValueElement User { get { return this["user"] as CustomStringValueElement; } }

        [ConfigurationProperty("password")]
        public CustomStringValueElement Password { get { return this["password"] as CustomStringValueElement; } }

        [ConfigurationProperty("datasource")]
        public CustomStringValueElement DataSource { get { return this["datasource"] as CustomStringValueElement; } }

        public static PublicAccessConfigSection GetPublicAccessSettings()
        {
            return ConfigurationManager.GetSection("Meldanix.Web.PublicAccess") as PublicAccessConfigSection;
        }
    }
}
