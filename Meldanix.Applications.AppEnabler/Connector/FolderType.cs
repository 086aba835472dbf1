using System;

namespace Meldanix.Applications.AppEnabler.Connector
{
    /// <summary>
    /// The folder type a scrape event names (FOLDERTYPE element).
    /// The id is required; the name is set when the event gives one.
    /// </summary>
    public class FolderType
    {
        public FolderType(long id)
        {
            ID = id;
        }

        public long ID { get; private set; }
        public string Name { get; set; }
    }
}
