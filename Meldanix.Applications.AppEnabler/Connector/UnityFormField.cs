using System;

namespace Meldanix.Applications.AppEnabler.Connector
{
    /// <summary>
    /// A Unity form field value a scrape event carries, with the form it belongs to.
    /// </summary>
    public class UnityFormField : Keyword
    {
        public UnityFormField(string name, string value, long id, bool indexOnly, OBDATATYPE dataType, long unityFormID)
            : base(name, value, id, indexOnly, dataType)
        {
            UnityFormID = unityFormID;
        }

        public long UnityFormID { get; private set; }
    }
}
