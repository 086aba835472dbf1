using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Runtime.Serialization;
using System.Web.Services.Description;

using Meldanix.Public;
using System.Collections.Specialized;
using System.Globalization;

namespace Meldanix.Public {
	#region class ServiceStream
	/// <summary>
	/// Class to represent a byte stream using a Service
	/// to delay loading of the bytes until server responses.
	/// </summary>
	public class ServiceStream : Stream {

		#region fields and constructors

		#region _client
		/// <summary>
		/// Field to contain a reference to a service client object
		/// so that other services can be invoked if necessary to
		/// Flush() of the underlying object does not need to be
		/// done and so that clients can free up unused items.
		/// </summary>
		private Meldanix.Types.ServiceClient _client = null;
		#endregion

		#region _position
		/// <summary>
		/// Field to hold the Position property of the Stream.
		/// </summary>
		private long _position = 0;
		#endregion

		#region _id
		/// <summary>
		/// Field to hold the Guid of the underlying object
		/// on the server.
		/// </summary>
		private Guid _id = Guid.Empty;
		#endregion

		#region constructors

		#region ServiceStream
		/// <summary>
		/// Constructs a ServiceStream instance using the client as helper interface for
		/// invoking services.
		/// </summary>
		/// <param name="client">
		/// This is a reference to a server object in the point of invokation.  
		/// This is primarily for the implied sessionId.
		/// </param>
		/// <param name="sessionId">The session to attach to.</param>
		/// <param name="id">The Guid of the underlying object on the server.</param>
		public ServiceStream(IServiceClient client, string sessionId, Guid id) {
			// The session is attached once here, and every later request goes out through this
			// client.
			_client = new Meldanix.Types.ServiceClient(client, String.Empty);
			_client.AttachSession(sessionId);

			 _id = id;
		} // (constructor)
		#endregion

		#endregion
		#endregion

		#region properties

		#region CanRead
		/// <summary>
		/// Overridden Stream property:  True if the object can
		/// read from the stream.
		/// </summary>
		public override bool CanRead {
			get {
				return true;
			}
		}
		#endregion

		#region CanSeek
		/// <summary>
		/// Overridden Stream property:  True if the object can
		/// seek to a specific point.  Always false in the case
		/// of a ServiceStream.
		/// </summary>
		public override bool CanSeek {
			get {
				return false;
			}
		}
		#endregion

		#region CanWrite
		/// <summary>
		/// Overridden Stream property:  True if the object can
		/// write to the stream.
		/// </summary>
		public override bool CanWrite {
			get {
				return false;
			}
		}
		#endregion

		#region Length
		/// <summary>
		/// Overridden Stream property:  returns the total
		/// length in bytes of the stream.
		/// </summary>
		public override long Length {
			get {
				return 0;
			}
		}
		#endregion

		#region Position
		/// <summary>
		/// Overridden Stream property:  gets and sets the
		/// current position in the stream.
		/// </summary>
		public override long Position {
			get {
				return _position;
			}
			set {
				_position = value;
			}
		}
		#endregion

		#endregion

		#region methods

		#region Close
		/// <summary>
		/// Overridden Stream method to close the Stream and any underlying
		/// resources the stream object may have (i.e. a file or other
		/// service system).
		/// </summary>
		public override void Close() {

			// Create our service request
			Meldanix.Types.Request request = _client.GetRequest() as Meldanix.Types.Request;
			// Close sets ServiceProvider and Name itself; the other methods pass them to
			// GetRequest. Every request carries the guid so the server can find its stream object.
			request.ServiceProvider = "Meldanix\\Stream";
			request.Name = "Stream\\Close";
			request.AddParameter("guid", _id.ToString());

			// Invoke the "Close" service
			_client.Execute(request);
		} // Close
		#endregion

		#region Flush
		/// <summary>
		/// Overridden Stream method to ensure that any buffered data is
		/// written to the intermeidate system.
		/// </summary>
		public override void Flush() {

			// Create our service request
			Meldanix.Types.Request request = _client.GetRequest() as Meldanix.Types.Request;
			request.ServiceProvider = "Meldanix\\Stream";
			request.Name = "Stream\\Flush";
			request.AddParameter("guid", _id.ToString());

			// Invoke the "Flush" service
			_client.Execute(request);
		} // Flush
		#endregion

		#region Read
		/// <summary>
		/// Overridden Stream method to read a sequence of bytes from the
		/// current stream.
		/// </summary>
		/// <param name="buffer">
		/// An array of bytes to contain the bytes read from the stream.
		/// </param>
		/// <param name="offset">
		/// Offset in the buffer to start writing to.
		/// </param>
		/// <param name="count">
		/// The number of bytes to read from the stream into the buffer.
		/// </param>
		/// <returns>
		/// The number of bytes actually read from the stream into the
		/// buffer.
		/// </returns>
		public override int Read(byte[] buffer, int offset, int count) {

			// Create our service request
			Meldanix.Types.Request request = _client.GetRequest("Meldanix\\Stream", 
				"Stream\\Read") as Meldanix.Types.Request;
			request.AddParameter("count", count.ToString());
			request.AddParameter("guid", _id.ToString());

			// Invoke the "Read" service and get the response
			Meldanix.Types.Response response = _client.Execute(request) as Meldanix.Types.Response;

			// Convert back into the byte[] and return the count
			string bytes = response["bytes"] as string;
			// A missing or empty "bytes" value returns 0, which Stream callers read as end of
			// stream.
			if (string.IsNullOrEmpty(bytes)) {
				return 0;
			}
			byte[] rgBytes = Convert.FromBase64String(bytes);
			Array.Copy(rgBytes, 0, buffer, offset, rgBytes.Length);
			return rgBytes.Length;
		} // Read
		#endregion


		#region Seek
		/// <summary>
		/// Overridden Stream method to seek to a position in the underlying
		/// source so that the next Read may occur.
		/// </summary>
		/// <param name="offset">The target offset from origin.</param>
		/// <param name="origin">The beginning of the actual offsetting.</param>
		/// <returns>The newly determined offset of the actual stream.</returns>
		public override long Seek(long offset, SeekOrigin origin) {

			// Create our service request
			Meldanix.Types.Request request = _client.GetRequest("Meldanix\\Stream", 
				"Stream\\Seek") as Meldanix.Types.Request;
			// offset is sent as text. The origin goes as the numeric enum value: Begin 0, Current
			// 1, End 2.
			request.AddParameter("offset", offset.ToString());
			request.AddParameter("guid", _id.ToString());

			// For numbers, we're talking enumerations so the number
			// is not locale-specific
			request.AddParameter("seekorigin", Convert.ToInt64(origin)); 

			// Invoke the "Seek" service and get the response
			Meldanix.Types.Response response = _client.Execute(request) as Meldanix.Types.Response;

			// Return the new position
			return Convert.ToInt64(response["position"]);
		} // Seek

		#endregion

		#region SetLength
		/// <summary>
		/// Overridden Stream method to set the length of the current
		/// stream.
		/// </summary>
		/// <param name="value">The target length of the current stream.</param>
		public override void SetLength(long value) {
			// Not implemented
		} // SetLength
		#endregion

		#region Write
		/// <summary>
		/// Overridden Stream method to write a sequence of bytes to the
		/// current stream.
		/// </summary>
		/// <param name="buffer">
		/// An array of bytes to write to the stream.
		/// </param>
		/// <param name="offset">
		/// Offset in the buffer at which to begin copying bytes to the
		/// strem.
		/// </param>
		/// <param name="count">
		/// The number of bytes to write to the stream.
		/// </param>
		public override void Write(byte[] buffer, int offset, int count) {

			// Create our service request
			Meldanix.Types.Request request = _client.GetRequest("Meldanix\\Stream", 
				"Stream\\Write") as Meldanix.Types.Request;
			request.AddParameter("guid", _id.ToString());
			// Only the count bytes starting at offset are Base64-encoded and sent.
			request.AddParameter("bytes", Convert.ToBase64String(buffer, offset,
				count));

			// Invoke the "Write" service
			_client.Execute(request);

		} // Write
		#endregion

		#endregion
	} // class ServiceStream
	#endregion


	#region class ServiceException
	/// <summary>
	/// Derivation of the .NET exception class that contains a reference
	/// to a service error that was passed from the service interface 
	/// provider (i.e. a Web Service or a client side invocator).
	/// This class is also serializable.
	/// </summary>
	[Serializable]
	public class ServiceException: Exception, ISerializable {

		#region fields and constructors

		#region _serviceError
		/// <summary>
		/// Refernce to the service error that was passed from the service
		/// interface provider.
		/// </summary>
		private IServiceError _serviceError;
		#endregion


		#region constructors

		#region ServiceException (overloaded)
		/// <summary>
		/// Constructs a new instance of the serviceException.
		/// </summary>
		/// <param name="error">
		/// The service error that was passed from the service interface
		/// provider.
		/// </param>
		public ServiceException(IServiceError error) {
			// error may be null, in which case ToString omits the server part.
			_serviceError = error;
		} // (constructor)
		#endregion

		#region ServiceException (serialization)
		/// <summary>
		/// Constructs a ServiceExceptions instance in the ISerializable
		/// implementation.
		/// </summary>
		/// <param name="info">The serialization info object.</param>
		/// <param name="context">The serialization context object.</param>
		protected ServiceException(SerializationInfo info, StreamingContext context) : 
			base(info, context) {

			if (info == null) {
				throw new ArgumentNullException("info");
			}
			// Reads the key written by GetObjectData, so the two names must stay equal. The error
			// object must itself be serializable.
			_serviceError = (IServiceError)info.GetValue("ServiceError",
				typeof(IServiceError));
		}
		#endregion

		#endregion

		#endregion

		#region properties

		#region Error
		/// <summary>
		/// Readonly IServiceError property that this exception wraps
		/// that the client side may use to get the specific service
		/// error information that returned from the service interface provider.
		/// </summary>
		public IServiceError Error {
			get {
				return _serviceError;
			}
		}
		#endregion

		#endregion


		#region methods

		#region ToString

		/// <summary>
		/// Overridden ToString() method to assemble the exception message
		/// and service error string state.
		/// </summary>
		/// <returns>The stringified version of this exception.</returns>
		public override string ToString() {

			string text;
			text = Message;

			// The server error text follows the message after an arrow and is closed by a marker
			// line, before the local stack trace.
			if (_serviceError != null) {
				text += " ---> " + _serviceError.ToString();
				text += Environment.NewLine + "   End of Service Exception from Server.";
			}

			if (StackTrace != null) {
				text += Environment.NewLine + StackTrace;
			}
			return text;
		} // ToString

		#endregion

		#region GetObjectData
		/// <summary>
		/// The ISerializable method to I/O the serialized version of this
		/// ServiceException.
		/// </summary>
		/// <param name="info">The serialized info object.</param>
		/// <param name="context">The serialize context object.</param>
		void ISerializable.GetObjectData(SerializationInfo info,
			StreamingContext context) {

			if (info == null) {
				throw new ArgumentNullException("info");
			}
			// Base data is written first so the serialization constructor can restore it through
			// base(info, context).
			base.GetObjectData(info, context);
			info.AddValue("ServiceError", _serviceError);
		} // GetObjectData
		#endregion


		#endregion
	} // class ServiceException
	#endregion



	#region class ServiceObject
	/// <summary>
	/// Class to act as a base class for most of the Meldanix.Services classes.
	/// These classes' main purpose is to provide a way to transfer state
	/// that is compileable unlike name/value paired-collection items.
	/// </summary>
	[Serializable]
    public abstract class ServiceObject : IXmlSerializable, ISupportCustomXmlFormat {


        #region private vars


        #region _isChild
        /// <summary>
        /// Field to hold the IsChild property value.
        /// </summary>
        private bool _isChild = false;
        #endregion

        #endregion

        #region protected CONSTS


        #region ActionName
        /// <summary>
        /// Const to hold the name of the Action Node Name in a request or response.
        /// </summary>
        internal const string ActionName = "action";
        #endregion

        #region ArchivalTokenName
        /// <summary>
        /// Const to hold the token name used in an archival of a record
        /// or document...basically any location where a search is used to
        /// find the record in the archival.
        /// </summary>
        internal const string ArchivalTokenName = "ArchivalToken";
        #endregion

        #region AuthenticationTokenName
        /// <summary>
        /// Const to hold the name of the authentication token for writing
        /// & reading request and response objects.
        /// </summary>
        internal const string AuthenticationTokenName = "authenticationToken";
        #endregion

        #region GuidName
        /// <summary>
        /// Const to hold the guid of the request
        /// </summary>
        internal const string GuidName = "guid";
        #endregion

        #region ParameterListName
        /// <summary>
        /// Const to hold the name of the ParameterList node in a request or
        /// response.
        /// </summary>
        internal const string ParameterListName = "parameters";
        #endregion

        #region ParameterName
        /// <summary>
        /// Const to hold the name of the Parameter node in a request or response.
        /// A parameter node is a name/value pairing node.
        /// </summary>
        internal const string ParameterName = "parameter";
        #endregion

        #region PropertyBagName
        /// <summary>
        /// Const to hold the name of the PropertyBag node in a propertybag request.
        /// </summary>
        internal const string PropertyBagName = "PropertyBag";
        #endregion

        #region PropertyName
        /// <summary>
        /// Const to hold the name of the Property node in a propertybag request.
        /// </summary>
        internal const string PropertyName = "Property";
        #endregion

        #region QueryTokenName
        /// <summary>
        /// Const to hold the name of the query token attribute
        /// for the principal use of storing additional QueryTokens.
        /// </summary>
        internal const string QueryTokenName = "QueryToken";
        #endregion

        #region RequestListName
        /// <summary>
        /// Const to hold the name of the RequestList node in any serialized
		/// request object which has a collection of request nodes.
        /// </summary>
        internal const string RequestListName = "requestList";
        #endregion

        #region RequestName
        /// <summary>
        /// Const to hold the name of the Request node in a request object.
        /// </summary>
        internal const string RequestName = "request";
        #endregion

        #region ResponseListName
        /// <summary>
        /// Const to hold the name of the ResponseList node for
        /// any serialized response object which has a collection of
        /// response nodes
        /// </summary>
        internal const string ResponseListName = "responseList";
        #endregion

        #region ResponseName
        /// <summary>
        /// Const to hold the name of the Response node in a response
        /// object.
        /// </summary>
        internal const string ResponseName = "response";
        #endregion

        #region ServiceErrorName
        /// <summary>
        /// Const to hold the name of the Service Error node in a request
        /// or a response error.
        /// </summary>
        internal const string ServiceErrorName = "error";
        #endregion

        #region ServiceProviderName
        /// <summary>
        /// Const to hold the name of the Service Provider Node in a request
        /// or response.
        /// </summary>
        internal const string ServiceProviderName = "serviceProvider";
        #endregion

        #region LCIDName
        /// <summary>
        /// Const to hold the name of the LCID (locale ID) for data
        /// </summary>
        internal const string LCIDName = "LCID";
        #endregion

        #region LCIDUIName
        /// <summary>
        /// Const to hold the name of the UI LCID (locale ID) for errors
        /// </summary>
        internal const string LCIDUIName = "LCIDUI";
        #endregion

        #region ParameterItemName
        /// <summary>
        /// Const to hold the name of the Item node in a name/value pairing.
        /// </summary>
        internal const string ParameterItemName = "name";
        #endregion

        #region ParameterItemValue
        /// <summary>
        /// Const to hold the name of the Value node in a name/value pairing.
        /// </summary>
        internal const string ParameterItemValue = "value";
        #endregion

        #region StreamedFileName
        /// <summary>
        /// Const to hold name of the StreamedFile node in a request or response.
        /// </summary>
        internal const string StreamedFileName = "StreamedFileName";
        #endregion

        #region StreamedFileListName
        /// <summary>
        /// Const to hold the name of the StreamedFileList node in the request and response.
        /// </summary>
        internal const string StreamedFileListName = "StreamedFileListName";
        #endregion

        #region QueryRecord
        /// <summary>
        /// Const to hold the name of the QueryRecord node in a keyword query.
        /// </summary>
        internal const string QueryRecord = "QueryRecord";
        #endregion

        #region QueryKeyword
        /// <summary>
        /// Const to hold the name of the QueryKeyword in a keyword query.
        /// </summary>
        internal const string QueryKeyword = "QueryKeyword";
		#endregion

		#endregion

		#region abstract methods


		/// <summary>
		/// ReadXml(object) calls Copy, instead of parsing XML, when given an object of this same
		/// runtime type. A type that does not override it cannot be copied.
		/// </summary>
		public virtual void Copy(object o) { throw new NotSupportedException(); }


        #region ReadXmlInitial

        /// <summary>
        /// The initial ReadXml method called at the beginning of child
        /// interpretation.
        /// </summary>
        /// <param name="reader">The XML reader object.</param>
		/// <param name="context">The serialization context object</param>
		protected abstract void ReadXmlInitial(XmlReader reader,
			Meldanix.Types.SerializationContext context);
        #endregion

        #region ReadXmlLoop
        /// <summary>
        /// The loop ReadXml method called once for each successive
        /// element node.
        /// </summary>
        /// <param name="reader">The XML reader object.</param>
		/// <param name="context">The serialization context object</param>
		protected abstract void ReadXmlLoop(XmlReader reader,
			Meldanix.Types.SerializationContext context);
        #endregion

        #region WriteXml  
        /// <summary>
        /// abstract class signature, writes the xml for this instance.
        /// </summary>
        /// <param name="writer">A reference to the XmlWriter to write the output to.</param>
        /// <param name="context">The serialization context object</param>
		public abstract void WriteXml(XmlWriter writer,
			Meldanix.Types.SerializationContext context);

        #endregion WriteXml

        #region XmlName

        /// <summary>
        /// Returns the string value of the node name within the
        /// ReadXml routines...
        /// </summary>
        protected abstract string XmlName {
            get;
        }
        #endregion

        #endregion

        #region methods


        #region IsStartElement

        /// <summary>
        /// Method to determine if the specified node is an element
        /// with the specified name.
        /// </summary>
        /// <param name="reader">The XML reader object.</param>
        /// <param name="name">Name of the Element to check</param>
        /// <returns>True if the current node is an element with the
        /// specified Element name</returns>
        protected static bool IsStartElement(XmlReader reader, string name) {
            // MoveToContent skips whitespace, comments and processing instructions, so this check
            // can move the reader. Names match case-insensitively.
            return ((reader.MoveToContent() == XmlNodeType.Element) &&
                (string.Compare(reader.Name, name, StringComparison.InvariantCultureIgnoreCase) == 0));
        } // IsStartElement

        #endregion



        #endregion

        #region properties

        #region IsChild
        /// <summary>
        /// Read/Write property to allow control of whether this object
        /// is being interpreted by itself or if it is being interpreted
        /// as a child row of another object.
        /// </summary>
        public bool IsChild {
            get {
                return _isChild;
            }
            set {
                _isChild = value;
            }
        }
		#endregion

		#endregion


		#region IXmlSerializable Members

		/// <summary>
		/// No schema is supplied; IXmlSerializable expects null here.
		/// </summary>
		public XmlSchema GetSchema()
        {
			return null;
        }

		/// <summary>
		/// Reflection-reading version of reading XMl.
		/// Special Serialization:   if the object being read is the same
		/// as the current object, then the object simply copies it
		/// without reading XML.
		/// </summary>
		/// <param name="o"></param>
        public void ReadXml(object o)
        {
			// null does nothing, and an object of the same runtime type is copied. Anything else
			// is cast to string, so other types throw InvalidCastException.
			if (o != null) {
				if (this.GetType() == o.GetType()) {
					Copy(o);
				}else {
					ReadXml((string)o);
				}
			}
        }
		#endregion

		#region custom ISerializable

		/// <summary>
		/// Helper method to initialize from an xml string.
		/// </summary>
		/// <param name="xmlString">The string to run throw initialization.</param>
		/// <param name="serializationContext">
		/// The serialization context--explicitly not a NameValueCollection.
		/// </param>
		[Obsolete("Use ReadXml(string)", false)]
	    public void ReadXml(string xmlString, Object serializationContext) {
			// serializationContext is ignored.
			this.ReadXml(xmlString);
	    }

	    /// <summary>
	    /// For Reflection-based Serialization of SOAP sections (not built into
	    /// .NET
	    /// </summary>
	    /// <param name="xmlNode">
	    /// The node containing the service object xml section.
	    /// </param>
	    [Obsolete("Use ReadXml(XmlReader)", false)]
	    public void ReadXml(XmlNode xmlNode, Object serializationContext) {
			// The node is read through an XmlNodeReader with the empty context;
			// serializationContext is ignored.
			this.ReadXml(new XmlNodeReader(xmlNode));
	    }

	    /// <summary>
	    /// The overloaded version of WriteXml with no serialization context.
	    /// </summary>
	    /// <param name="writer">The XML text writer instance.</param>
	    /// <param name="serializationContext">The serialication context.</param>
	    [Obsolete("Use WriteXml(XmlWriter)", false)]
	    public void WriteXml(XmlTextWriter writer, Object serializationContext) {
			this.WriteXml((XmlWriter)writer);
	    }
	    #endregion


        #region ReadXml

        #region ReadXml(overloaded version)


        /// <summary>
        /// overloaded version of the ReadXml methods.  This
        /// version simply assembles the item based on standard
        /// XmlReader methods.   Derived classes are expected
        /// to best-effort-it.
        /// </summary>
        /// <param name="xml">The XML to I/O deserialization.</param>
        public void ReadXml(string xml) {
			ReadXml(xml, Meldanix.Types.SerializationContext.Empty);
        }

		public void ReadXml(string xml, Meldanix.Types.SerializationContext context) {

            // null or empty XML leaves the object unchanged.
            if (string.IsNullOrEmpty(xml)) {
				return;
            }

            using (StringReader strRdr = new StringReader(xml)) {
                using (XmlReader reader = new Meldanix.Types.XmlTextReaderEx(strRdr, true)) {
                    // Moves off the reader's initial state so ReadXmlInitial starts on the first
                    // node.
                    reader.Read();
                    ReadXml(reader, context);
                }
            }
        }
        #endregion ReadXml(overloaded version)

        #region ReadXml(main)

        /// <summary>
        /// ReadXml implementation to read in a ServiceObject instance
        /// from its XML value.
        /// </summary>
        /// <param name="reader">The XML text reader instance.</param>
        public void ReadXml(XmlReader reader) {
			ReadXml(reader, Meldanix.Types.SerializationContext.Empty);
        }

        /// <summary>
        /// Actual implementaton of the ReadXml Code
        /// This can also be called from derived methods.
        /// </summary>
        /// <param name="reader">The Xml Reader Instance.</param>
		/// <param name="context">The serialization context object</param>
		public virtual void ReadXml(XmlReader reader, Meldanix.Types.SerializationContext context) {

			// run initial reader method
			ReadXmlInitial(reader, context);

			// An empty element skips both the name check and the loop, so it reads as an object
			// with no children.
			if (!reader.IsEmptyElement) {

				// The name check is case-insensitive and runs after ReadXmlInitial, which must
				// leave the reader on this object's element.
				if (string.Compare(reader.LocalName, this.XmlName, true,
					CultureInfo.InvariantCulture) != 0) {

					throw new InvalidOperationException(String.Format(
						"xml node is not of type {0}, it is type: {1}",
						this.XmlName, reader.LocalName));
				}


				// Loop elements until we reach the end element.
				do {
					// The first pass sees this object's own start element, so ReadXmlLoop is
					// called for it too. Text and other node types are skipped.
					switch (reader.NodeType) {
						case XmlNodeType.Element:
							ReadXmlLoop(reader, context);
							break;

						// The first end element met ends the read and is left unconsumed.
						// ReadXmlLoop must therefore consume each child up to and including its
						// end tag, or that end tag ends the parent early.
						case XmlNodeType.EndElement:
							return;
					}
				} while (reader.Read());
			}
        }
        #endregion

        #endregion


        #region WriteXml

        /// <summary>
        /// Implementation of the ISereliazable interface, calls the writexml
        /// overloaded method.
        /// </summary>
        /// <param name="writer">The XML text writer instance.</param>
        public void WriteXml(XmlWriter writer) {
			// Writes with the empty serialization context.
			WriteXml(writer, Meldanix.Types.SerializationContext.Empty);
        }
        #endregion WriteXml
    } // class ServiceObject
	#endregion

	#region class ServicesObjectList
	/// <summary>
	/// Base class for a list of items that can be serialized as a service object.
	/// </summary>
	[Serializable] 
	public abstract class ServiceObjectList : Meldanix.Types.EncryptedServiceObject, System.Collections.IList {

		#region fields and constructors
		#region _items

		/// <summary>
		/// object to hold the ArrayList
		/// </summary>
		protected System.Collections.ArrayList _items = new System.Collections.ArrayList();
		#endregion

		#region constructors

		#endregion

		#endregion

		#region properties

		#region Items

		/// <summary>
		/// Protected read only property to get at the immediate items in
		/// the list.
		/// </summary>
		protected System.Collections.ArrayList Items
		{
			get {
				// Returns the live list; changes made through it bypass the On...Complete hooks.
				return _items;
			}
		}
		#endregion

		#endregion

		#region IList Members

		/// <summary>
		/// Sorting calls no change hooks.
		/// </summary>
		public void Sort(System.Collections.IComparer comparer)
		{
			_items.Sort(comparer);
		}

		public void Sort(int startIndex, int count, System.Collections.IComparer comparer)
		{
			_items.Sort(startIndex, count, comparer);
		}

		public bool IsReadOnly
		{
			get 
			{
				return false;
			}
		}

		/// <summary>
		/// An out-of-range index throws from the ArrayList before any hook runs.
		/// </summary>
		public object this[int index]
		{
			get 
			{
				return _items[index];
			}
			set 
			{
				// The old value is taken before the overwrite so OnSetComplete can see both
				// values.
				object oldValue = _items[index];
				_items[index] = value;
				// Hooks run after the change, so an exception from a hook leaves the change in
				// place.
				OnSetComplete(index,oldValue,value);
			}
		}

		public void RemoveAt(int index)
		{
			object oldValue = _items[index];
			_items.RemoveAt(index);
			OnRemoveComplete(index,oldValue);
		}

		public void Insert(int index, object value)
		{
			_items.Insert(index, value);
			OnInsertComplete(index,value);
		}

		public void Remove(object value)
		{
			int index = _items.IndexOf(value);
			_items.Remove(value);
			OnRemoveComplete(index, value);
		}

		public virtual bool Contains(object value)
		{
			return _items.Contains(value);
		}

		public void Clear()
		{
			// OnClearComplete receives no removed items, because they are gone before it runs.
			_items.Clear();
			OnClearComplete();
		}

		public int IndexOf(object value)
		{
			return _items.IndexOf(value);
		}

		public int Add(object value)
		{
			// ArrayList.Add returns the new item's index, which is Count - 1 after the add; for
			// example, a third item gets 2.
			int index = _items.Add( value );

			OnInsertComplete( index, value );

			return index;
		}

		public bool IsFixedSize
		{
			get 
			{
				return false;
			}
		}

		#endregion
		#region ICollection Members

		/// <summary>
		/// Not synchronized. Callers sharing a list across threads can lock SyncRoot, which is the
		/// inner ArrayList's.
		/// </summary>
		public bool IsSynchronized
		{
			get 
			{
				return false;
			}
		}

		public int Count
		{
			get 
			{
				return _items.Count;
			}
		}

		public void CopyTo(System.Array array, int index)
		{
			_items.CopyTo(array, index);
		}

		public object SyncRoot
		{
			get 
			{
				return _items.SyncRoot;
			}
		}

		#endregion
		#region IEnumerable Members

		/// <summary>
		/// This is the ArrayList's enumerator, so changing the list while enumerating makes the
		/// next move throw.
		/// </summary>
		public System.Collections.IEnumerator GetEnumerator()
		{
			return _items.GetEnumerator();
		}

		#endregion

		#region methods
		#region OnInsertComplete


		/// <summary>
		/// The generic OnInsertComplete method.  Called after the change
		/// so that derived classes can check the new readonly or fixed size
		/// condition.
		/// </summary>
		/// <param name="index">Index check.</param>
		/// <param name="value">value being inserted.</param>
		protected virtual void OnInsertComplete(int index, object value) {
		}
		#endregion

		#region OnClearComplete

		/// <summary>
		/// The generic OnClearComplete method.  Called after the modification
		/// to determine if the object can be modified or not.
		/// </summary>
		protected virtual void OnClearComplete() {
		}

		#endregion

		#region OnSetComplete

		/// <summary>
		/// The generic OnSetComplete method called after the modification to
		/// see if the Item can be modified or not.
		/// </summary>
		/// <param name="index">The index to set.</param>
		/// <param name="oldValue">The old value of the object being set.</param>
		/// <param name="newValue">The new value to set the object.</param>
		protected virtual void OnSetComplete(int index, object oldValue, object
			newValue) {
		}

		#endregion

		#region OnRemoveComplete:

		/// <summary>
		/// The generic OnRemoveComplete method to check if the modification
		/// can occur.
		/// </summary>
		/// <param name="index">Index of the object to examine.</param>
		/// <param name="value">Item to examine for valid value</param>
		protected virtual void OnRemoveComplete(int index, object value) {
		}
		#endregion OnRemoveComplete

		#endregion
	} // class ServiceObjectList
	#endregion

} // (namespace) Meldanix.Public
