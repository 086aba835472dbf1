/*
 * Declares the ContentComposer settings section with four string credential elements. It also
 * declares an element type whose value can be written as well as read, so
 * ContentComposerConfigSectionManager can update the credentials and save them back to the file.
 */
using System.Configuration;

namespace Meldanix.Applications.Web.ConfigSections
{
    public class ContentComposerConfigSection : CustomConfigSection
    {
        /// <summary>
        /// The type value matches the section name that the manager looks up, and parent
        /// "Integrations" places this tab beneath that one.
        /// </summary>
        public ContentComposerConfigSection()
        {
            handler = "Meldanix.Applications.Web.ConfigSections.ContentComposerConfigSection, Meldanix.Applications.Web";
            tabName = "ContentComposer";
            parent = "Integrations";
            checkboxName = "protectedEncryptContentComposer";
            type = "Meldanix.ContentComposer.Core";
        }

        [ConfigurationProperty("ClientId")]
        public CocoCustomStringValueElement ClientId => this["ClientId"] as CocoCustomStringValueElement;

        [ConfigurationProperty("ClientSecret")]
        public CocoCustomStringValueElement ClientSecret => this["ClientSecret"] as CocoCustomStringValueElement;

        [ConfigurationProperty("Username")]
        public CocoCustomStringValueElement Username => this["Username"] as CocoCustomStringValueElement;

        [ConfigurationProperty("Password")]
        public CocoCustomStringValueElement Password => this["Password"] as CocoCustomStringValueElement;
    }

    /// <summary>
    /// Unlike CustomStringValueElement, this element has a setter, which TryUpdateSection relies on
    /// to assign new credential values.
    /// </summary>
    public class CocoCustomStringValueElement : ConfigurationElement
    {
        [ConfigurationProperty("value")]
        public string Value
        {
            get
            {
                return this["value"].ToString();
            }
            set
            {
                this["value"] = value;
            }
        }
    }
}
