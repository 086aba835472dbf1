using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Meldanix.Common.Forms
{
    /// <summary>
    /// The field and repeater values of submitted form XML, read as <see cref="FieldValueXmlProcessor"/> reads them.
    /// </summary>
    public class XmlFormInput
    {
        private readonly FieldValueXmlProcessor _processor;

        public XmlFormInput(string xmlData)
        {
            _processor = new FieldValueXmlProcessor(new MemoryStream(Encoding.UTF8.GetBytes(xmlData ?? string.Empty)));
        }

        /// <summary>The value of the field; false, with a null value, when the XML holds none.</summary>
        public bool TryGetValue(FormField field, out FieldValue value)
        {
            return _processor.TryGetValue(field, out value);
        }

        /// <summary>The repeater's rows and item key; false when the XML holds no such repeater.</summary>
        public bool TryGetRepeaterValues(RepeaterFormField repeater, out long repeaterItemKey, out List<RepeaterItem> repeaterItems)
        {
            IEnumerable<RepeaterItem> items;
            bool found = _processor.TryGetRepeaterValue(repeater, out repeaterItemKey, out items);
            repeaterItems = items?.ToList();
            return found;
        }
    }
}
