using System;

namespace Meldanix.Applications.AppEnabler.Connector
{
    /// <summary>
    /// The document tracking folder type a scrape event names.
    /// The id is required; the name is set when the event gives one.
    /// </summary>
    public class DocTrackingFolderType
    {
        public DocTrackingFolderType(long id)
        {
            ID = id;
        }

        public long ID { get; private set; }
        public string Name { get; set; }
    }
}
