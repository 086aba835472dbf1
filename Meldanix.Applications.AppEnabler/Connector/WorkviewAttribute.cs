using System;

namespace Meldanix.Applications.AppEnabler.Connector
{
    /// <summary>
    /// A WorkView attribute value a scrape event carries; its id is the dotted text the event
    /// gives.
    /// </summary>
    public class WorkviewAttribute
    {
        public WorkviewAttribute(string name, string value, string dottedID, bool indexOnly, long wvApplicationID, long wvClassID)
        {
            Name = name;
            Value = value;
            DottedID = dottedID;
            IndexOnly = indexOnly;
            WVApplicationID = wvApplicationID;
            WVClassID = wvClassID;
        }

        public string Name { get; private set; }
        public string Value { get; private set; }
        public string DottedID { get; private set; }
        public bool IndexOnly { get; private set; }
        public long WVApplicationID { get; private set; }
        public long WVClassID { get; private set; }
    }
}
