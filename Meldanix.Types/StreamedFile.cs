/*
 * Describes a file that travels with a service request or response: a Guid identifying it, an
 * optional name, a direction and a length, plus a local stream, path and tag that are not written
 * to XML. WriteXml emits an element with Name, StreamingType and Length attributes and the Guid as
 * its text, and ReadXmlInitial and ReadXmlLoop read those parts back in that order. Equality and
 * hashing use only the Guid.
 */
using System;
using System.IO;
using System.Xml;
using System.Runtime.Serialization;

using Meldanix.Public;

namespace Meldanix.Types
{
    [Serializable]
    public class StreamedFile : ServiceObject, IStreamedFile
    {

        protected override string XmlName
        {
            get { return StreamedFile.StreamedFileName; }
        }

        /// <summary>
        /// Each attribute is optional, and a missing one leaves its field unchanged; MoveToElement
        /// returns the reader to the element so the next lookup and the content read start from
        /// there.
        /// </summary>
        protected override void ReadXmlInitial(XmlReader reader, SerializationContext context)
        {
            // name
            if (reader.MoveToAttribute("Name"))
            {
                _name = context.Decontextualize(reader.Value);
                reader.MoveToElement();
            }
            // type
            if (reader.MoveToAttribute("StreamingType"))
            {
                // WriteXml writes this value as an int; it is parsed back as a 64-bit number and
                // then cast to the enum.
                _type = (StreamingType)Convert.ToInt64(reader.Value);
                reader.MoveToElement();
            }
            // length
            if (reader.MoveToAttribute("Length"))
            {
                _length = Convert.ToInt64(reader.Value);
                reader.MoveToElement();
            }
        }

        protected override void ReadXmlLoop(XmlReader reader, SerializationContext context)
        {
            // Advances from the element to its text node, which holds the Guid; new Guid throws if
            // that text is not a valid Guid.
            reader.Read(); // our id
            _id = new Guid(reader.Value);
        }

        public override void WriteXml(XmlWriter writer, SerializationContext context)
        {
            writer.WriteStartElement(StreamedFileName);
            // name
            if (!string.IsNullOrEmpty(_name))
            {
                // A null or empty name is not written, so an unset name leaves no attribute.
                writer.WriteAttributeString("Name", context.Contextualize(_name));
            }
            // type
            writer.WriteAttributeString("StreamingType", ((int)_type).ToString());
            // length
            writer.WriteAttributeString("Length", _length.ToString());

            // the ID
            writer.WriteString(_id.ToString());

            writer.WriteEndElement();
        }

        private Guid _id;

        [OptionalField]
        private Stream _stream;

        public StreamedFile()
        {
            // Every instance starts with a fresh Guid, which deserialization or the Id setter can
            // replace.
            _id = Guid.NewGuid();
        }

        public StreamedFile(StreamingType type)
            : this()
        {
            _type = type;
        }

        public StreamedFile(StreamingType type, long length)
            : this()
        {
            _type = type;
            _length = length;
        }

        public StreamedFile(Stream stream)
            : this(stream, null)
        {
        }

        public StreamedFile(Stream stream, string name)
            : this(StreamingType.Downloading)
        {
            _stream = stream;
            _name = name;
            // Only a seekable stream reports its length; otherwise Length stays 0 until it is set.
            if (_stream.CanSeek)
                _length = _stream.Length;
        }

        public StreamedFile(Stream stream, long length)
            : this(StreamingType.Downloading, length)
        {
            _stream = stream;
        }

        public StreamedFile(string name)
            : this(name, StreamingType.Downloading, 0)
        {
        }

        public StreamedFile(string name, StreamingType type)
            : this(name, type, 0)
        {
        }

        public StreamedFile(string name, StreamingType type, long length)
            : this(type)
        {
            _name = name;
            _length = length;
        }

        object _tag;
        string _path;
        long _length;
        StreamingType _type;
        private string _name;

        public override void Copy(Object o)
        {
            throw new NotImplementedException();
        }

        #region IStreamedFile Members

        public Object Tag
        {
            get { return _tag; }
            set { _tag = value; }
        }

        public StreamingType StreamingType
        {
            get { return _type; }
            set { _type = value; }
        }

        public string Path
        {
            get { return _path; }
            set { _path = value; }
        }

        public Stream Stream
        {
            get { return _stream; }
            set { _stream = value; }
        }

        public Guid Id
        {
            get { return _id; }
            set { _id = value; }
        }

        private string _lookupId;
        public string LookupId
        {
            // Without an explicit lookup id, the string form of the Guid is used.
            get { return _lookupId ?? Id.ToString(); }
            set { _lookupId = value; }
        }

        public string Name
        {
            get { return _name; }
        }

        public long Length
        {
            get { return _length; }
            set { _length = value; }
        }

        public static StreamedFile FromRequest(Request request, string key)
        {
            return StreamedFile.FromParameterizedObject(request, key);
        }

        public static StreamedFile FromResponse(Response response, string key)
        {
            return StreamedFile.FromParameterizedObject(response, key);
        }

        public static StreamedFile FromParameterizedObject(ParameterizedObject po, string key)
        {
            // The parameters are cast to ParameterList so the object stored under key can be read
            // back as a StreamedFile.
            return ((ParameterList)po.Parameters).ReadServiceObject<StreamedFile>(key);
        }
        #endregion

        /// <summary>
        /// Name, length and stream are ignored; only the Guid counts, which matches GetHashCode.
        /// </summary>
        public override bool Equals(object obj)
        {
            StreamedFile sf = obj as StreamedFile;
            if (sf == null)
                return false;

            return _id.Equals(sf._id);
        }

        public override int GetHashCode()
        {
            return _id.GetHashCode();
        }
    }
}
