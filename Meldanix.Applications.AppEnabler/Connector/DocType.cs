using System;

namespace Meldanix.Applications.AppEnabler.Connector
{
    /// <summary>
    /// A document type a scrape event names (DOCTYPE element).
    /// </summary>
    public class DocType
    {
        public DocType(string name, long id)
        {
            Name = name;
            ID = id;
        }

        public string Name { get; private set; }
        public long ID { get; private set; }
    }
}
