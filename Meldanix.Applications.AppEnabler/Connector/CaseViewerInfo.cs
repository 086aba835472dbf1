using System;

namespace Meldanix.Applications.AppEnabler.Connector
{
    /// <summary>
    /// The combined view a scrape event opens (COMBINEDVIEWTYPE element).
    /// </summary>
    public class CaseViewerInfo
    {
        public CaseViewerInfo(long id)
        {
            ID = id;
        }

        public long ID { get; private set; }
    }
}
