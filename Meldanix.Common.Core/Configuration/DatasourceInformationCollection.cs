using System.Configuration;

namespace Meldanix.Common.Core.Configuration
{
    /// <summary>
    /// The &lt;datasources&gt; list of the security configuration, keyed by data source name.
    /// </summary>
    [ConfigurationCollection(typeof(DatasourceInformation), AddItemName = "datasource")]
    public class DatasourceInformationCollection : ConfigurationElementCollection
    {
        protected override ConfigurationElement CreateNewElement()
        {
            return new DatasourceInformation();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((DatasourceInformation)element).Name;
        }
    }
}
