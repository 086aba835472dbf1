/*
 * Exposes the name, url and icon attributes of one configured app as IResponsiveAppModel
 * properties, reading and writing them through the base ConfigurationElement indexer keyed by the
 * constants below.
 */
namespace Meldanix.ResponsiveApps.Services.Core.Configuration
{
    using System.Configuration;

    /// <summary>
    ///     This class handles getting and setting ResponsiveApp data from and to configuration.
    /// </summary>
    public class ResponsiveAppElement : ConfigurationElement, IResponsiveAppModel
    {
        /// <summary>
        /// Each constant is both the attribute name in the configuration file and the indexer key,
        /// so renaming one changes what the file must contain.
        /// </summary>
        private const string
            name = "name",
            url = "url",
            icon = "icon";

        public ResponsiveAppElement() { }

        [ConfigurationProperty(name, IsRequired = false, DefaultValue = null)]
        public string Name
        {
            get { return getValue(base[name]); }
            set { base[name] = value; }
        }

        [ConfigurationProperty(url, IsRequired = false, DefaultValue = null)]
        public string Url
        {
            get { return getValue(base[url]); }
            set { base[url] = value; }
        }

        [ConfigurationProperty(icon, IsRequired = false, DefaultValue = null)]
        public string Icon
        {
            get { return getValue(base[icon]); }
            set { base[icon] = value; }
        }

        /// <summary>
        /// Passes null through and casts anything else to string, so a stored value that is not a
        /// string throws InvalidCastException.
        /// </summary>
        public string getValue(object result)
        {
            if (result == null)
            {
                return null;
            }
            return (string)result;
        }
    }
}
