using Meldanix.ArchiveLink.ilmwebdav.Exceptions;
using Meldanix.Logging;
using Meldanix.SAPIntegration.Common.Data.ILM;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Xml;

namespace Meldanix.ArchiveLink.ilmwebdav.MethodHandlers
{
	/// <summary>
	/// Answers PROPFIND with a single multistatus response for the requested item. It reports ILM
	/// retention, legal-hold and ArchiveLink properties, looked up one property at a time.
	/// </summary>
	internal class WebDavPropfindMethodHandler : WebDavMethodHandlerBase
	{
		/// <summary>
		/// These are the properties reported for an empty body, allprop or propname; all are in the
		/// ILM namespace.
		/// </summary>
		private static readonly List<WebDavProperty> List = new List<WebDavProperty>()
		{
			new WebDavProperty("expiration_date", "http://www.sap.com/ILM/", WebDavProperty.StoreItemTypeFlag.Any),
			new WebDavProperty("legal_hold", "http://www.sap.com/ILM/", WebDavProperty.StoreItemTypeFlag.Any),
			new WebDavProperty("start_of_retention", "http://www.sap.com/ILM/", WebDavProperty.StoreItemTypeFlag.Any),
			new WebDavProperty("compulsory_destruction_date", "http://www.sap.com/ILM/", WebDavProperty.StoreItemTypeFlag.Any),
			new WebDavProperty("origin", "http://www.sap.com/ILM/", WebDavProperty.StoreItemTypeFlag.Any),
			new WebDavProperty("al_table", "http://www.sap.com/ILM/", WebDavProperty.StoreItemTypeFlag.Any),
			new WebDavProperty("al_crep_id", "http://www.sap.com/ILM/", WebDavProperty.StoreItemTypeFlag.Any),
			new WebDavProperty("al_obj_type", "http://www.sap.com/ILM/", WebDavProperty.StoreItemTypeFlag.Any),
			new WebDavProperty("al_doc_type", "http://www.sap.com/ILM/", WebDavProperty.StoreItemTypeFlag.Any),
			new WebDavProperty("al_doc_class", "http://www.sap.com/ILM/", WebDavProperty.StoreItemTypeFlag.Any),
			new WebDavProperty("al_obj_id", "http://www.sap.com/ILM/", WebDavProperty.StoreItemTypeFlag.Any),
			new WebDavProperty("al_mime_type", "http://www.sap.com/ILM/", WebDavProperty.StoreItemTypeFlag.Any),
			new WebDavProperty("al_doc_id", "http://www.sap.com/ILM/", WebDavProperty.StoreItemTypeFlag.Any),
			new WebDavProperty("al_sid", "http://www.sap.com/ILM/", WebDavProperty.StoreItemTypeFlag.Any)
		};

		public override IEnumerable<string> Names
		{
			get { return new[] { "PROPFIND" }; }
		}

		public override void ProcessRequest(HttpContext context)
		{
			// The item name is the last URL segment with trailing slashes removed, then unescaped;
			// e.g. ".../ilm/doc%201.bin/" gives "doc 1.bin".
			string itemName = Uri.UnescapeDataString(context.Request.Url.Segments.Last().TrimEnd('/', '\\'));

			Logger.ILogger.LogTraceProfile(LogLevel.Trace, " ========== Begin Method Handler: PROPFIND.ProcessRequest() ========== ");
			Logger.ILogger.LogTraceProfile(LogLevel.Trace, " context.Request.Url ==> " + context.Request.Url.ToString());
			Logger.ILogger.LogTraceProfile(LogLevel.Trace, " Item name ==> " + itemName);

			bool propname = false;
			Uri requestUri = GetRequestUri(context.Request.Url.ToString());
			XmlDocument doc = GetXmlDocument(context.Request);
			List<WebDavProperty> requestedProperties = new List<WebDavProperty>();

			// If the body is empty or does not have a document element, send all,
			// otherwise build up a list of properties to report on
			if (doc.DocumentElement != null)
			{
				if (doc.DocumentElement.LocalName != "propfind")
				{
					Logger.ILogger.LogTraceProfile(LogLevel.Trace, "PROPFIND method without propfind in xml document");
				}
				else
				{
					// Only the first child of propfind decides the request type; any further
					// siblings are ignored.
					var child = doc.DocumentElement.FirstChild;
					if (child == null)
					{
						Logger.ILogger.LogTraceProfile(LogLevel.Trace, "PROPFIND element without children");
					}
					else
					{

						switch (child.LocalName)
						{
							case "allprop":
								{
									requestedProperties = GetAllProperties();
									break;
								}
							case "propname":
								{
									propname = true;
									requestedProperties = GetAllProperties();
									break;
								}
							case "prop":
								{
									// Each child of prop becomes a requested property with no
									// value. Values are later chosen only by local name, so the
									// namespace does not affect the lookup.
									requestedProperties.AddRange(child.ChildNodes.Cast<XmlNode>().Select(
										child_ => new WebDavProperty(child_.LocalName, String.Empty, child_.NamespaceURI)));
									break;
								}
							default:
								{
									// An unrecognised first child is itself treated as a single
									// requested property.
									requestedProperties.Add(new WebDavProperty(child.LocalName, String.Empty, child.NamespaceURI));
									break;
								}
						}

					}
				}
			}
			else
			{
				requestedProperties = GetAllProperties();
			}

			// Obtain the XML for the response to this request for properties.
			// The list may be the shared one, whose values are written while the response is built.
			string responseDocument;
			lock (requestedProperties)
			{
				responseDocument = ResponseDocument(context, propname, requestUri, requestedProperties, itemName);
			}

			Logger.ILogger.LogTraceProfile(LogLevel.Trace, "==== PROPFIND Response Payload === ");
			Logger.ILogger.LogTraceProfile(LogLevel.Trace, responseDocument);

			// Send multistatus response
			SendResponse(context, responseDocument);

			Logger.ILogger.LogTraceProfile(LogLevel.Trace, " ========== End Method Handler: PROPFIND.ProcessRequest() ========== ");

		}

		private void LogAllIncomingProperties(WebDavProperty webDavProperty)
		{
			Logger.ILogger.LogTraceProfile(LogLevel.Trace, "PROPFIND Requested WebDAVProperty to FIND (Allprop, Propname, Prop) ==> " + webDavProperty.Name);
		}

		/// <summary>
		/// Gets the all of the properties for the requested file name.
		/// </summary>
		/// <returns></returns>
		private static List<WebDavProperty> GetAllProperties()
		{
			return List;
		}

		/// <summary>
		/// Creates complete xml response document from the requested properties
		/// </summary>
		/// <param name="context"></param>
		/// <param name="propname"></param>
		/// <param name="requestUri"></param>
		/// <param name="requestedProperties"></param>
		/// <param name="itemName"></param>
		/// <returns></returns>
		private string ResponseDocument(HttpContext context, bool propname, Uri requestUri,
								   List<WebDavProperty> requestedProperties, string itemName)
		{
			// create multistatus xml document
			//
			var responseDoc = new XmlDocument { XmlResolver = null };
			// This document only serves as the factory for the response elements. The returned
			// text is assembled by hand below with the same prefixes, so keep both headers in
			// step.
			XmlReader reader = XmlReader.Create(new StringReader(
				 "<?xml version=\"1.0\" encoding=\"utf-8\" ?>" +
				 "<D:multistatus xmlns:D=\"DAV:\" " +
				 "xmlns:ns1=\"http://www.sap.com/ILM/\" " +
				 "xmlns:ns0=\"DAV:\">" +
				 " </D:multistatus>"
			  ), new XmlReaderSettings { XmlResolver = null });
			responseDoc.Load(reader);

			// make responses first
			List<string> responseFragments = new List<string>();

			// There is only one node.
			string fragment = CreateFragment(
				 /*isRoot*/
				 true,
				 /*doc*/
				 responseDoc,
				 itemName,
				 context,
				 propname,
				 requestUri,
				 requestedProperties);

			responseFragments.Add(fragment);

			// Assemble final response string by the
			// OuterXml of the <response> elts
			//
			var sb = new StringBuilder();

			// header
			sb.Append("<?xml version=\"1.0\" encoding=\"utf-8\" ?>" +
				 "<D:multistatus xmlns:D =\"DAV:\" " +
				 "xmlns:ns1=\"http://www.sap.com/ILM/\" " +
				 "xmlns:ns0=\"DAV:\">");

			// response
			foreach (string responseFragment in responseFragments)
			{
				sb.Append(responseFragment);
			}

			// finish
			sb.Append("</D:multistatus>");

			return sb.ToString();
		}

		/// <summary>
		/// Cerates the fragment.
		/// </summary>
		/// <param name="isRoot">if set to <c>true</c> [is root].</param>
		/// <param name="responseDoc">The response document.</param>
		/// <param name="itemName">Name of the item.</param>
		/// <param name="context">The context.</param>
		/// <param name="propname">if set to <c>true</c> [propname].</param>
		/// <param name="requestUri">The request URI.</param>
		/// <param name="requestedProperties">The requested properties.</param>
		/// <returns></returns>
		private string CreateFragment(bool isRoot, XmlDocument responseDoc, string itemName,
								 HttpContext context, bool propname, Uri requestUri, List<WebDavProperty> requestedProperties)
		{
			// first the "response" elt
			WebDavProperty responseWebDavProperty = new WebDavProperty("response", string.Empty);
			var responseElt = responseWebDavProperty.ToXmlElement(responseDoc);

			// Calculate <href> elt
			Uri.TryCreate(requestUri, string.Empty, out Uri relativeUri);
			// Combining the base with an empty relative part yields the base itself, so href names
			// the parent collection rather than the item.
			WebDavProperty wdp = new WebDavProperty("href", relativeUri.AbsoluteUri);
			var hrefElt = wdp.ToXmlElement(responseDoc);

			// Calculate <propstat> element (which contains props, which contain the property names
			// and values)
			WebDavProperty propstatWebDavProperty = new WebDavProperty("propstat", string.Empty);
			var propstatElt = propstatWebDavProperty.ToXmlElement(responseDoc);
			WebDavProperty websDavPropertyProp = new WebDavProperty("prop", string.Empty);
			var propElt = websDavPropertyProp.ToXmlElement(responseDoc);
			var missingPropElt = websDavPropertyProp.ToXmlElement(responseDoc);

			foreach (WebDavProperty elemProp in requestedProperties)
			{
				// Calculate a property element to add to the <prop> elt
				var pelt = PropChildElement(elemProp, responseDoc, itemName, propname);
				if (pelt != null)
				{
					propElt.AppendChild(pelt);
				}
				else
				{
					// Missing properties are reported in their own propstat with "404 Not Found".
					missingPropElt.AppendChild(elemProp.ToXmlElement(responseDoc));
				}
			}

			// The found properties are reported with "200 OK".
			propstatElt.AppendChild(propElt);

			// Calculate <status> element (contains the HTTP 1.1 status)
			WebDavProperty status = new WebDavProperty("status",
				"HTTP/1.1 200 " + HttpWorkerRequest.GetStatusDescription(200));
			var statusElt = status.ToXmlElement(responseDoc);
			propstatElt.AppendChild(statusElt);

			// assemble everything
			responseElt.AppendChild(hrefElt);
			responseElt.AppendChild(propstatElt);
			if (missingPropElt.HasChildNodes)
			{
				var missingPropstatElt = propstatWebDavProperty.ToXmlElement(responseDoc);
				missingPropstatElt.AppendChild(missingPropElt);
				missingPropstatElt.AppendChild(new WebDavProperty("status",
					"HTTP/1.1 404 " + HttpWorkerRequest.GetStatusDescription(404)).ToXmlElement(responseDoc));
				responseElt.AppendChild(missingPropstatElt);
			}

			if (responseDoc.DocumentElement == null)
			{
				throw new Exception("Not Possible.");
			}

			// The wrapper written in ResponseDocument already declares the D prefix, so the
			// repeated declaration on the fragment is removed.
			return responseElt.OuterXml.Replace("xmlns:D=\"DAV:\"", "");
		}

		/// <summary>
		/// Creates an XML Element node for the property element and the value
		/// </summary>
		/// <param name="webDavProperty">web dav property to build the node for</param>
		/// <param name="xmlDocument">XML Document that the node is built for</param>
		/// <param name="itemName">The item key or resource name.</param>
		/// <param name="isPropname">true if just the element name should be sent</param>
		/// <returns></returns>
		private static XmlElement PropChildElement(WebDavProperty webDavProperty, XmlDocument xmlDocument, string itemName, bool isPropname)
		{
			// For propname only the names are sent, so no lookup is made.
			if (isPropname)
			{
				webDavProperty.Value = string.Empty;
				return webDavProperty.ToXmlElement(xmlDocument);
			}

			//Get the dynamic property values that we want to use like expiration date,
			//legal hold, retention date, etc.
			webDavProperty.Value = GetWebDavPropertyValue(itemName, webDavProperty);

			//No value for this property, so return null so a 404 error is sent to the client.
			if (webDavProperty.Value is null)
			{
				// Null makes the caller report the empty element in its 404 propstat.
				return null;
			}

			// Get XmlNode
			XmlElement result = webDavProperty.ToXmlElement(xmlDocument);

			// If the resource is a collection we need to add a 'resourcetype' collection tag
			// so the SAP ArchiveLink recognizes it as a directory.
			//
			if (webDavProperty.Name.Equals("resourcetype", StringComparison.InvariantCultureIgnoreCase) &&
				 !StringUtils.Contains(itemName, ".bin", StringComparison.OrdinalIgnoreCase))
			{
				WebDavProperty collectionsElement = new WebDavProperty("collection", string.Empty);
				result.AppendChild(collectionsElement.ToXmlElement(xmlDocument));
			}

			return result;
		}

		private static string GetWebDavPropertyValue(string itemName, WebDavProperty davProperty)
		{
			//Mainly we need to respond to legal hold and resource type
			const string extension = ".bin";

			// resourcetype has no text value; the caller adds the collection tag where needed.
			if (davProperty.Name.Equals("resourcetype", StringComparison.InvariantCultureIgnoreCase))
			{
				return string.Empty;
			}

			//See if this is a resource or just going for the directory properties
			if (StringUtils.Contains(itemName, extension, StringComparison.OrdinalIgnoreCase))
			{
				// Only names matching ".bin" are looked up; any other name, such as a collection,
				// yields null for every property but resourcetype.
				try
				{
					// A new service and lookup are made for every requested property, so allprop
					// does fourteen lookups for one item.
					ArchiveLinkILMReference reference;
					using (ArchiveLinkILMService alService = new ArchiveLinkILMService())
					{
						reference = alService.GetArchiveLinkReference(itemName);
					}

					// With no stored reference, every property is reported as missing.
					if (reference is null)
					{
						return null;
					}

					switch (davProperty.Name)
					{
						case "expiration_date":
							return reference.expiration_date;
						case "start_of_retention":
							return reference.start_of_retention;
						case "compulsory_destruction_date":
							return reference.compulsory_destruction_date;
						case "al_sid":
							return reference.al_sid;
						case "al_doc_id":
							return reference.al_doc_id;
						case "al_obj_id":
							return reference.al_obj_id;
						case "al_doc_class":
							return reference.al_doc_class;
						case "al_doc_type":
							return reference.al_doc_type;
						case "al_obj_type":
							return reference.al_obj_type;
						case "al_crep_id":
							return reference.al_crep_id;
						case "al_table":
							return reference.al_table;
						case "origin":
							return reference.origin;
						case "legal_hold":
							// legal_hold reports the hold's case ID, not a flag.
							return reference.legalHoldCaseId;
						default:
							// Any other name yields null and is reported as 404.
							return null;

					}
				}
				catch (Exception ex)
				{
					// Lookup failures surface as WebDavInternalServerException, carrying the item
					// name.
					throw new WebDavInternalServerException(
						 "Processing excption in ArchiveLinkILMService.GetArchiveLinkReference() for " + itemName, ex);
				}
			}
			return null;
		}

		private static Uri GetRequestUri(string uri)
		{
			var fileName = uri;
			return new Uri(fileName.Substring(0, fileName.LastIndexOf("/", StringComparison.Ordinal) + 1));
		}

		/// <summary>
		/// Sends the response.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="responseDocument">The response document.</param>
		private static void SendResponse(HttpContext context, string responseDocument)
		{
			// save response document as byte array with UTF-8 encoding
			byte[] responseBuffer = Encoding.UTF8.GetBytes(responseDocument);

			// send multistatus response
			context.Response.StatusCode = 207;
			// The per-property status travels only in the body.
			context.Response.StatusDescription = HttpWorkerRequest.GetStatusDescription(context.Response.StatusCode);
			context.Response.ContentType = "text/xml";
			context.Response.OutputStream.Write(responseBuffer, 0, responseBuffer.Length);
		}
	}
}
