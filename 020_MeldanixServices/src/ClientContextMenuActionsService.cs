using System;
using System.Threading;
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
