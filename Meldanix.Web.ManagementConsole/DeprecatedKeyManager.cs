/*
 * Decides whether a configuration key is deprecated for one product version and configuration
 * type, reading the entries from the application configuration's "deprecated" section. The
 * constructor parses the version, keeps the type's enum name and loads the entries once.
 * isDeprecated then scans them on every call. The three internal classes map that section's "keys"
 * collection, whose add elements carry key, version and type attributes.
 */
using System.Configuration;

namespace Meldanix.Web.ManagementConsole
{
    public class DeprecatedKeyManager
    {
        private System.Version currentVersion;
        private string currentType;
        private DeprecatedCollection keyCollection;

        public DeprecatedKeyManager(string currentVersion, ConfigurationType currentType)
        {
            // The Version constructor throws on null or unparsable text and needs at least two
            // parts: "5.1" parses, but "5" throws an ArgumentException, so construction fails.
            this.currentVersion = new System.Version(currentVersion);
            // The enum member name is later compared case-sensitively with each entry's type
            // attribute, so the config must spell it exactly.
            this.currentType = currentType.ToString();
            this.keyCollection = loadDeprecatedKeys();
        }

        private DeprecatedCollection loadDeprecatedKeys()
        {
            DeprecatedSection ds;
            try
            {
                // Any exception here, such as bad section XML or a section of another type failing
                // the cast, becomes null. The manager then works on an empty collection, and
                // isDeprecated returns false for every key.
                ds = (DeprecatedSection)System.Configuration.ConfigurationManager.GetSection("deprecated");
            }
            catch (System.Exception)
            {
                ds = null;
            }
            DeprecatedCollection dc;
            if (ds != null)
                dc = ds.DeprecatedElements;
            else
                dc = new DeprecatedCollection();
            return dc;
        }

        public bool isDeprecated(string checkedKey)
        {
            // Each call walks all entries in order. An entry counts only if both key and type
            // match exactly, with case-sensitive string equality.
            foreach (DeprecatedElement de in this.keyCollection)
            {
                if (de.Key.Equals(checkedKey))
                {
                    if (de.Type.Equals(this.currentType))
                    {
                        try
                        {
                            // An entry applies once the current version has reached its version.
                            // With an entry at "5.0", current "5.1" compares negative, so the key
                            // is deprecated, while an entry at "6.0" compares positive and the
                            // scan goes on. An empty or malformed version throws; the error is
                            // logged and only that entry is skipped.
                            if (new System.Version(de.Version).CompareTo(this.currentVersion) <= 0)
                                return true;
                        }
                        catch (System.Exception e)
                        {
                            // There SHOULD be a version in the deprecated section that matches the OnBase release
                            Meldanix.Logging.ErrorViewerWriter.Write(e, null, Microsoft.Extensions.Logging.LogLevel.Error);
                        }
                    }
                }
            }
            // No entry with matching key and type had a version at or below the current one.
            return false;
        }
    }

    internal class DeprecatedSection : ConfigurationSection
    {
        /// <summary>
        /// Same name that loadDeprecatedKeys passes to GetSection.
        /// </summary>
        public const string SectionName = "deprecated";

        // This is the key to the element's propery within its collection
        private const string CollectionName = "keys";

        /// <summary>
        /// Maps the "keys" child element, whose items are written as add elements.
        /// </summary>
        [ConfigurationProperty(CollectionName)]
        [ConfigurationCollection(typeof(DeprecatedCollection), AddItemName = "add")]
        public DeprecatedCollection DeprecatedElements
        {
            get
            {
                return (DeprecatedCollection)base[CollectionName];
            }
        }
    }

    internal class DeprecatedCollection : ConfigurationElementCollection
    {
        protected override ConfigurationElement CreateNewElement()
        {
            // Called by the configuration system for each add element it reads.
            return new DeprecatedElement();
        }

        /// <summary>
        /// Each key and type pair must be unique within the section; the same key may be listed for
        /// several types.
        /// </summary>
        protected override object GetElementKey(ConfigurationElement element)
        {
            DeprecatedElement de = (DeprecatedElement)element;
            // Tuple equality compares the two strings by value, so two add elements with the same
            // key and type count as one element.
            return System.Tuple.Create(de.Key, de.Type);
        }
    }

    internal class DeprecatedElement : ConfigurationElement
    {
        /// <summary>
        /// Key and type are required, so the configuration system rejects an add element lacking
        /// either, while version may be omitted.
        /// </summary>
        [ConfigurationProperty("key", IsRequired = true)]
        public string Key
        {
            get { return (string)base["key"]; }
            set { base["key"] = value; }
        }

        [ConfigurationProperty("version", IsRequired = false)]
        public string Version
        {
            get { return (string)base["version"]; }
            set { base["version"] = value; }
        }

        [ConfigurationProperty("type", IsRequired = true)]
        public string Type
        {
            get { return (string)base["type"]; }
            set { base["type"] = value; }
        }
    }
}
