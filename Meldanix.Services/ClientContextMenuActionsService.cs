using System;
using System.IO;
using System.Threading;
using System.Xml;
using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.Localization;
using Meldanix.Types;

namespace Meldanix.Services
{
	/// <summary>
	/// The web client's "ContextMenuActions" requests of its document context menu's pages.
	/// </summary>
	[ServiceClass(typeof(ClientServiceProvider), "ContextMenuActions")]
	public class ClientContextMenuActionsService : ServiceClassBase
	{
		/// <summary>
		/// The note types that the session can see (typeID, typeName), for the add note page.
		/// </summary>
		[ServiceMethod("GetNoteTypes")]
		[ServiceParameter("noteTypeElementList", true, ServiceParameterDirection.Output)]
		private void GetNoteTypes()
		{
			var noteTypes = new ElementList("NoteType");
			foreach (NoteType noteType in NoteType.GetNoteTypes(Session))
			{
				var element = new Element("NoteType");
				element["typeID"] = noteType.ID;
				element["typeName"] = noteType.NameLocalized;
				noteTypes.Add(element);
			}
			SoaResponse.AddParameter("noteTypeElementList", noteTypes);
		}

		/// <summary>
		/// Whether the session may export the document (save to file and the clipboard pages).
		/// </summary>
		[ServiceMethod("CheckSaveToFileRights")]
		[ServiceParameter("documentID", true, ServiceParameterDirection.In)]
		[ServiceParameter("hasSaveToFileRights", true, ServiceParameterDirection.Output)]
		private void CheckSaveToFileRights()
		{
			SoaResponse.AddParameter("hasSaveToFileRights", GetDocument().DocumentType.GetDocumentTypePrivilege(Session, DocumentPrivilege.Export));
		}

		/// <summary>
		/// Whether the session may mail the document to recipients.
		/// </summary>
		[ServiceMethod("CheckMailRecipientRights")]
		[ServiceParameter("documentID", true, ServiceParameterDirection.In)]
		[ServiceParameter("hasMailRecipientRights", true, ServiceParameterDirection.Output)]
		private void CheckMailRecipientRights()
		{
			SoaResponse.AddParameter("hasMailRecipientRights", GetDocument().DocumentType.GetDocumentTypePrivilege(Session, DocumentPrivilege.Mail));
		}

		/// <summary>
		/// The document's name, for the title of the revisions and renditions page.
		/// </summary>
		[ServiceMethod("RevisionRenditionDlg")]
		[ServiceParameter("documentId", true, ServiceParameterDirection.In)]
		[ServiceParameter("documentName", true, ServiceParameterDirection.Output)]
		private void RevisionRenditionDlg()
		{
			SoaResponse.AddParameter("documentName", GetDocument("documentId").NameLocalized);
		}

		/// <summary>
		/// The document's transaction log entries (DateTime, UserName, Action, Operation), for its
		/// history page.
		/// </summary>
		[ServiceMethod("GetSingleAuditLog")]
		[ServiceParameter("documentID", true, ServiceParameterDirection.In)]
		[ServiceParameter("docHistoryList", true, ServiceParameterDirection.Output)]
		private void GetSingleAuditLog()
		{
			var history = new ElementList("docHistoryList");
			using (TransactionLogHistoryResults results = new TransactionLogHistorySearch(Session).Execute(new TransactionLogHistorySearchDetail(GetDocument())))
			{
				foreach (TransactionLogHistoryEntry entry in results)
				{
					var element = new Element("entry");
					element["DateTime"] = entry.LogDate.ToString("s");
					element["UserName"] = entry.DisplayName;
					element["Action"] = Strings.GetString(entry.ActionStringConstant, Thread.CurrentThread.CurrentCulture);
					element["Operation"] = entry.Message;
					history.Add(element);
				}
			}
			SoaResponse.AddParameter("docHistoryList", history);
		}

		/// <summary>
		/// The server print page's lists: the session's print queues other than local ones (ID,
		/// Name), its print formats with their defaults, the documents' names (value) and the
		/// default print format of the first document's type (docPrintFormat).
		/// </summary>
		[ServiceMethod("InitServerPrintQueue")]
		[ServiceParameter("documentIDs", true, ServiceParameterDirection.In)]
		[ServiceParameter("docPrintFormat", true, ServiceParameterDirection.Output)]
		[ServiceParameter("documentNamesLocalized", true, ServiceParameterDirection.Output)]
		[ServiceParameter("printQueueList", true, ServiceParameterDirection.Output)]
		[ServiceParameter("printFormatList", true, ServiceParameterDirection.Output)]
		private void InitServerPrintQueue()
		{
			var names = new ElementList("documentNamesLocalized");
			long printFormatId = 0;
			foreach (string id in GetRequestProperty("documentIDs", string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
			{
				Document document = FindDocument(Session, Convert.ToInt64(id));
				if (names.Count == 0)
				{
					printFormatId = DocumentTypeProperties.GetDocumentTypeProperties(document).DefaultPrintFormatID;
				}
				var name = new Element("document");
				name["value"] = document.NameLocalized;
				names.Add(name);
			}
			var queues = new ElementList("printQueueList");
			foreach (PrintQueue queue in PrintQueue.GetPrintQueues(Session))
			{
				if (queue.PrintQueueType != PrintQueueType.Local)
				{
					var element = new Element("printQueue");
					element["ID"] = queue.ID;
					element["Name"] = queue.NameLocalized;
					queues.Add(element);
				}
			}
			var formats = new ElementList("printFormatList");
			foreach (PrintFormat format in PrintFormat.GetPrintFormats(Session))
			{
				var element = new Element("printFormat");
				element["ID"] = format.ID;
				element["Name"] = format.NameLocalized;
				element["Orientation"] = format.Orientation;
				element["PrintAnnotation"] = format.PrintAnnotationOnDocument;
				element["PrintNote"] = format.PrintNoteWindowOnDocument;
				element["PrintNoteText"] = format.PrintNoteTextAfterDocument;
				element["PrintOverlay"] = format.ShowDocumentOverlay;
				element["IsSingleJob"] = format.SingleJob;
				element["FaxCompatible"] = format.OverlayFaxCompatible;
				formats.Add(element);
			}
			SoaResponse.AddParameter("docPrintFormat", printFormatId);
			SoaResponse.AddParameter("documentNamesLocalized", names);
			SoaResponse.AddParameter("printQueueList", queues);
			SoaResponse.AddParameter("printFormatList", formats);
		}

		/// <summary>
		/// Queues a print job of the documents on the session's server print queue in the print
		/// format, with the page's choices (printProperties) over the format's, and answers the
		/// queue's and format's names.
		/// </summary>
		[ServiceMethod("ProcessServerPrintRequest")]
		[ServiceParameter("queueID", true, ServiceParameterDirection.In)]
		[ServiceParameter("formatID", true, ServiceParameterDirection.In)]
		[ServiceParameter("documentIDs", true, ServiceParameterDirection.In)]
		[ServiceParameter("printProperties", true, ServiceParameterDirection.In)]
		[ServiceParameter("printQueueName", true, ServiceParameterDirection.Output)]
		[ServiceParameter("printFormatName", true, ServiceParameterDirection.Output)]
		private void ProcessServerPrintRequest()
		{
			PrintQueue queue = PrintQueue.GetPrintQueues(Session).Find(GetRequestProperty("queueID", 0L));
			PrintFormat format = PrintFormat.GetPrintFormats(Session).Find(GetRequestProperty("formatID", 0L));
			if (queue == null || format == null || queue.PrintQueueType == PrintQueueType.Local)
			{
				throw new InvalidOperationException("Print queue or format not available: " + GetRequestProperty("queueID", 0L) + ", " + GetRequestProperty("formatID", 0L));
			}
			var properties = (Element)SoaRequest.Parameters.AccessElement("printProperties");
			var request = new PrintRequest(Session) { PrintQueue = queue, PrintFormat = format, RevisionID = -1 };
			request.NumberOfCopies = Convert.ToInt64(properties["NumberOfCopies"]);
			string revisions = Convert.ToString(properties["PrintRevisions"]);
			request.PrintRevisions = string.Equals(revisions, "on", StringComparison.OrdinalIgnoreCase) || string.Equals(revisions, "true", StringComparison.OrdinalIgnoreCase);
			request.PrintRange = Convert.ToString(properties["PageRange"]).ToLowerInvariant();
			if (request.PrintRange == PrintRequest.Range)
			{
				request.PageStart = Convert.ToInt64(properties["PageStart"]);
				request.PageEnd = Convert.ToInt64(properties["PageEnd"]);
				if (request.PageStart == 0 || request.PageStart > request.PageEnd)
				{
					throw new ArgumentException("Invalid page range: " + request.PageStart + "-" + request.PageEnd);
				}
			}
			request.SingleJob = Convert.ToBoolean(properties["IsSingleJob"]);
			request.ContinuousFlow = Convert.ToBoolean(properties["ContinousFlow"]);
			request.PrintOverlay = Convert.ToBoolean(properties["PrintOverlay"]);
			request.FaxCompatible = Convert.ToBoolean(properties["IsFaxCompatible"]);
			request.PrintNoteTextAfterDocument = Convert.ToBoolean(properties["PrintNoteText"]);
			request.PrintNoteWindowOnDocument = Convert.ToBoolean(properties["PrintNote"]);
			request.PrintAnnotationOnDocument = Convert.ToBoolean(properties["printAnnotation"]);
			string orientation = Convert.ToString(properties["Orientation"]);
			if (string.Equals(orientation, "portrait", StringComparison.OrdinalIgnoreCase))
			{
				request.Orientation = 1;
			}
			else if (string.Equals(orientation, "landscape", StringComparison.OrdinalIgnoreCase))
			{
				request.Orientation = 2;
			}
			foreach (string id in GetRequestProperty("documentIDs", string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
			{
				request.AddDocument(FindDocument(Session, Convert.ToInt64(id)).ID);
			}
			request.Execute();
			SoaResponse.AddParameter("printQueueName", queue.NameLocalized);
			SoaResponse.AddParameter("printFormatName", format.NameLocalized);
		}

		/// <summary>
		/// The document's properties and those of each page of the revision's rendition (the
		/// latest and default when none is sent) as the properties page reads them: an XML
		/// document of "document" and "documentPage" elements of named PROPERTY values, dates
		/// as epoch seconds.
		/// </summary>
		[ServiceMethod("GetDocumentProperties")]
		[ServiceParameter("documentID", true, ServiceParameterDirection.In)]
		[ServiceParameter("revisionID", false, ServiceParameterDirection.In)]
		[ServiceParameter("fileTypeID", false, ServiceParameterDirection.In)]
		[ServiceParameter("documentPropertiesXml", true, ServiceParameterDirection.Output)]
		private void GetDocumentProperties()
		{
			Document document = GetDocument();
			Revision revision = document.Revisions[GetRequestProperty("revisionID", document.LatestRevisionID)] ?? document.LatestRevision;
			Rendition rendition = revision.Renditions[GetRequestProperty("fileTypeID", 0L)] ?? revision.DefaultRendition;
			UserInfo creator = UserInfo.FromID(Session, document.UserID);
			var text = new StringWriter();
			using (XmlWriter xml = XmlWriter.Create(text, new XmlWriterSettings { OmitXmlDeclaration = true }))
			{
				xml.WriteStartElement("DocumentProperties");
				xml.WriteStartElement("ElementCollection");
				WriteProperties(xml, "document",
					("Name", document.NameLocalized), ("batchID", document.BatchID),
					("DocumentDate", Meldanix.Public.Utility.DateTimeToEpoch(document.DocumentDate)),
					("ArchivalDate", Meldanix.Public.Utility.DateTimeToEpoch(document.DateStored)),
					("DocumentTypeID", document.DocumentTypeID), ("DocumentTypeName", document.DocumentType.NameLocalized),
					("DocumentTypeIconID", document.DocumentType.IconID), ("status", (long)document.Status),
					("revisionable", document.DocumentType.Options.Revisable), ("documentTypeRevisionID", document.DocumentTypeRevisionID),
					("revisionID", revision.ID), ("createdUserID", document.UserID),
					("createdUserName", creator == null ? string.Empty : creator.DisplayName));
				foreach (DocumentPage page in rendition.Pages)
				{
					WriteProperties(xml, "documentPage",
						("DiskGroupID", page.DiskgroupID), ("LogicalPlatter", page.LogicalPlatterID), ("pageCount", page.PageCount),
						("LineCount", page.TextLineCount), ("FileTypeID", page.FileTypeID), ("Offset", page.Offset),
						("Size", page.Size), ("RelativePath", page.RelativePath));
				}
				xml.WriteEndElement();
				xml.WriteEndElement();
			}
			SoaResponse.AddParameter("documentPropertiesXml", text.ToString());
		}

		/// <summary>
		/// Writes an Element of that NAME holding a PROPERTY of each name and its invariant text.
		/// </summary>
		private static void WriteProperties(XmlWriter xml, string name, params (string Name, object Value)[] properties)
		{
			xml.WriteStartElement("Element");
			xml.WriteAttributeString("NAME", name);
			foreach (var property in properties)
			{
				xml.WriteStartElement("PROPERTY");
				xml.WriteAttributeString("NAME", property.Name);
				xml.WriteString(Convert.ToString(property.Value, System.Globalization.CultureInfo.InvariantCulture));
				xml.WriteEndElement();
			}
			xml.WriteEndElement();
		}

		/// <summary>
		/// The document whose ID the parameter holds, when the session may retrieve it.
		/// </summary>
		private Document GetDocument(string parameter = "documentID")
		{
			return FindDocument(Session, GetRequestProperty(parameter, 0L));
		}

		/// <summary>
		/// The document of that ID, when the session may retrieve it; otherwise an error naming it.
		/// </summary>
		internal static Document FindDocument(Session session, long id)
		{
			Document document = Document.FromID(session, id);
			if (document == null)
			{
				throw new InvalidOperationException("Document not found: " + id);
			}
			return document;
		}
	}
}
