/*
 * Base section shared by the pop-style integrations. It declares credential, data source, domain
 * and institution strings, plus boolean login, licensing and checksum switches. It assigns none of
 * the handler, tab or type strings, so derived classes such as PacketPopConfigSection and
 * PdfPopConfigSection set those in their constructors and add their own getters.
 */
using System.Configuration;

namespace Meldanix.Applications.Web.ConfigSections
{
    public class PopConfigSection : CustomConfigSection
    {
        /// <summary>
        /// Each property indexes the collection by the same name given in its attribute, so the two
        /// must be renamed together.
        /// </summary>
        [ConfigurationProperty("username")]
        public CustomStringValueElement UserName { get { return this["username"] as CustomStringValueElement; } }

        [ConfigurationProperty("password")]
        public CustomStringValueElement Password { get { return this["password"] as CustomStringValueElement; } }

        [ConfigurationProperty("datasource")]
        public CustomStringValueElement DataSource { get { return this["datasource"] as CustomStringValueElement; } }

        [ConfigurationProperty("domain")]
        public CustomStringValueElement Domain { get { return this["domain"] as CustomStringValueElement; } }

        [ConfigurationProperty("institution")]
        public CustomStringValueElement Institution { get { return this["institution"] as CustomStringValueElement; } }

        /// <summary>
        /// Boolean options come back as CustomBoolValueElement objects rather than bool, so callers
        /// read the value through that type.
        /// </summary>
        [ConfigurationProperty("embedded")]
        public CustomBoolValueElement Embedded { get { return this["embedded"] as CustomBoolValueElement; } }

        [ConfigurationProperty("enableAutoLogin")]
        public CustomBoolValueElement EnableAutoLogin { get { return this["enableAutoLogin"] as CustomBoolValueElement; } }

        [ConfigurationProperty("enableDefaultLogin")]
        public CustomBoolValueElement EnableDefaultLogin { get { return this["enableDefaultLogin"] as CustomBoolValueElement; } }

        [ConfigurationProperty("enableHTTPLogin")]
        public CustomBoolValueElement EnableHTTPLogin { get { return this["enableHTTPLogin"] as CustomBoolValueElement; } }

        [ConfigurationProperty("enableHTTPDataSource")]
        public CustomBoolValueElement EnableHTTPDataSource { get { return this["enableHTTPDataSource"] as CustomBoolValueElement; } }

        [ConfigurationProperty("enableCoreQueryAPILicense")]
        public CustomBoolValueElement EnableCoreQueryAPILicense { get { return this["enableCoreQueryAPILicense"] as CustomBoolValueElement; } }

        /// <summary>
        /// The switch and the checksum string are separate attributes, and nothing here ties one to
        /// the other.
        /// </summary>
        [ConfigurationProperty("enableChecksum")]
        public CustomBoolValueElement EnableChecksum { get { return this["enableChecksum"] as CustomBoolValueElement; } }

        [ConfigurationProperty("checksum")]
        public CustomStringValueElement Checksum { get { return this["checksum"] as CustomStringValueElement; } }

    }
}
