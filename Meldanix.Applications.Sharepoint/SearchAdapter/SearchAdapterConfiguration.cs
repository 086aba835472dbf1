/*
 * Binds the configuration section named for the search adapter and exposes its elements as typed
 * properties. The static constructor reads the section once into Instance, and later calls share
 * that object. All six elements are marked required. Pool sizes and the container item count have
 * defaults. The DataSource name and the VirtualRoot value reject their placeholder text or an
 * empty string by logging and throwing.
 */
using System;
using System.Configuration;
using Meldanix.Logging;

namespace Meldanix.Applications.Sharepoint.SearchAdapter
{
	public class Configuration : ConfigurationSection
	{
        public static Configuration Instance { get; private set; }

        static Configuration()
        {
            // ConfigurationManager.GetSection returns null when the section is absent, and
            // Instance is then null.
            Instance = (Configuration)ConfigurationManager.GetSection("Meldanix.Applications.Sharepoint.SearchAdapter");
        }

        [ConfigurationProperty("PoolSize", IsRequired = true)]
        public PoolSize PoolSize
        {
            // Each getter reads the element stored under its attribute name and casts it with as.
            get { return this["PoolSize"] as PoolSize; }
        }

        [ConfigurationProperty("DataSource", IsRequired = true)]
        public DataSource DataSource
        {
            get { return this["DataSource"] as DataSource; }
        }

        [ConfigurationProperty("VirtualRoot", IsRequired = true)]
        public VirtualRoot VirtualRoot
        {
            get { return this["VirtualRoot"] as VirtualRoot; }
        }

        [ConfigurationProperty("StripDomainOnSecurityCheck", IsRequired = true)]
        public StripDomainOnSecurityCheck StripDomainOnSecurityCheck
        {
            get { return this["StripDomainOnSecurityCheck"] as StripDomainOnSecurityCheck; }
        }

        /// <summary>
        /// The property is read under the DocumentTypeSplitSize name, but its element type is
        /// MaxContainerItemCount.
        /// </summary>
        [ConfigurationProperty("DocumentTypeSplitSize", IsRequired = true)]
        public MaxContainerItemCount DocumentTypeSplitSize
        {
            get { return this["DocumentTypeSplitSize"] as MaxContainerItemCount;  }
        }

        [ConfigurationProperty("isDocPop", IsRequired = true)]
        public isDocPop isDocPop
        {
            get { return this["isDocPop"] as isDocPop; }
        }
    }

    public class PoolSize : ConfigurationElement
    {
        /// <summary>
        /// An omitted max gives 4 and an omitted min gives 1.
        /// </summary>
        [ConfigurationProperty("max", IsRequired = false, DefaultValue = 4)]
        public int Max
        {
            get { return (int)this["max"]; }
        }

        [ConfigurationProperty("min", IsRequired = false, DefaultValue = 1)]
        public int Min
        {
            get { return (int)this["min"]; }
        }
    }

    public class DataSource : ConfigurationElement
    {
        /// <summary>
        /// Placeholder text that counts as not configured.
        /// </summary>
        private const string DATASOURCE_DEFAULT = "[DATASOURCE]";
        private const string DATASOURCE_ERROR_MSG = "The DataSource name has not been configured.";

        [ConfigurationProperty("name", IsRequired = true)]
        public string Name
        {
            get
            {
                // The check runs on every read. The placeholder or an empty string writes the
                // message to the error viewer and throws ArgumentException, so a caller such as
                // CrawlCache.GetCache fails until a real name is set.
                if (this["name"].ToString() != DATASOURCE_DEFAULT && this["name"].ToString() != string.Empty)
                    return (string)this["name"];
                else
                {
                    ErrorViewerWriter.WriteMessage(DATASOURCE_ERROR_MSG);
                    throw new ArgumentException(DATASOURCE_ERROR_MSG);
                }
            }
        }
    }
    

    public class StripDomainOnSecurityCheck : ConfigurationElement
    {
        [ConfigurationProperty("value", IsRequired = true)]
        public bool Value
        {
            get { return (bool)this["value"]; }
        }
    }

    public class MaxContainerItemCount : ConfigurationElement
    {
        [ConfigurationProperty("value", IsRequired = false, DefaultValue = 5000L)]
        public long Value
        {
            // Values below 1 fall back to 5000. For example, 0 or -3 give 5000, while 200 stays
            // 200.
            get { return (long)this["value"] < 1 ? 5000 : (long)this["value"]; }
        }
    }

    public class VirtualRoot : ConfigurationElement
    {
        private const string VIRTUALROOT_DEFAULT = "http://[WEB SERVER]/[VIRTUAL ROOT]";
        private const string VIRTUALROOT_ERROR_MSG = "The VirtualRoot value has not been configured.";

        [ConfigurationProperty("value", IsRequired = true)]
        public string Value
        {
            get
            {
                // Same guard as DataSource.Name: the placeholder URL or empty text is logged and
                // rejected on each read.
                if (this["value"].ToString() != VIRTUALROOT_DEFAULT && this["value"].ToString() != string.Empty)
                    return (string)this["value"];
                else
                {
                    ErrorViewerWriter.WriteMessage(VIRTUALROOT_ERROR_MSG);
                    throw new ArgumentException(VIRTUALROOT_ERROR_MSG);
                }
            }
        }
    }

    public class isDocPop : ConfigurationElement
    {
        [ConfigurationProperty("value", IsRequired = true)]
        public bool Value
        {
            get { return (bool)this["value"];  }
        }
    }
}
