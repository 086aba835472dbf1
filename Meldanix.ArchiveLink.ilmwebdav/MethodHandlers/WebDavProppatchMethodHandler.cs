/*
 * Handles a PROPPATCH on an item whose name matches .bin by reading the ILM metadata in the
 * request body into an ArchiveLinkILMReference, passing it to ArchiveLinkILMService, and answering
 * 207 Multi-Status. ProcessRequest parses the body and fills the reference from either the set
 * block or the remove block. It then calls ProcessArchiveLinkReference, whose integer result
 * becomes the status of each property in XML that is built by hand. Items whose name does not
 * match .bin are only logged and get no body.
 */
using Meldanix.ArchiveLink.ilmwebdav.Exceptions;
using Meldanix.Logging;
using Meldanix.SAPIntegration.Common.Data.ILM;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;
using System.Xml;

namespace Meldanix.ArchiveLink.ilmwebdav.MethodHandlers
{
	internal class WebDavProppatchMethodHandler : WebDavMethodHandlerBase
	{
		public override IEnumerable<string> Names
		{
			get { return new[] { "PROPPATCH" }; }
		}

		public override void ProcessRequest(HttpContext context)
		{
			// The item name is the last URL segment with trailing slashes trimmed and
			// percent-escapes decoded, so /store/doc%201.bin/ yields doc 1.bin.
			string itemName = Uri.UnescapeDataString(context.Request.Url.Segments.Last().TrimEnd('/', '\\'));

			Logger.ILogger.LogTraceProfile(LogLevel.Trace, " ========== Begin Method Handler: PROPPATCH.ProcessRequest() ========== ");
			Logger.ILogger.LogTraceProfile(LogLevel.Trace, " context.Request.Url ==> " + context.Request.Url.ToString());
			Logger.ILogger.LogTraceProfile(LogLevel.Trace, " Item name ==> " + itemName);

			const string extension = ".bin";
			// Stays 500 unless the body parses to a document element and the service returns a
			// status; with an empty body nodeProp is also null, so no propstat carries this value.
			int iStatus = 500;
			Uri targetUri = context.Request.Url;
			// Remains null when the body is empty or has no matching prop block, and the response
			// then holds only the href.
			XmlNode nodeProp = null;

			//See if this is a resource or just going for the directory properties
			if (StringUtils.Contains(itemName, extension, StringComparison.OrdinalIgnoreCase))
			{
				ArchiveLinkILMReference archiveLinkILMReference = null;

				//Read the POST contents into a string so we can look for the metatdata for this record
				var strBody = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();

				if (!string.IsNullOrEmpty(strBody))
				{
					var doc = new XmlDocument { XmlResolver = null };
					XmlReader reader = XmlReader.Create(new StringReader(strBody), new XmlReaderSettings { XmlResolver = null });
					doc.Load(reader);

					if (doc.DocumentElement != null)
					{
						// D and ns0 both map to DAV:, and ns1 and SAP both map to the ILM
						// namespace; XPath matches by namespace URI, so the client's own prefixes
						// do not matter.
						XmlNamespaceManager nsm = new XmlNamespaceManager(doc.NameTable);
						nsm.AddNamespace("D", "DAV:");
						nsm.AddNamespace("ns1", "http://www.sap.com/ILM/");
						nsm.AddNamespace("SAP", "http://www.sap.com/ILM/");
						nsm.AddNamespace("ns0", "DAV:");

						// The path is evaluated relative to the root element, and SelectSingleNode
						// takes only the first set/prop found there.
						nodeProp = doc.DocumentElement.SelectSingleNode("D:set/D:prop", nsm);

						archiveLinkILMReference = new ArchiveLinkILMReference();

						if (nodeProp != null)
						{
							foreach (XmlNode metaDataNode in nodeProp.ChildNodes)
							{
								// Matching is by local name only, and unknown names are skipped.
								switch (metaDataNode.LocalName)
								{
									case "al_obj_id":
										archiveLinkILMReference.al_obj_id = metaDataNode.InnerText;
										break;
									case "al_table":
										archiveLinkILMReference.al_table = metaDataNode.InnerText;
										break;
									case "al_obj_type":
										archiveLinkILMReference.al_obj_type = metaDataNode.InnerText;
										break;
									case "al_crep_id":
										archiveLinkILMReference.al_crep_id = metaDataNode.InnerText;
										break;
									case "al_doc_type":
										archiveLinkILMReference.al_doc_type = metaDataNode.InnerText;
										break;
									case "al_store_date":
										archiveLinkILMReference.al_store_date = metaDataNode.InnerText;
										break;
									case "al_doc_class":
										archiveLinkILMReference.al_doc_class = metaDataNode.InnerText;
										break;
									case "al_mime_type":
										archiveLinkILMReference.al_mime_type = metaDataNode.InnerText;
										break;
									case "al_doc_id":
										archiveLinkILMReference.al_doc_id = metaDataNode.InnerText;
										break;
									case "al_sid":
										archiveLinkILMReference.al_sid = metaDataNode.InnerText;
										break;
									case "compulsory_destruction_date":
										archiveLinkILMReference.compulsory_destruction_date = metaDataNode.InnerText;
										break;
									case "expiration_date":
										archiveLinkILMReference.expiration_date = metaDataNode.InnerText;
										break;
									case "start_of_retention":
										archiveLinkILMReference.start_of_retention = metaDataNode.InnerText;
										break;
									case "origin":
										archiveLinkILMReference.origin = metaDataNode.InnerText;
										break;
									case "legal_hold":
										// A legal hold is flagged ADD, and its case id is taken
										// from the text of the element's first child rather than
										// from the element itself.
										archiveLinkILMReference.legal_hold = "ADD";
										archiveLinkILMReference.legalHoldCaseId = metaDataNode.ChildNodes[0].InnerText;
										break;
									default:
										break;
								}
							}
						}
						else
						{
							//If there is no set elt maybe its a Remove Elt?
							nodeProp = doc.DocumentElement.SelectSingleNode("D:remove/D:prop", nsm);
							// Only legal_hold is honoured in a remove block; it sets the REM flag
							// and leaves every other field empty.
							foreach (XmlNode remNode in nodeProp.ChildNodes)
							{
								if (remNode.LocalName == "legal_hold")
								{
									archiveLinkILMReference.legal_hold = "REM";
								}
							}
						}

						// The resource name links the metadata to the item and is set for both set
						// and remove requests.
						archiveLinkILMReference.resourceName = itemName;

						//Send the Response based on the result of the ProcessArchiveLinkReference
						//(aka successfully Updated or updated failed the request)
						iStatus = ProcessArchiveLinkReference(archiveLinkILMReference);
					}
				}

				#region "Create HTTP PROPPATCH RESPONSE PAYLOAD FOR SAP"

				StringBuilder sbUpdateResponse = new StringBuilder(4000);

				sbUpdateResponse.Append(
				@"<?xml version=""1.0"" encoding=""utf-8"" ?>" +
				 "<D:multistatus xmlns:D=\"DAV:\" " +
				 "xmlns:ns1=\"http://www.sap.com/ILM/\" " +
				 "xmlns:ns0=\"DAV:\">");

				sbUpdateResponse.Append("<D:response>" +
										"<D:href>");
				// The href repeats the full request URL as received, not a relative path.
				sbUpdateResponse.Append(targetUri);
				sbUpdateResponse.Append("</D:href>");

				//Add the node properties to the response, take the same property nodes
				if (nodeProp != null)
				{
					string sStatus = iStatus.ToString();
					string sStatusDescription = HttpWorkerRequest.GetStatusDescription(iStatus);

					// Children are selected by a case-insensitive substring test on the qualified
					// name, so ns1:al_sid and SAP:AL_SID both pass, while #text nodes do not; in
					// the remove case these are the removed properties.
					foreach (XmlNode element in nodeProp.ChildNodes.Cast<XmlNode>().Where(child => (child.Name.ToLower().Contains("al_obj_id") ||
																						child.Name.ToLower().Contains("al_table") ||
																						child.Name.ToLower().Contains("al_obj_type") ||
																						child.Name.ToLower().Contains("al_crep_id") ||
																						child.Name.ToLower().Contains("al_doc_type") ||
																						child.Name.ToLower().Contains("al_store_date") ||
																						child.Name.ToLower().Contains("al_doc_class") ||
																						child.Name.ToLower().Contains("al_mime_type") ||
																						child.Name.ToLower().Contains("al_doc_id") ||
																						child.Name.ToLower().Contains("al_sid") ||
																						child.Name.ToLower().Contains("compulsory_destruction_date") ||
																						child.Name.ToLower().Contains("expiration_date") ||
																						child.Name.ToLower().Contains("start_of_retention") ||
																						child.Name.ToLower().Contains("legal_hold") ||
																						child.Name.ToLower().Contains("origin"))))
					{
						sbUpdateResponse.Append("<D:propstat><D:prop>");
						// The local name is written as text inside D:prop, and every propstat
						// carries the same status; for example, 200 becomes HTTP/1.1 200 OK.
						sbUpdateResponse.Append(element.LocalName);
						sbUpdateResponse.Append("</D:prop><D:status>HTTP/1.1 ");
						sbUpdateResponse.Append(sStatus);
						sbUpdateResponse.Append(" ");
						sbUpdateResponse.Append(sStatusDescription);
						sbUpdateResponse.Append("</D:status></D:propstat>");
					}
				}

				sbUpdateResponse.Append("</D:response>" +
										"</D:multistatus>");

				string strPostResponse = sbUpdateResponse.ToString();

				Logger.ILogger.LogTraceProfile(LogLevel.Trace, "==== PROPPATCH Response Payload === ");
				Logger.ILogger.LogTraceProfile(LogLevel.Trace, strPostResponse);
				#endregion

				byte[] responseBuffer = Encoding.UTF8.GetBytes(strPostResponse);
				// 207 is sent whatever iStatus is, so the outcome of the update appears only in
				// the propstat status lines.
				context.Response.StatusCode = 207;
				context.Response.StatusDescription = HttpWorkerRequest.GetStatusDescription(context.Response.StatusCode);
				context.Response.ContentType = "text/xml";
				context.Response.OutputStream.Write(responseBuffer, 0, responseBuffer.Length);
			}
			else
			{
				Logger.ILogger.LogTraceProfile(LogLevel.Trace, "===== Resource is a collection, Disregard for OnBase  HttpStatusCode.OK===== ");
			}

			Logger.ILogger.LogTraceProfile(LogLevel.Trace, " ========== End Method Handler: PROPPATCH.ProcessRequest() ========== ");
		}

		private int ProcessArchiveLinkReference(ArchiveLinkILMReference alinkReference)
		{
			// Defaults to 500, so a null reference yields an error status without calling the
			// service.
			int iHttpStatusCode = (int)HttpStatusCode.InternalServerError;

			try
			{
				ArchiveLinkILMService alService = null;

				if (!(alinkReference is null))
				{
					alService = new ArchiveLinkILMService();
					// The service returns the HTTP status to report; the reference is passed by
					// ref, but only this method's parameter could be replaced, not the caller's
					// variable.
					iHttpStatusCode = alService.ProcessArchiveLinkReference(ref alinkReference);
				}
			}
			catch (Exception ex)
			{
				// Any service failure is rethrown as WebDavInternalServerException before
				// ProcessRequest builds the response, so no 207 body is written.
				throw new WebDavInternalServerException("Processing excption in ArchiveLinkILMService.ProcessArchiveLinkReference() ", ex);
			}

			return iHttpStatusCode;
		}

	}
}
