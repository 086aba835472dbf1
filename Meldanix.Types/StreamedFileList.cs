using System;
using System.Xml;
using Meldanix.Public;

namespace Meldanix.Types
{
    ///<summary>StreamedFileList class </summary>
    [Serializable()]
    public class StreamedFileList : ServiceObjectList, IStreamedFileList
    {
        /// <summary>
        /// A fresh Guid is assigned to every new instance and replaced only when the XML being read
        /// carries an Id attribute, so a list read without one keeps its locally generated value.
        /// </summary>
        private Guid _id = Guid.NewGuid();

        #region Constructors
        public StreamedFileList() : base() { }
        #endregion //Constructors

        #region Properties

        /// <summary>
        /// This Id is used to connect the StreamedFileList to the ResponseBlock after serialization.
        /// We could have also used the Documen.AssociatedStreams, but it is pretty tough to cleanly
        /// copy forward the StreamedFiles onto a returned document object.  Because they are stiched
        /// onto the method as method arguments, Method can't just clone them statically (since Method
        /// is abstract),  and serialization is not allowed when copying items, so they would be lost.
        /// These Id's always get copied forward when copying to the new method.
        /// </summary>
        public System.Guid Id
        {
            get { return _id; }
        }
        #endregion //Properties

        #region Static Methods

        /// <summary>
        /// Get the StreamedFileList from a Request
        /// </summary>
        /// <param name="request">The Request containing the stream file list.</param>
        /// <param name="key">the name in the parameter list associated with the streamed file list.</param>
        /// <returns>The StreamedFile associated with the given name in the given Request.</returns>
        public static StreamedFileList FromRequest(Request request, string key)
        {
            return (FromParameterizedObject(request, key));
        }

        /// <summary>
        /// Get the StreamedFileList from a Response
        /// </summary>
        /// <param name="response">The Response containing the stream file list.</param>
        /// <param name="key">the name in the parameter list associated with the streamed file list.</param>
        /// <returns>The StreamedFile associated with the given name in the given Response.</returns>
        public static StreamedFileList FromResponse(Response response, string key)
        {
            return (FromParameterizedObject(response, key));
        }

        /// <summary>
        /// Get the StreamedFileList from a ParameterizedObject
        /// </summary>
        /// <param name="po">The ParameterizedObject containing the stream file list.</param>
        /// <param name="key">the name in the parameter list associated with the streamed file list.</param>
        /// <returns>The StreamedFile associated with the given name in the given ParameterizedObject.</returns>
        public static StreamedFileList FromParameterizedObject(ParameterizedObject po, string key)
        {
            // The double cast through object assumes Parameters is a ParameterList at runtime; any
            // other implementation throws InvalidCastException here.
            return ((ParameterList)(object)po.Parameters).ReadServiceObject<StreamedFileList>(key);
        }
        #endregion //Static Methods

        #region XML Reading/Writing

        protected override string XmlName
        {
            get { return StreamedFileListName; }
        }
        protected override void encryptableReadXmlInitial(XmlReader reader, SerializationContext context)
        {
            // Id is optional on read. A value that is not a valid Guid string throws
            // FormatException from the Guid constructor.
            if (reader.MoveToAttribute("Id"))
            {
                _id = new Guid(reader.Value);
                // The reader is moved back to the element so the base class can go on reading its
                // children after the attribute has been consumed.
                reader.MoveToElement();
            }
        }

        protected override void encryptableReadXmlLoop(XmlReader reader, SerializationContext context)
        {
            // Child elements with any other name are skipped here, so only StreamedFile entries
            // are added to the list.
            if (reader.IsStartElement(StreamedFileName))
            {
                StreamedFile sf = new StreamedFile();
                sf.ReadXml(reader, context);
                this.Add(sf);
            }
        }

        protected override void encryptableWriteXml(XmlWriter writer, SerializationContext context)
        {
            writer.WriteStartElement(StreamedFileListName);
            // The Id is always written, so a list round-tripped through this writer keeps the same
            // Guid on the reading side.
            writer.WriteAttributeString("Id", _id.ToString());

            foreach (StreamedFile file in this)
            {
                file.WriteXml(writer, context);
            }
            writer.WriteEndElement();
        }

        #endregion //XML Reading/Writing

        #region Indexers
        /// <summary>Returns the i-th StreamedFile in the list.</summary>
        /// <param name="i">An index into the list.</param>
        public new IStreamedFile this[int i]
        {
            // The "as" cast gives null rather than throwing when the stored item is not an
            // IStreamedFile.
            get { return (base[i] as IStreamedFile); }
        }
        #endregion //Indexers
    }//class StreamedFileList

}//namespace Meldanix.Types
