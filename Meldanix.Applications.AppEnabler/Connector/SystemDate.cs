using System;

namespace Meldanix.Applications.AppEnabler.Connector
{
    /// <summary>
    /// A system date value a scrape event carries (SYSTEMDATE element), with the kind of
    /// system date its id gives.
    /// </summary>
    public class SystemDate
    {
        public SystemDate(string name, string value, SystemDateTypes systemDateType, bool indexOnly)
        {
            Name = name;
            Value = value;
            SystemDateType = systemDateType;
            IndexOnly = indexOnly;
        }

        public string Name { get; private set; }
        public string Value { get; private set; }
        public SystemDateTypes SystemDateType { get; private set; }
        public bool IndexOnly { get; private set; }
    }
}
