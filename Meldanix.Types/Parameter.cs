/*
 * Holds one named value sent in a service request or response, and converts it to and from an XML
 * element that wraps a name element and a value element. The constructors set a type tag from the
 * static type of the argument. ReadXmlLoop fills the name and value from XML. WriteXml chooses
 * CDATA, raw, nested-object or escaped-text output based on the parameter name and the value's
 * type. Both directions pass names and values through the serialization context. Non-null values
 * are recorded with its validation context: always when writing, and only under ValidateRequest
 * when reading.
 */
using System;
using System.Xml;
using Meldanix.Public;

namespace Meldanix.Types
{
    [Serializable]
    public class Parameter : ServiceObject, IParameter
    {
        /// <summary>
        /// Records how a value was supplied. NORMAL is the enum's zero value, so the parameterless
        /// constructor and XML reading both leave a parameter tagged NORMAL.
        /// </summary>
        public enum paramType
        {
            NORMAL,
            ELEMENT,
            ELEMENTLIST,
            PROPERTYBAG
        }

        private string _name;
        private object _value;
        private paramType _ptype;

        public paramType ParamType
        {
            get { return _ptype; }
            set { _ptype = value; }
        }

        public Parameter() { }

        /// <summary>
        /// Overload resolution picks the constructor by the argument's static type. An Element held
        /// in an object variable lands here and is tagged NORMAL, not ELEMENT.
        /// </summary>
        public Parameter(string name, object val)
        {
            _name = name;
            _value = val;
            _ptype = paramType.NORMAL;
        }
        public Parameter(string name, Element e)
        {
            _name = name;
            _value = e;
            _ptype = paramType.ELEMENT;
        }
        public Parameter(string name, ElementList el)
        {
            _name = name;
            _value = el;
            _ptype = paramType.ELEMENTLIST;
        }
        public Parameter(string name, PropertyBag pb)
        {
            _name = name;
            _value = pb;
            _ptype = paramType.PROPERTYBAG;
        }

        public string Name
        {
            get { return _name; }
            internal set { _name = value; }
        }
        public object Value
        {
            get { return _value; }
            internal set { _value = value; }
        }

        protected override string XmlName { get { return ParameterName; } }

        protected override void ReadXmlInitial(XmlReader reader, SerializationContext context)
        {
            // Starts from an empty string, so a parameter with no value element reads back as ""
            // rather than null.
            _value = String.Empty;
        }

        protected override void ReadXmlLoop(XmlReader reader, SerializationContext context)
        {
            if (reader.IsEmptyElement)
                return;

            if (reader.IsStartElement(ParameterItemValue))
            {
                var rawValue = reader.ReadString();
                var endElement = reader.NodeType == XmlNodeType.EndElement;
                // An empty text result while the reader is not on an end tag means the value holds
                // child markup rather than text. In that case the whole child element is taken as
                // the raw value.
                if (rawValue.Length == 0 && !endElement)
                {
                    rawValue = reader.ReadOuterXml();
                }
                _value = context.Decontextualize(rawValue);

                // Recording here depends on ValidateRequest, while WriteXml records every non-null
                // value regardless.
                if (_value != null && context.ValidateRequest)
                    context.ValidationContext.AddParameter(_value.ToString());
            }
            if (reader.IsStartElement(ParameterItemName))
                _name = context.Decontextualize(reader.ReadString());
        }

        public override void WriteXml(XmlWriter writer, SerializationContext context)
        {
            writer.WriteStartElement(ParameterName);
            writer.WriteStartElement(ParameterItemName);
            writer.WriteString(context.Contextualize(_name));
            writer.WriteEndElement();
            writer.WriteStartElement(ParameterItemValue);
            // These names are matched without regard to case. Their values are written as CDATA,
            // so markup characters inside stay literal text and are not entity-escaped.
            if (string.Compare(_name, QueryTokenName, true, System.Globalization.CultureInfo.InvariantCulture) == 0
                || string.Compare(_name, "exceptFieldUpdates", true, System.Globalization.CultureInfo.InvariantCulture) == 0
                || string.Compare(_name, "customerEvents", true, System.Globalization.CultureInfo.InvariantCulture) == 0
                || string.Compare(_name, "contentType", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
            {
                if (_value != null)
                {
                    writer.WriteCData(context.Contextualize(_value.ToString()));
                }
            }
            else if(String.Compare(_name, "pageReturned", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
            {
                // WriteRaw emits the value unescaped, so the value must already be well-formed XML
                // for the output document to stay valid.
                if (_value != null)
                    writer.WriteRaw(context.Contextualize(_value.ToString()));
            }
            else if (_value != null)
            {
                // Nested service objects write their own element inside the value element; any
                // other value is written as escaped text from ToString.
                var obj = _value as ServiceObject;
                if (obj != null)
                    obj.WriteXml(writer, context);
                else
                    writer.WriteString(context.Contextualize(_value.ToString()));
            }
            // A null value leaves the value element empty and is not recorded.
            if (_value != null)
            {
                context.ValidationContext.AddParameter(_value.ToString());
            }
            writer.WriteEndElement();
            writer.WriteEndElement();
        }
    }
}
