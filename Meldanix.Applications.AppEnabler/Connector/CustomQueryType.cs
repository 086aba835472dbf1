using System;

namespace Meldanix.Applications.AppEnabler.Connector
{
    /// <summary>
    /// The custom query a scrape event names (CUSTOMQUERY element).
    /// </summary>
    public class CustomQueryType
    {
        public long ID { get; set; }
        public string Name { get; set; }
    }
}
