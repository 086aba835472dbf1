/*
 * Holds a numeric ID and an attribute value list, which starts empty and can be replaced whole.
 */
using System;

namespace Meldanix.WorkView.Core.Unity
{
    public class ExternalObject
    {
        private AttributeValueList _values = new AttributeValueList();

        /// <summary>
        /// Marked obsolete as an error, so compiling any direct call fails.
        /// </summary>
        [Obsolete(@"Used only by serialization/deserialization", true)]
        public ExternalObject()
        {
        }

        public ExternalObject(long id)
        {
            ID = id;
        }

        public long ID { get; set; }

        public AttributeValueList Values { get { return _values; } set { _values = value; } }

    }
}
