using System.Collections.Generic;

namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// A capture configuration option as stored in its configuration data: the product it is for,
    /// the level it applies at and its items.
    /// </summary>
    public class ICConfigurationOptionPackage
    {
        public ICConfigurationOptionPackage()
        {
            Product = new ICConfigurationProductPackage();
            Level = new ICConfigurationLevelPackage();
            Items = new List<ICConfigurationItemPackage>();
        }

        public long ID { get; set; }

        public string GUID { get; set; }

        public ICConfigurationProductPackage Product { get; set; }

        public ICConfigurationLevelPackage Level { get; set; }

        public List<ICConfigurationItemPackage> Items { get; set; }
    }
}
