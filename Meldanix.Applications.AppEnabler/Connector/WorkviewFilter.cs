using System;

namespace Meldanix.Applications.AppEnabler.Connector
{
    /// <summary>
    /// A WorkView filter a scrape event runs (WVFILTER element): application, class and filter
    /// ids, whether a single object is shown, and the names when the event gives them.
    /// </summary>
    public class WorkviewFilter
    {
        public WorkviewFilter(long wvApplicationID, long wvClassID, long wvFilterID, bool displayObject)
        {
            WVApplicationID = wvApplicationID;
            WVClassID = wvClassID;
            WVFilterID = wvFilterID;
            DisplayObject = displayObject;
        }

        public long WVApplicationID { get; private set; }
        public long WVClassID { get; private set; }
        public long WVFilterID { get; private set; }
        public bool DisplayObject { get; private set; }
        public string WVApplicationName { get; set; }
        public string WVClassName { get; set; }
        public string WVFilterName { get; set; }
    }
}
