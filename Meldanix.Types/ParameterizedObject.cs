/*
 * Base for objects that carry a list of named parameters. It offers typed setters that convert
 * values into the forms the list stores, and typed getters that convert them back. Booleans and
 * numbers are stored as ToString text, DateTime goes through Utility.DateTimeToEpoch, byte arrays
 * become Base64, and XML nodes become UTF-8 bytes and then Base64. Service objects are stored as
 * Element, ElementList or PropertyBag parameters when the serialization context reports client
 * version 2, with files flattened into elements; otherwise they are stored as XML produced by
 * Utility.ServiceObjectToXml. The getters read the stored value by name and reverse the scalar
 * conversions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using Meldanix.Public;
using Meldanix.Types;

namespace Meldanix.Types
{
    [Serializable]
    public abstract class ParameterizedObject : EncryptedServiceObject
    {
        /// <summary>
        /// Decides which branch the service-object setters take. Replacing the context after
        /// parameters are added does not convert the parameters already stored.
        /// </summary>
        private SerializationContext _serializationContext = new SerializationContext(SerializationFlags.None);
        private const string _dateTimeFormat = "yyyy-MM-dd HH:mm:ss.fff";
        /// <summary>
        /// UTF-8 is used both to encode XML nodes in AddParameter and to decode them in GetXmlNode,
        /// so the two stay symmetric.
        /// </summary>
        private static Encoding _encoding = System.Text.Encoding.UTF8;
        /// <summary>
        /// Every AddParameter call appends exactly one entry here. Derived types can work with the
        /// list directly.
        /// </summary>
        protected ParameterList _parameters = new ParameterList();

        public SerializationContext SerializationContext
        {
            get { return _serializationContext; }
            set { _serializationContext = value; }
        }

        protected ParameterizedObject() { }

        /// <summary>
        /// Exposes the list itself, so callers can add or remove parameters and bypass the
        /// conversions done here.
        /// </summary>
        public Meldanix.Public.IParameterList Parameters { get { return _parameters; } }

        /// <summary>
        /// Reading returns the raw stored value, which is a string for scalars. Writing routes
        /// service objects to the ServiceObject overload and everything else to the object
        /// overload. Both append, never replacing an existing entry of the same name.
        /// </summary>
        public object this[string name]
        {
            get { return _parameters.Values[name]; }
            set
            {
                ServiceObject so = value as ServiceObject;
                if (so != null)
                    AddParameter(name, so);
                else AddParameter(name, value);
            }
        }

        public void AddParameter(string name, DateTime val)
        {
            if (String.IsNullOrEmpty(name))
                throw new ArgumentNullException(ParameterItemName, "Parameter names cannot be null or empty.");
            // GetDateTime later expects this to be readable as a string holding an Int64.
            AddParameter(name, Utility.DateTimeToEpoch(val));
        }

        public void AddParameter(string name, DateTimeOffset val)
        {
            if (String.IsNullOrEmpty(name))
                throw new ArgumentNullException(ParameterItemName, "Parameter names cannot be null or empty.");
            // Formatted with invariant date settings, so the text does not depend on the current
            // culture.
            AddParameter(name, val.ToString(System.Globalization.DateTimeFormatInfo.InvariantInfo));
        }

        public void AddParameter(string name, bool val)
        {
            if (String.IsNullOrEmpty(name))
                throw new ArgumentNullException(ParameterItemName, "Parameter names cannot be null or empty.");
            // bool.ToString gives "True" or "False".
            AddParameter(name, val.ToString());
        }

        public void AddParameter(string name, long val)
        {
            if (String.IsNullOrEmpty(name))
                throw new ArgumentNullException(ParameterItemName, "Parameter names cannot be null or empty.");
            AddParameter(name, val.ToString());
        }

        public void AddParameter(string name, string val)
        {
            if (String.IsNullOrEmpty(name))
                throw new ArgumentNullException(ParameterItemName, "Parameter names cannot be null or empty.");

            _parameters.Add(new Parameter(name, val));
        }

        /// <summary>
        /// Custom-format values that are also service objects take the ServiceObject path. All
        /// others are stored as they are, under the NORMAL tag.
        /// </summary>
        public void AddParameter(string name, ISupportCustomXmlFormat val)
        {
            if (String.IsNullOrEmpty(name))
                throw new ArgumentNullException(ParameterItemName, "Parameter names cannot be null or empty.");

            if (val == null)
                throw new ArgumentNullException("val", "Parameter values cannot be null.");

            ServiceObject to = val as ServiceObject;
            if (to == null)
                _parameters.Add(new Parameter(name, val));
            else AddParameter(name, to);
        }

        /// <summary>
        /// Every setter checks the name before converting anything. An empty or null name throws
        /// ArgumentNullException whose parameter name is the name-element constant.
        /// </summary>
        public void AddParameter(string name, ServiceObject val)
        {
            if (String.IsNullOrEmpty(name))
                throw new ArgumentNullException(ParameterItemName, "Parameter names cannot be null or empty.");

            // Version 2 clients receive structured values. Elements, element lists and property
            // bags keep their own type tag, files are flattened into elements, and everything else
            // becomes XML text.
            if (SerializationContext.IsClientVersion2)
            {
                Element e = val as Element;
                if (e != null)
                {
                    _parameters.Add(new Parameter(name, e));
                    return;
                }

                ElementList list = val as ElementList;
                if (list != null)
                {
                    _parameters.Add(new Parameter(name, list));
                    return;
                }

                // A file becomes an Element named after the parameter, with properties for name,
                // streaming type (the enum's integer as text), length and id. A null file name is
                // stored as an empty string.
                StreamedFile file = val as StreamedFile;
                if (file != null)
                {
                    e = new Element(name);
                    e.SetProperty(ParameterItemName, file.Name == null ? String.Empty : file.Name);
                    e.SetProperty("StreamingType", ((int)file.StreamingType).ToString());
                    e.SetProperty("Length", file.Length);
                    e.SetProperty("id", file.Id);
                    _parameters.Add(new Parameter(name, e));
                    return;
                }

                StreamedFileList fl = val as StreamedFileList;
                if (fl != null)
                {
                    // Each file in the list becomes an unnamed Element with the same four
                    // properties, and the whole list is stored as one ElementList parameter.
                    list = new ElementList();
                    foreach (StreamedFile f in fl)
                    {
                        e = new Element();
                        e.SetProperty(ParameterItemName, f.Name == null ? String.Empty : f.Name);
                        e.SetProperty("StreamingType", ((int)f.StreamingType).ToString());
                        e.SetProperty("Length", f.Length);
                        e.SetProperty("id", f.Id);
                        list.Add(e);
                    }
                    _parameters.Add(new Parameter(name, list));
                    return;
                }

                PropertyBag pb = val as PropertyBag;
                if (pb != null)
                {
                    _parameters.Add(new Parameter(name, pb));
                    return;
                }

                //everything else is serialized to XML
                var xml = Utility.ServiceObjectToXml(val, Meldanix.Types.SerializationContext.Empty);
                _parameters.Add(new Parameter(name, xml));
            }
            else
            {
                // Older clients get every service object, elements included, as the XML produced
                // by Utility.ServiceObjectToXml.
                var xml = Utility.ServiceObjectToXml(val, Meldanix.Types.SerializationContext.Empty);
                AddParameter(name, xml);
            }
        }

        public void AddParameter(string name, byte[] val)
        {
            if (String.IsNullOrEmpty(name))
                throw new ArgumentNullException(ParameterItemName, "Parameter names cannot be null or empty.");

            // Convert.ToBase64String throws on a null array; GetBytes reverses the encoding with
            // FromBase64String.
            AddParameter(name, Convert.ToBase64String(val));
        }

        public void AddParameter(string name, XmlNode node)
        {
            // Stores the Base64 of the UTF-8 bytes of the node's outer XML; for example, a node
            // written as <a/> becomes "PGEvPg==".
            AddParameter(name, _encoding.GetBytes(node.OuterXml));
        }

        /// <summary>
        /// Accepts service objects and Boolean, Int32, Int64, String and DateTime values. Any other
        /// type, including other numeric types, throws ArgumentException. A null value throws
        /// NullReferenceException at GetType.
        /// </summary>
        public void AddParameter(string name, object val)
        {
            ServiceObject o = val as ServiceObject;
            if (o != null)
            {
                // Uses the same conversions as the ServiceObject overload, with one difference:
                // other service objects are stored as the object itself instead of being turned
                // into XML.
                if (SerializationContext.IsClientVersion2) 
                {
                    Element e = val as Element;
                    if (e != null)
                    {
                        _parameters.Add(new Parameter(name, e));
                        return;
                    }

                    ElementList list = val as ElementList;
                    if (list != null)
                    {
                        _parameters.Add(new Parameter(name, list));
                        return;
                    }

                    StreamedFile file = val as StreamedFile;
                    if (file != null)
                    {
                        e = new Element(name);
                        e.SetProperty(ParameterItemName, file.Name == null ? String.Empty : file.Name);
                        e.SetProperty("StreamingType", ((int)file.StreamingType).ToString());
                        e.SetProperty("Length", file.Length);
                        e.SetProperty("id", file.Id);
                        _parameters.Add(new Parameter(name, e));
                        return;
                    }

                    StreamedFileList fl = val as StreamedFileList;
                    if (fl != null)
                    {
                        list = new ElementList();
                        foreach (StreamedFile f in fl)
                        {
                            e = new Element();
                            e.SetProperty(ParameterItemName, f.Name == null ? String.Empty : f.Name);
                            e.SetProperty("StreamingType", ((int)f.StreamingType).ToString());
                            e.SetProperty("Length", f.Length);
                            e.SetProperty("id", f.Id);
                            list.Add(e);
                        }
                        _parameters.Add(new Parameter(name, list));
                        return;
                    }

                    PropertyBag pb = val as PropertyBag;
                    if (pb != null)
                    {
                        _parameters.Add(new Parameter(name, pb));
                        return;
                    }

                    //everything else handed to parameter list
                    _parameters.Add(new Parameter(name, val));
                    return;
                }

                //all other server types are sent as XML
                AddParameter(name, Utility.ServiceObjectToXml(o, Meldanix.Types.SerializationContext.Empty));
                return;
            }

            TypeCode type = Type.GetTypeCode(val.GetType());
            switch (type)
            {
                case TypeCode.Boolean:
                    AddParameter(name, (bool)val);
                    break;
                case TypeCode.Int32:
                    // The int goes to the long overload, which overload resolution prefers over
                    // object, so it is stored as its decimal text.
                    int i = (int)val;
                    AddParameter(name, i);
                    break;
                case TypeCode.Int64:
                    AddParameter(name, (long)val);
                    break;
                case TypeCode.String:
                    AddParameter(name, (string)val);
                    break;
                case TypeCode.DateTime:
                    AddParameter(name, (DateTime)val);
                    break;
                default:
                    throw new ArgumentException("Object value is not a ServiceObject, bool, int, long, string or DateTime.  Passed type: " + val.GetType());
            }
        }

        public bool RemoveParameter(string name)
        {
            // Matching ignores case, and only the first match is removed. Returning straight after
            // the removal keeps the enumeration from continuing over a changed list.
            foreach (Parameter param in Parameters)
            {
                if (String.Compare(param.Name, name, true) == 0)
                {
                    Parameters.Remove(param);
                    Parameters.Values.Remove(param.Name);
                    return true;
                }
            }

            return false;
        }

        public void AddFile(string name, string path)
        {
            if (String.IsNullOrEmpty(name))
                throw new ArgumentNullException(ParameterItemName, "Parameter names cannot be null or empty.");

            if (String.IsNullOrEmpty(path))
                throw new ArgumentNullException("path", "Path cannot be null or empty.");

            AddParameter(name, Utility.ReadFile(path));
        }
        
        public IStreamedFile GetStreamedFile(string name)
        {
            // Returns null when the name is missing, unlike the list's Access methods, which fall
            // back to an empty object.
            return _parameters.ReadServiceObject<StreamedFile>(name);
        }

        public DateTime GetDateTime(string name)
        {
            // A missing name, or a value stored as anything other than a string, gives
            // DateTime.MinValue. A string that does not hold an Int64 makes Convert.ToInt64 throw.
            string str = this[name] as string;
            if (str == null)
                return DateTime.MinValue;
            return Utility.EpochToDateTime(Convert.ToInt64(str));
        }

        public DateTimeOffset GetDateTimeOffset(string name)
        {
            // A missing name or a non-string value gives DateTimeOffset.MinValue; text is parsed
            // by Utility.ParseDateTimeOffset.
            string str = this[name] as string;
            if (str == null)
                return DateTimeOffset.MinValue;
            return Utility.ParseDateTimeOffset(str);
        }

        public byte[] GetBytes(string name)
        {
            // Returns null for a missing or non-string value; a string that is not valid Base64
            // throws FormatException.
            string str = this[name] as string;
            if (str == null)
                return null;
            return Convert.FromBase64String(str);
        }

        public XmlNode GetXmlNode(string name)
        {
            byte[] xml = GetBytes(name);

            XmlDocument doc = new XmlDocument();
            // DTDs are rejected, and no resolver is set on either the reader or the document, so
            // external entities are not fetched while loading.
            var settings = new XmlReaderSettings { ProhibitDtd = true, XmlResolver = null };
            using (StringReader sr = new StringReader(_encoding.GetString(xml)))
            {
                using (XmlReader reader = XmlReader.Create(sr, settings))
                {
                    doc.XmlResolver = null;
                    doc.Load(reader);
                }
            }

            return doc;
        }

        public void GetFile(string name, string pathToSaveTo)
        {
            byte[] data = GetBytes(name);
            // A missing parameter returns without touching the target path.
            if (data == null)
                return;
            Utility.SaveFile(pathToSaveTo, data);
        }
    }
}
