using Meldanix.Data.Legacy;

namespace Meldanix.Core.License
{
    /// <summary>
    /// Usage based billing factory class for creating new type entries
    /// </summary>
    public class LicenseManagerEntry
    {
        static LicenseManagerEntry()
		{}

        private LicenseManagerEntry()
        { }

        /// <summary>
        /// Sets only DataSourceName; WorkStation, Usage and other fields must be set before Save.
        /// </summary>
        public static T CreateNewEntry<T>(string datasourceName) where T: IDatasourceState, new()
        {
            var entry = new T();
            entry.DataSourceName = datasourceName;

            return entry;
        }
    }
}
