/*
 * An ordered list of parameters paired with a lazily built hashtable from name to value, used for
 * lookups by name. Before Values is first read the table does not exist; it is then built from the
 * list in one pass. After that, Add, RemoveAt and Remove keep it in step with the list. The Access
 * methods look up a name, turn the stored value into the requested service object type, and fall
 * back to a new empty object when nothing usable is found. XML writing emits each parameter in
 * list order, and reading adds each parameter element through Add.
 */
using System;
using System.Collections;
using System.Text;
using System.Xml;
using Meldanix.Public;
using Meldanix.Types;

namespace Meldanix.Types
{
    [Serializable()]
    public class ParameterList : ServiceObjectList, IParameterList
    {
        /// <summary>
        /// Null until Values is first read. Every mutator checks for null, so a table built later
        /// reflects the list as it stands at that moment.
        /// </summary>
        private Hashtable _hashValues;

        public ParameterList() { }

        public Hashtable Values
        {
            get
            {
                if (_hashValues == null)
                    _hashValues = Utility.CreateParameterHash(this);
                return _hashValues;
            }
        }

        /// <summary>
        /// Casts to IParameter, so an argument of any other type throws InvalidCastException.
        /// </summary>
        public int Add(object o)
        {
            return Add((IParameter)o);
        }


        public int Add(IParameter p)
        {
            // Hashtable.Add throws ArgumentException on a duplicate key. Once the table exists, a
            // parameter whose name is already present is therefore rejected before it reaches the
            // list.
            if (_hashValues != null)
                _hashValues.Add(p.Name, p.Value);
            return this.Items.Add(p);
        }

        public new IParameter this[int i]
        {
            get { return (IParameter)this.Items[i]; }
        }


        /// <summary>
        /// The hash entry is removed first, using the name of the item still at that index.
        /// Removing from the list first would shift the indexes and drop the wrong name. The cast
        /// means only Parameter items can be removed this way.
        /// </summary>
        public new void RemoveAt(int index)
        {
            //hash removal
            if (_hashValues != null)
                _hashValues.Remove(((Parameter)this.Items[index]).Name);

            //list removal
            base.RemoveAt(index);
        }

        public new void Remove(object value)
        {
            //hash removal
            if (_hashValues != null)
                _hashValues.Remove(((Parameter)value).Name);

            //list removal
            base.Remove(value);
        }

        /// <summary>
        /// Unlike ReadServiceObject, these accessors never return null: a missing or unconvertible
        /// value yields a freshly constructed empty object.
        /// </summary>
        public TServiceObject Access<TServiceObject>(string paramName) where TServiceObject : ServiceObject, new()
        {
            return ReadServiceObjectNotNull<TServiceObject>(paramName);
        }

        public IElementList AccessList(string paramName)
        {
            return ReadServiceObjectNotNull<ElementList>(paramName);
        }

        public IElementList AccessList(string paramName, SerializationContext context)
        {
            return ReadServiceObjectNotNull<ElementList>(paramName, context);
        }

        public IElement AccessElement(string paramName)
        {
            return ReadServiceObjectNotNull<Element>(paramName);
        }

        private TServiceObject ReadServiceObjectNotNull<TServiceObject>(string paramName) where TServiceObject : ServiceObject, new()
        {
            TServiceObject serviceObject = ReadServiceObject<TServiceObject>(paramName);
            if (serviceObject == null)
                serviceObject = new TServiceObject();
            return serviceObject;
        }

        private TServiceObject ReadServiceObjectNotNull<TServiceObject>(string paramName, SerializationContext context) where TServiceObject : ServiceObject, new()
        {
            TServiceObject serviceObject = ReadServiceObject<TServiceObject>(paramName, context);
            if (serviceObject == null)
                serviceObject = new TServiceObject();
            return serviceObject;
        }

        internal TServiceObject ReadServiceObject<TServiceObject>(string paramName) where TServiceObject : ServiceObject, new()
        {
            return ReadServiceObject<TServiceObject>(paramName, SerializationContext.Empty);
        }

        /// <summary>
        /// Resolution order is as follows. A missing name gives null. A value already of the
        /// requested type is returned as is. An Element or ElementList is converted only when a
        /// StreamedFile or StreamedFileList is requested, and gives null otherwise. Any other raw
        /// value is parsed into a new object through ReadXml.
        /// </summary>
        private TServiceObject ReadServiceObject<TServiceObject>(string paramName, SerializationContext context) where TServiceObject : ServiceObject, new()
        {
            object rawValue = Values[paramName];
            if (rawValue == null)
                return default(TServiceObject);

            var value = rawValue as TServiceObject;
            if (value != null)
                return value;

            var el = rawValue as Element;
            if (el != null)
            {
                // Rebuilds a file description from the element's properties. The streaming type is
                // parsed as a long, narrowed to int, then cast to the enum.
                if (typeof(StreamedFile) == typeof(TServiceObject))
                    return new StreamedFile(el[ParameterItemName].ToString()) { Id = new Guid(el["id"].ToString()), Length = long.Parse(el["length"].ToString()), StreamingType = (StreamingType)(int)long.Parse(el["streamingtype"].ToString()) } as TServiceObject;
                return value;
            }

            var elList = rawValue as ElementList;
            if (elList != null)
            {
                if (typeof(StreamedFileList) == typeof(TServiceObject))
                {
                    var fileList = new StreamedFileList();
                    // The foreach cast requires every entry of the list to be an Element and
                    // throws on anything else.
                    foreach (Element f in elList)
                    {
                        var file = new StreamedFile(f[ParameterItemName].ToString());
                        file.Id = new Guid(f["id"].ToString());
                        file.Length = long.Parse(f["length"].ToString());
                        file.StreamingType = (StreamingType)(int)long.Parse(f["streamingtype"].ToString());
                        fileList.Add(file);
                    }
                    return fileList as TServiceObject;
                }
                return value;
            }

            // Fallback for values such as the XML text that ParameterizedObject stores for service
            // objects that are not elements.
            value = new TServiceObject();
            value.ReadXml(rawValue);
            return value;
        }

        public IPropertyBag AccessPropertyBag(string paramName)
        {
            return ReadServiceObjectNotNull<PropertyBag>(paramName);
        }

        public string ToParamString()
        {
            // The capacity guesses 32 characters per entry. Output is key:value pairs joined by
            // semicolons: names a and b with values 1 and x give "a:1;b:x", in hashtable
            // enumeration order, which need not match list order.
            var sb = new StringBuilder(Values.Count * 32);
            foreach (DictionaryEntry entry in Values)
            {
                if (sb.Length > 0)
                    sb.Append(";");
                sb.Append(entry.Key.ToString());
                sb.Append(":");
                sb.Append(entry.Value.ToString());
            }
            return sb.ToString();
        }

        protected override string XmlName { get { return ParameterListName; } }

        protected override void encryptableWriteXml(XmlWriter writer, SerializationContext context)
        {
            writer.WriteStartElement(ParameterListName);
            // The foreach cast requires every item to be a Parameter, so other IParameter
            // implementations throw here.
            foreach (Parameter p in Items)
                p.WriteXml(writer, context);
            writer.WriteEndElement();
        }

        protected override void encryptableReadXmlInitial(XmlReader reader, SerializationContext context)
        {
        }

        protected override void encryptableReadXmlLoop(XmlReader reader, SerializationContext context)
        {
            // Only parameter start elements are consumed. Each is read fully by Parameter.ReadXml
            // and then goes through Add, so the name table, if built, stays in step.
            if (reader.IsStartElement(ParameterName))
            {
                Parameter p = new Parameter();
                p.ReadXml(reader, context);
                Add(p);
            }
        }
    }
}
