using System;

namespace Meldanix.Applications.AppEnabler.Connector
{
    /// <summary>
    /// A keyword value a scrape event carries (KEYWORD element): the keyword type's name and id,
    /// the value, whether it is only for indexing, and its data type.
    /// </summary>
    public class Keyword
    {
        public Keyword(string name, string value, long id, bool indexOnly, OBDATATYPE dataType)
        {
            Name = name;
            Value = value;
            ID = id;
            IndexOnly = indexOnly;
            DataType = dataType;
        }

        public string Name { get; private set; }
        public string Value { get; private set; }
        public long ID { get; private set; }
        public bool IndexOnly { get; private set; }
        public OBDATATYPE DataType { get; private set; }
    }
}
