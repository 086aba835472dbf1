/*
 * Section for the web service publishing connection credentials. The constructor sets the handler,
 * tab, checkbox and type strings, and the static getter loads the section under that type string.
 */
using System.Configuration;

namespace Meldanix.Applications.Web.ConfigSections
{
    public class WebServicePublishingConfigSection : CustomConfigSection
    {
        /// <summary>
        /// Unlike the sibling sections, parent is not assigned here, so it keeps whatever value the
        /// base class gives it.
        /// </summary>
        public WebServicePublishingConfigSection() {
            handler = "Meldanix.Applications.Web.ConfigSections.WebServicePublishingConfigSection, Meldanix.Applications.Web";
            tabName = "Web Services Publishing";
            checkboxName = "protectedencryptWSPCredentials";
            type = "WebServicePublishing.ConnectionInformation";
        }

       [ConfigurationProperty("username")]
       public CustomStringValueElement UserName { get { return this["username"] as CustomStringValueElement; } }

       [ConfigurationProperty("password")]
       public CustomStringValueElement Password { get { return this["password"] as CustomStringValueElement; } }

        public static WebServicePublishingConfigSection GetWebServicePublishingConfigSectionSettings()
        {
            return ConfigurationManager.GetSection("WebServicePublishing.ConnectionInformation") as WebServicePublishingConfigSection;
        }
    }
}
