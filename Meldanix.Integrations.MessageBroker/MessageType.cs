using System;
using System.IO;
using System.Xml;
using System.Xml.Xsl;
using Meldanix.Core;
using Meldanix.Data.Legacy;
using Meldanix.Integrations.Server;
using FenteLor;

namespace Meldanix.Integrations.MessageBroker
{
	/// <summary>
	/// Message Type describes the configuration and script trigger for messages that are be populated
	/// with data from the database.
	/// 
	/// Think of a Message Type as the actual "message" instance, and the Message Instance is the queued version.
	/// The message type contains the message formats ex: XML Schema (for definition), the format can just be Text -> 
	/// which means there is no easy way to describe or declare the content of the text, and the Message can either be
	/// output or input (model request response, which is EIS, or just passthrough (model one way asynchronous messaging)
	/// </summary>
	public class MessageType
		: DataObjectContainer<eismbmsgtype>, IDataIndexedById, ICoreObjectIndexedById, IMessageGeneratorType
	{
		/// <summary>
		/// Publish transformation (if the user has one declared)
		/// </summary>
		private XslCompiledTransform _publishTransformation;
		/// <summary>
		/// Response transformation (if the user has one declared)
		/// </summary>
		private XslCompiledTransform _responseTransformation;
		private EISGatewayOperation _operation;
		private object _transformationLock = new object();
		/// <summary>
		/// Starts empty and changes only through SetProjectNamespace. It is not read from the
		/// database row.
		/// </summary>
		private String _targetNamespace = String.Empty;

		internal void SetOperation(EISGatewayOperation operation)
		{
			_operation = operation;
		}

		/// <summary>
		/// Starts as an empty list so MappingList is never null before SetMappings runs.
		/// SetMappings can still replace it with null.
		/// </summary>
		private MessageTypeMappingList _mapList = new MessageTypeMappingList();

		internal void SetMappings(MessageTypeMappingList mappingList)
		{
			_mapList = mappingList;
		}

		/// <summary>
		/// The unique database row identifier for the message type. 
		/// </summary>
		public long ID
		{
			get
			{
				return dataObject.eismsgtypenum;
			}
		}

		/// <summary>
		/// The name of the operation that this message is associated with.  Used in various administration classes
		/// and reports when troubleshooting.
		/// </summary>
		public string Name
		{
			get
			{
				// This reads Operation.Name directly and throws if SetOperation has not been
				// called. ToString goes through it too, so it fails the same way.
				return Operation.Name;
			}
		}

		/// <summary>
		/// The message type code is a way to override the operation and will eventually be used as the class name
		/// when generating into code (EIS Message) (if so selected by the user to do so)
		/// 
		/// Due to time constraints it will not be the class name for EIS Message in this release.
		/// </summary>
		public string MessageTypecode
		{
			get
			{
				return dataObject.messagetypecode;
			}
		}

		/// <summary>
		/// The EIS Gateway operation this message represents and will be called on the Unity side to trigger an operation.
		/// </summary>
		public EISGatewayOperation Operation
		{
			get
			{
				return _operation;
			}
		}

		/// <summary>
		/// The database identifier of the EIS Gateway operation this message represents.
		/// </summary>
		public long OperationID
		{
			get
			{
				return dataObject.eisgwoperationnum;
			}
		}

		/// <summary>
		/// The ID of the project that this message type belongs to.
		/// </summary>
		public long ProjectID
		{
			get
			{
				return dataObject.eismsgprojectnum;
			}
		}

		/// <summary>
		/// ID of the XML schema definition (XSD) blob that stores the data for the xsd definition (from the web service, or user) that describes the data that the message instance brings with it.
		/// </summary>
		public long ReplyXsdBlobID
		{
			get
			{
				return dataObject.replyxsdblobnum;
			}
		}

		/// <summary>
		/// ID of the XML schema definition (XSD) blob that stores the data for the xsd definition (from the web service, or user) that describes the data that the message instance brings with it.
		/// </summary>
		public long RawReplyXsdBlobID
		{
			get
			{
				return dataObject.rawreplyxsdblobnum;
			}
		}

		/// <summary>
		/// The XML schema blob (stored as binary blob) that defines the data input (by XSD standardization) and contained within the message.
		/// 
		/// Optional for pass through / texte based formats that are not XML.
		/// </summary>
		public long XsdBlobID
		{
			get
			{
				return dataObject.xsdblobnum;
			}
		}

		/// <summary>
		/// If the created message is in XML, then this will contain the XSL stylesheet (in binary blob format) that transforms
		/// the data from within UNity and maps it to the message (the user can use this as a powerful reusable tool).
		/// (Note this represents the "Publish" which is all UNity data, and not responsed data)
		/// </summary>
		public long PublishXsltBlobID
		{
			get
			{
				return dataObject.xsltblobnum;
			}
		}

		/// <summary>
		/// If the created message is in XML, then this will contain the XSL stylesheet (in binary blob format) that transforms
		/// the data from within UNity and maps it to the message (the user can use this as a powerful reusable tool).
		/// (Note this represents the "Response" which is all data if retrieved from a 3rd party)
		/// </summary>
		public long ResponseXsltBlobID
		{
			get
			{
				return dataObject.replyxsltblobnum;
			}
		}

		/// <summary>
		/// To state the format of the data, and the currently supported formats are:
		/// Text - no format 
		/// XML - eXtensible Markup Language format (utilizing XQueries to query the data)
		/// </summary>
		public MessageFormat Format
		{
			get
			{
				return (MessageFormat)dataObject.formattype;
			}
		}

		/// <summary>
		/// The script, if any, that is called prior to the transformation on the Publish
		/// </summary>
		public long PreTransformationOnPublishScriptID
		{
			get
			{
				return dataObject.onpublishscriptid;
			}
		}

		/// <summary>
		/// The script, if any, that is called after the transformation on the Publish
		/// </summary>
		public long PostTransformationOnPublishScriptID
		{
			get
			{
				return dataObject.onpblshpostxfrmscriptid;
			}
		}

		/// <summary>
		/// The script, if any, that is called prior to the transformation on the Response from the 3rd party serve
		/// </summary>
		public long PreTransformationOnResponseScriptID
		{
			get
			{
				return dataObject.onresponsescriptid;
			}
		}

		/// <summary>
		/// The script, if any, that is called after to the transformation on the Response from the 3rd party serve
		/// </summary>
		public long PostTransformationOnResponseScriptID
		{
			get
			{
				return dataObject.onrspnspostxfrmscriptid;
			}
		}

		/// <summary>
		/// The message type is deactivated.
		/// </summary>
		public bool IsDeactivated
		{
			get
			{
				// The value 0x4 matches the project-level DeactivateAllMessages bit, but this
				// reads the message type's own flags column, not the project's.
				return (((Flags)dataObject.flags).HasFlag(Flags.DeactivateAllMessages));
			}
		}

		/// <summary>
		/// The Mapping List for the Message Type - a Message Type has a number of mappings that allow the Message
		/// to be translated and sent off to clients.
		/// </summary>
		public MessageTypeMappingList MappingList
		{
			get
			{
				return _mapList;
			}
		}

		/// <summary>
		/// For one-way messages, this points to the Message Item Type.  For request/response messages, this points to the Response Message
		/// Item Type.  This field is required by the UI.
		/// </summary> 
		public long ResponseMessageItemTypeID
		{
			get
			{
				return dataObject.rspnsesmsgitemtypenum;
			}
		}

		/// <summary>
		/// Target Namespace for EIS Message
		/// </summary>
		public string TargetNamespace
		{
			get
			{
				return _targetNamespace;
			}
		}

		/// <summary>
		/// Read the XSL stylesheet from the database in binary format and creates an XML transformation for the data.
		/// </summary>
		/// <returns>the XSL transformation that is read from the binary blob</returns>
		public System.Xml.Xsl.XslCompiledTransform GetPublishTransformation(String dataSourceName)
		{
			// The stylesheet is loaded only for XML formats that have a publish blob. In every
			// other case this returns null (or a transform cached earlier), so callers must handle
			// null.
			if ((Format == MessageFormat.XML) && PublishXsltBlobID != 0)
			{
				// Double-checked lazy load: the first check avoids taking the lock once the
				// transform is cached, and the second stops two threads from both reading the
				// blob. After that, the dataSourceName argument is ignored because the cached
				// transform is reused.
				if (_publishTransformation == null)
				{
					lock (_transformationLock)
					{
						if (_publishTransformation == null)
						{
							_publishTransformation = getTransformation(dataSourceName, PublishXsltBlobID);
						}
					}
				}
			}

			return _publishTransformation;
		}

		/// <summary>
		/// Read the XSL stylesheet from the database in binary format and creates an XML transformation for the data.
		/// </summary>
		/// <returns>the XSL transformation that is read from the binary blob</returns>
		public System.Xml.Xsl.XslCompiledTransform GetResponseTransformation(String dataSourceName)
		{
			if ((Format == MessageFormat.XML) && ResponseXsltBlobID != 0)
			{
				if (_responseTransformation == null)
				{
					// A response stylesheet without a reply XSD counts as bad configuration. This
					// is only checked while nothing is cached.
					if (ReplyXsdBlobID != 0)
					{
						// The same lock object guards both transforms, so loading a publish
						// transform and a response transform at the same time is serialized.
						lock (_transformationLock)
						{
							if (_responseTransformation == null)
							{
								_responseTransformation = getTransformation(dataSourceName, ResponseXsltBlobID);
							}
						}
					}
					else
					{
						// This throws on every call until ReplyXsdBlobID is set, because no
						// transform is ever cached for this case.
						throw new Exception("Response Transformation is not configured correctly.");
					}
				}
			}

			return _responseTransformation;
		}

		private System.Xml.Xsl.XslCompiledTransform getTransformation(String dataSourceName, long blobid)
		{
			System.Xml.Xsl.XslCompiledTransform xslt = null;
			using (Stream objStream = BlobAccess<eismbblobdata>.ReadBlob(dataSourceName,blobid))
			{
				XmlReaderSettings settings = new XmlReaderSettings();
				// DtdProcessing.Ignore skips any DOCTYPE instead of throwing the default
				// DTD-prohibited error, so stylesheets that carry a DOCTYPE still load.
				settings.DtdProcessing = DtdProcessing.Ignore;
				using (XmlReader xslt_rdr = XmlReader.Create(objStream,settings))
				{
					xslt = new XslCompiledTransform();
					// Load compiles the stylesheet. A malformed blob throws from here, so nothing
					// is cached and the next call tries again.
					xslt.Load(xslt_rdr);
				}	
			}

			return xslt;
		}

		/// <summary>
		/// A more developer friendly toString method that is used by the Administration applications.
		/// </summary>
		/// <returns>A friendly display</returns>
		public override string ToString()
		{
			return string.Format(
				"{0} ({1}) [{2}]",
				Name,
				MessageTypecode,
				ID);
		}

		/// <summary>
		/// Sets the CO (Project) Namespace for this message - for future use.
		/// </summary>
		/// <param name="projectNamespace">input project Namespace</param>
		internal void SetProjectNamespace(String projectNamespace)
		{
			_targetNamespace = projectNamespace;
		}

		/// <summary>
		/// Describes the flags that are used by the message type.
		/// </summary>
		public enum Flags : long
		{
			/// <summary>
			/// Indicator that the user would like to deactivate all messages for a short time (or just terminate their processing
			/// in a way to ease in future deployment or testing but not completely remove the message type from project use)
			/// </summary>
			DeactivateAllMessages = 0x00000004
		}
	}
}
