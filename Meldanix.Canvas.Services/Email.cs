/*
 * Serves email requests for the signed-in user. It reports the user's own address, queues a
 * message to that same address with the requested documents attached, and tells whether any
 * requested document renders as an image. SendEmailWithDocuments hands the document IDs to
 * AttachDocuments, which attaches what it can and returns the failure messages, and those messages
 * are added to the body. CheckForImages resolves each requested rendition and stops at the first
 * image or print-stream one.
 */
using System;
using System.Globalization;
using System.Net.Mail;
using Meldanix.Core;
using Meldanix.Core.Distribution;
using Meldanix.Logging;
using Meldanix.Services;
using Meldanix.Types;
namespace Meldanix.Canvas.Services
{
	[ServiceClass(typeof(CanvasProvider), "Core\\Email")]
	public class Email : ServiceClassBase
	{
		[ServiceMethod("GetUserEmailInfo")]
		[ServiceParameter("emailinfo", true, ServiceParameterDirection.Response)]
		public void GetUserEmailInfo()
		{
			Element element = new Element("EmailInfo");
			element.SetProperty("externalemailaddress", base.Session.User.EmailAddress);
			SoaResponse.AddParameter("emailinfo", element);
		}
		[ServiceMethod("SendEmailWithDocuments")]
		[ServiceParameter("recipiants", false, ServiceParameterDirection.Request)]
		[ServiceParameter("docids", true, ServiceParameterDirection.Request)]
		public void SendEmailWithDocuments()
		{
			string emailAddress = base.Session.User.EmailAddress;
			// Empty parts are kept by the split, so an input such as "1,,2" makes Convert.ToInt64
			// throw and no email is built.
			string[] array = SoaRequest.Parameters.Values["docids"].ToString().Split(",".ToCharArray());
			if (array.Length != 0)
			{
				long[] ids = Array.ConvertAll<string, long>(array, (string docid) => Convert.ToInt64(docid));
				if (!string.IsNullOrEmpty(emailAddress) || !string.IsNullOrEmpty(base.Session.User.EmailAddress))
				{
					EmailRequest emailRequest = new EmailRequest("", null, "", "", null, MailPriority.Normal);
					string text = AttachDocuments(emailRequest, ids);
					emailRequest.AddRecipient(emailAddress, EmailRecipientType.To);
					emailRequest.Sender = "OnBase Administration";
					emailRequest.Subject = "Document Request";
					emailRequest.Body = "Please find the requested document attached.";
					if (!string.IsNullOrEmpty(text))
					{
						emailRequest.Body = emailRequest.Body + "\r\n" + text;
					}
					EmailRequest.Enqueue(base.Session, emailRequest);
				}
			}
		}
		[ServiceMethod("CheckForImages")]
		[ServiceParameter("Docs", true, ServiceParameterDirection.Request)]
		[ServiceParameter("HasImages", true, ServiceParameterDirection.Response)]
		public void CheckForImages()
		{
			bool hasImages = false;
			foreach (Element element in GetRequestElementList("Docs"))
			{
				long documentID = Convert.ToInt64(element["documentId"]);
				long revisionId = -1L;
				// TryParse sets revisionId to 0 when the value is missing or not a number, so the
				// -1 above does not survive a failed parse. Only renditionId is mapped back to -1,
				// and only from 0.
				long.TryParse(Convert.ToString(element["revisionId"]), out revisionId);
				long renditionId;
				long.TryParse(Convert.ToString(element["renditionId"]), out renditionId);
				if (renditionId == 0L)
				{
					renditionId = -1L;
				}
				Rendition renditionFromIds = Meldanix.Core.Canvas.DocumentHelper.GetRenditionFromIds(base.Session, documentID, revisionId, renditionId, false, false);
				// Documents of type ID 55 whose extension ends in xml, compared without case, are
				// never counted. Any other rendition counts when its display type is Image or
				// ImageMultiPage, or when its file type is a print stream.
				if ((renditionFromIds.Document.DocumentTypeID != 55L || !renditionFromIds.FileExtension.EndsWith("xml", true, CultureInfo.InvariantCulture)) && (renditionFromIds.FileType.DisplayType == DisplayType.Image || renditionFromIds.FileType.DisplayType == DisplayType.ImageMultiPage || renditionFromIds.FileType.IsPrintStreamFileType))
				{
					hasImages = true;
					break;
				}
			}
			SoaResponse.AddParameter("HasImages", hasImages);
		}
		private string AttachDocuments(EmailRequest request, long[] ids)
		{
			string text = string.Empty;
			foreach (long documentID in ids)
			{
				try
				{
					Meldanix.Core.Document document = Meldanix.Core.Canvas.DocumentHelper.GetDocument(base.Session, documentID, false, false);
					// A null document adds neither an attachment nor an error message.
					if (document != null)
					{
						request.AddAttachment(documentID);
					}
				}
				catch (Exception ex)
				{
					// A failed document is logged and its message is added with a CRLF. The loop
					// then goes on, so one bad ID does not stop the others from being attached.
					ErrorViewerWriter.Write(ex, null, Microsoft.Extensions.Logging.LogLevel.Error);
					text = text + ex.Message + "\r\n";
				}
			}
			return text;
		}
	}
}
