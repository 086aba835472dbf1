using System.Collections.Generic;
using System.Linq;
using Meldanix.Core.Unity;

namespace Meldanix.Unity.Scripts.Engine.Core
{
    using ConfigurationItem = Meldanix.Unity.Scripts.Runtime.ApplicationConfigurationAccess.ConfigurationItem;

    /// <summary>
    /// Reads the data source's global configuration items once and keeps them until ClearCache;
    /// the items of one script assembly come with its handler record.
    /// </summary>
    internal class CoreConfigurationItemService : ConfigurationItemService
    {
        private readonly string _dataSourceName;
        private volatile ICollection<ConfigurationItem> _items;

        public CoreConfigurationItemService( string dataSourceName )
        {
            _dataSourceName = dataSourceName;
        }

        public override ICollection<ConfigurationItem> GetConfigurationItems()
        {
            ICollection<ConfigurationItem> items = _items;
            if( items == null )
            {
                items = new ConfigurationItemDataAccess( _dataSourceName ).GetGlobalConfigurationItems()
                    .Select( item => new ConfigurationItem { Name = item.Name, Value = item.Value } )
                    .ToList();
                _items = items;
            }
            return items;
        }

        public void ClearCache()
        {
            _items = null;
        }
    }
}
