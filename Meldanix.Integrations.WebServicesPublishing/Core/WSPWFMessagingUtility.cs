/*
 * Connects web-service requests to workflow messaging. It looks up on-ramp options and message
 * item types by ID, submits XML or non-XML payloads through the data source's
 * EISMessageItemHandler, reads a type's XSD and builds HTTP on-ramp properties from the current
 * request. For incoming XML, ParseXml reads only the first element into an XmlInfo holding its
 * local name, target namespace, default namespace and prefixed declarations.
 * FindMatchingMessageItemType then compares that XmlInfo with each type's XSD info to pick at most
 * one type. Every submit method resolves the message item type first and then turns the XML string
 * into a stream for the handler.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Xml;
using System.Xml.Schema;
using Meldanix.Core;
using Meldanix.Integrations.EISWorkflowMessaging;
using Meldanix.Integrations.Server;
using Meldanix.Integrations.WebServicesPublishing;
using MessagingUtilities = Meldanix.Integrations.MessagingUtilities;
using Meldanix.Integrations.Messaging.OffRamp.REST;

namespace Meldanix.Integrations.WebServicesPublishing.Core
{
	public static class WSPWFMessagingUtility
	{
		public static EISGatewayOnRampOptions RetrieveOnRampOptions(Session session, EISGatewayOperation CurrentOperation)
		{
			// The on-ramp options are keyed by the operation's ID, while
			// RetrieveMessageItemTypeNamespace uses its ObjectID. A null lookup is the only case
			// that throws here.
			EISGatewayOnRampOptions eisGatewayOnRampOptions = EISMessageItemHandler.GetMessageItemHandler(session.DataSourceName).GetOnRampOptionsFromOperationID(CurrentOperation.ID);

			if (eisGatewayOnRampOptions == null)
			{
				throw new Exception("OnRamp id is invalid.");
			}

			return eisGatewayOnRampOptions;
		}

		public static string RetrieveMessageItemTypeNamespace(Session session, EISGatewayOperation CurrentOperation)
		{
			string targetNamespace = null;

			// Here the operation's ObjectID is treated as the message item type ID.
			EISMessageItemType messageItemType = Meldanix.Integrations.EISWorkflowMessaging.EISMessageItemType.FromID(session, CurrentOperation.ObjectID);

            EISServiceUtil.VerifyArgumentNotNull(messageItemType, string.Format("MessageItemType ID: {0} does not exist or access is denied.", CurrentOperation.ObjectID));

			// The namespace is taken from XSD info built from the type's stored XSD, not read
			// straight off the type.
			EISMessageItemTypeXsdInfo xsdInfo = new EISMessageItemTypeXsdInfo(messageItemType.GetXsdInfo(session), messageItemType);

			targetNamespace = xsdInfo.TargetNamespace;

			return targetNamespace;

		}

        public static long SubmitMessageItem(Session session, string inputXml, long msgItemTypeID, EisOnRamp onRamp)
        {
            EISMessageItemType messageItemType = Meldanix.Integrations.EISWorkflowMessaging.EISMessageItemType.FromID(session, msgItemTypeID);
            EISServiceUtil.VerifyArgumentNotNull(messageItemType, string.Format("MessageItemType ID: {0} does not exist or access is denied.", msgItemTypeID));
            
            // The XML string is wrapped in a stream, and the returned long is whatever the
            // handler's SubmitMessageItem yields.
            SubmitOnRampMessageItemArgs submitArgs = new SubmitOnRampMessageItemArgs(messageItemType, MessagingUtilities.GenerateStreamFromString(inputXml, false, false), onRamp, 0);
            return EISMessageItemHandler.GetMessageItemHandler(session.DataSourceName).SubmitMessageItem(session, submitArgs);
        }

        public static string SubmitMessageItemToSystemEvent(Session session, string inputXml, long msgItemTypeID, EisOnRamp onRamp)
		{
			EISMessageItemType messageItemType = Meldanix.Integrations.EISWorkflowMessaging.EISMessageItemType.FromID(session, msgItemTypeID);
			EISServiceUtil.VerifyArgumentNotNull(messageItemType, string.Format("MessageItemType ID: {0} does not exist or access is denied.", msgItemTypeID));

			SubmitOnRampMessageItemArgs submitArgs = new SubmitOnRampMessageItemArgs(messageItemType, MessagingUtilities.GenerateStreamFromString(inputXml, false, false), onRamp, 0);
            string state;
			// The handler hands back the state only through the out parameter, and that becomes
			// this method's return value.
			EISMessageItemHandler.GetMessageItemHandler(session.DataSourceName).SubmitMessageItemtoSystemEvent(session, submitArgs, out state);
            return state;
		}		
		
		public static List<long> SubmitNonXMLMessageItem(Session session, string inputXml, EISGatewayOnRampOptions eisGatewayOnRampOptions, EisOnRamp onRamp)
		{
            // Two types are resolved from the options: the XML type from MessageItemTypeID and the
            // non-XML type from NonXmlMessageItemTypeID.
            EISMessageItemType messageItemType = Meldanix.Integrations.EISWorkflowMessaging.EISMessageItemType.FromID(session, eisGatewayOnRampOptions.MessageItemTypeID);
			EISServiceUtil.VerifyArgumentNotNull(messageItemType, string.Format("MessageItemType ID: {0} does not exist or access is denied.", eisGatewayOnRampOptions.MessageItemTypeID));
			
			EISMessageItemType nonXmlMessageItemType = Meldanix.Integrations.EISWorkflowMessaging.EISMessageItemType.FromID(session, eisGatewayOnRampOptions.NonXmlMessageItemTypeID);
			EISServiceUtil.VerifyArgumentNotNull(messageItemType, string.Format("Non XML MessageItemType ID: {0} does not exist or access is denied.", eisGatewayOnRampOptions.NonXmlMessageItemTypeID));
			
			// The non-XML type comes first in the args, then the XML type, then the payload stream
			// and on-ramp.
			SubmitNonXmlMessageItemArgs submitNonXmlArgs = new SubmitNonXmlMessageItemArgs(nonXmlMessageItemType, messageItemType, MessagingUtilities.GenerateStreamFromString(inputXml, false, false), onRamp);

            // Returns the list of IDs produced by the handler's SubmitNonXmlMessageItem.
            return EISMessageItemHandler.GetMessageItemHandler(session.DataSourceName).SubmitNonXmlMessageItem(session, submitNonXmlArgs);
		}
		
		public static string GetMessageItemTypeSchema(Session session, long msgItemTypeID, out string rootNodeName)
		{
			string xmlSchema = null;

			EISMessageItemType messageItemType = Meldanix.Integrations.EISWorkflowMessaging.EISMessageItemType.FromID(session, msgItemTypeID);
			EISServiceUtil.VerifyArgumentNotNull(messageItemType, string.Format("MessageItemType ID: {0} does not exist or access is denied.", msgItemTypeID));

			rootNodeName = messageItemType.XsdRootName;
			// The schema text is not held on the type; it is read from the config blob that
			// XsdBlobID refers to.
			xmlSchema = EISMessageItemHandler.GetMessageItemHandler(session.DataSourceName).GetConfigBlobData(messageItemType.XsdBlobID);

			return xmlSchema;
		}

		public static XmlSchema GetMessageItemTypeXSDSchema(Session session, long msgItemTypeID)
		{
			XmlSchema xmlSchema = null;
			string rootNodeName;
			// The root name returned alongside the schema is discarded here; only the schema text
			// is parsed.
			using (StringReader sr = new StringReader(GetMessageItemTypeSchema(session, msgItemTypeID, out rootNodeName)))
			{
				var settings = new XmlReaderSettings();
                // With a null resolver, the reader does not fetch external resources that the
                // schema text refers to.
                settings.XmlResolver = null;
				XmlReader xmlReader = XmlReader.Create(sr, settings);
				// No validation callback is passed, so errors in the schema surface as exceptions
				// from XmlSchema.Read.
				xmlSchema = XmlSchema.Read(xmlReader, null);
				xmlReader.Dispose();
			}
			return xmlSchema;
		}
        
		public static HttpOnRampProperties CreateOnRampProperties(string onRampName, HttpContext currentContext)
		{
			HttpOnRampProperties onRampProperties = new HttpOnRampProperties();
			// The verb is always recorded as POST, whatever method the request actually used.
			onRampProperties.HttpVerb = HttpMethod.POST.ToString();
			onRampProperties.OnRampName = onRampName;

			// Without a context, only the name and verb are set; headers, query string and URL
			// parameters keep their defaults.
			if (currentContext != null)
			{
				onRampProperties.Headers = currentContext.Request?.Headers;
				onRampProperties.QueryParameters= currentContext.Request?.QueryString;

				// Each route value is stored as its string form under its route key; for example,
				// a route value id of 42 gives UrlParameters id = "42".
				foreach (var pair in currentContext.Request?.RequestContext?.RouteData.Values)
				{
					onRampProperties.UrlParameters.Add(pair.Key, pair.Value.ToString());
				}
			}
			return onRampProperties;
		}

		public static XmlInfo ParseXml(string xmldata)
		{
			
			XmlReaderSettings settings = new XmlReaderSettings();
			// A DOCTYPE is skipped rather than processed or rejected, so such a document still
			// parses.
			settings.DtdProcessing = DtdProcessing.Ignore;            
			using (XmlReader xmlreader = XmlReader.Create(new StringReader(xmldata), settings))
			{
				// The reader is disposed once the overload returns; the XmlInfo keeps only the
				// strings and dictionary built from it.
				return ParseXml(xmlreader);
			}
		}
		public static long FindMatchingMessageItemType(XmlInfo xmlInfo, IEnumerable<Integrations.EISWorkflowMessaging.EISMessageItemTypeXsdInfo> allXSDInfo)
		{

			// 0 stands for no match, and it is returned when no type has both the namespace and
			// the root.
			long messageItemTypeId = 0;

			foreach (Integrations.EISWorkflowMessaging.EISMessageItemTypeXsdInfo miXsd in allXSDInfo)
			{
				string targetNamespace = miXsd.TargetNamespace;
				List<string> schemaRoots = miXsd.SchemaRoots;

				// Both the namespace and the root are compared case-insensitively under the
				// invariant culture. NameSpace prefers the target namespace over the default one.
				if (string.Equals(xmlInfo.NameSpace, targetNamespace, System.StringComparison.InvariantCultureIgnoreCase))
				{
					foreach (string schemaRoot in schemaRoots)
					{
						if (string.Equals(schemaRoot, xmlInfo.RootNode, System.StringComparison.InvariantCultureIgnoreCase))
						{
							// A second hit throws, whether it comes from another type or from a
							// root repeated in one type's list, so the result is 0 or the single
							// match. For example, two types that both declare urn:a with root
							// Order make an Order document in urn:a fail.
							if (messageItemTypeId == 0)
							{
								messageItemTypeId = miXsd.EISMessageItemTypeID;
							}
							else
							{
								throw new Exception(string.Format("ERROR: Message Item Type could not be uniquely resolved for {0}#{1}.", xmlInfo.NameSpace, xmlInfo.RootNode));
							}
						}
					}
				}
			}
			return messageItemTypeId;
		}

		public static XmlInfo ParseXml(XmlReader xmlReader)
		{
			XmlInfo xmlInfo = null;
			// Reading stops at the first element, which is the root; declarations, comments and
			// whitespace before it are passed over.
			while (xmlReader.Read())
			{
				if (xmlReader.NodeType == XmlNodeType.Element)
				{
					string prefix = xmlReader.Prefix;
					string rootnode = xmlReader.LocalName;
					string defaultNamespace = string.Empty;
					string targetNamespace = string.Empty;
					Dictionary<string, string> namedNamespaces = new Dictionary<string, string>();
					// Process all attributes of the root element
					while (xmlReader.MoveToNextAttribute())
					{
						// An unprefixed xmlns attribute, matched case-insensitively, declares the
						// default namespace.
						if (string.Compare(xmlReader.Name, XmlInfo.STANDARD_NAMESPACE_TAG, true) == 0
							&& xmlReader.Prefix == string.Empty)
						{
							defaultNamespace = xmlReader.Value;
						}
						else if (string.Compare(xmlReader.Prefix, XmlInfo.STANDARD_NAMESPACE_TAG, true) == 0)
						{
							// Prefixed declarations are keyed by prefix; for example,
							// xmlns:ns0="urn:x" stores ns0 -> urn:x.
							namedNamespaces.Add(xmlReader.LocalName, xmlReader.Value);
						}
						else if (string.Compare(xmlReader.Name, XmlInfo.TARGET_NAMESPACE_TAG, true) == 0)
						{
							// An attribute named targetNamespace, matched case-insensitively,
							// fills the target namespace.
							targetNamespace = xmlReader.Value;
						}
					}
					// A prefixed root takes the namespace bound to its prefix and replaces any
					// default xmlns; for example, <ns0:Order xmlns:ns0="urn:x"> gives
					// DefaultNamespace urn:x.
					if(!string.IsNullOrWhiteSpace(prefix))
					{
						string value = string.Empty;
						if(namedNamespaces.TryGetValue(prefix, out value))
						{
							defaultNamespace = value;
						}
                        
					}
					xmlInfo = new XmlInfo(rootnode, targetNamespace, defaultNamespace, namedNamespaces);
					// Only the root is inspected, and the rest of the document is never read.
					break;
				}
			}
			// Stays null when the reader ends without reaching an element.
			return xmlInfo;
		}
	}
	/// <summary>
	/// Holds the namespace facts of a document root as ParseXml reads them. NameSpace, IsValid and
	/// IsSchema are worked out again on every access.
	/// </summary>
	public class XmlInfo
	{
		public XmlInfo(string rootNode, string targetNamespace, string defaultNamespace, Dictionary<string, string> namedNamespaces)
		{
			RootNode = rootNode;
			TargetNamespace = targetNamespace;
			DefaultNamespace = defaultNamespace;
			NamedNamespaces = namedNamespaces;
		}
		public bool IsValid()
		{
			// Valid needs both a root name and a namespace from either source, so a root with no
			// namespace declared is invalid.
			return !string.IsNullOrEmpty(this.NameSpace) &&
				!string.IsNullOrEmpty(this.RootNode);
		}
		public string FindNameSpace()
		{
			// The target namespace wins when it has non-whitespace text; otherwise the default is
			// returned, which may itself be empty.
			if (!string.IsNullOrWhiteSpace(TargetNamespace))
			{
				return TargetNamespace;
			}
			return DefaultNamespace;
		}
		public string NameSpace { get { return FindNameSpace(); } }
		/// <summary>
		/// The comparison is case-insensitive, and RootNode holds only the local name, so xs:schema
		/// and Schema both count.
		/// </summary>
		public bool IsSchema { get { return string.Compare(RootNode, SCHEMA_ROOTNODE_TAG, true) == 0; } }
		public string RootNode { get; private set; }

		public string DefaultNamespace { get; private set; }
		public string TargetNamespace { get; private set; }
		public Dictionary<string, string> NamedNamespaces { get; private set; }

		public const string TARGET_NAMESPACE_TAG = "targetNamespace";
		public const string STANDARD_NAMESPACE_TAG = "xmlns";
		public const string SCHEMA_ROOTNODE_TAG = "schema";
	}
	
}
