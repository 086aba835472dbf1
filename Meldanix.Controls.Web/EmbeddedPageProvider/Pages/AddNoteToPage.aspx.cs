/*
 * Renders a small note dialog. On load it reads the document, page, revision and note type from
 * the request, then sends one batched service call. That call always fetches the note types and,
 * when the action is addNote, also adds a note. The note types become option markup in
 * strNoteTypeList and an added note is serialized into noteInstanceJson, both protected fields for
 * the page markup. Errors other than a session failure are logged and reported through
 * processPageException.
 */
using System;
using Meldanix.Applications.Web;
using Meldanix.Applications.Web.SOA;
using System.Globalization;
using Meldanix.Logging;
using Meldanix.Types;
using System.Web;
using Meldanix.Public;
using EscapeType = Meldanix.Applications.Web.EscapeType;
using System.Text;
using Newtonsoft.Json;

#nullable enable

namespace Meldanix.Controls.Web.EmbeddedPageProvider.Pages
{
	/// <summary>
	/// Allows the user to create a note without being required to have the full document modal open.
	/// </summary>
	public class AddNoteToForm : WebClientBase
	{
		#region Page Members

		protected string? action = null;
		protected long docID = -1;
		protected string strNoteTypeList = string.Empty;
		protected string strRcAddNote = string.Empty;
		protected string strRcErrorDisplayingDocument = string.Empty;
		protected string strRcErrorAddingNote = string.Empty;
		protected string strRcCancel = string.Empty;
		protected string strRcOK = string.Empty;
		protected string strRcNoteTypes = string.Empty;
		protected long nDisplayFlag = 0;
		protected bool bDeleteNote = false;
		protected bool bModifyNote = false;
		protected bool bHideWindow = false;
		private bool bPresentError = true;
		protected bool bFromEform = true;
		private long noteTypeID = -1;
		protected long nPageID = 0;
		protected long nRevisionID = -1;
		protected string dialogName = string.Empty;

		#endregion

		protected string noteInstanceJson = "";

		#region EventHandling

		protected void Page_Load(object? sender, EventArgs e)
		{
			TranslateStrings();
			try
			{
				// A missing value leaves -1. A value that is present but not numeric makes
				// Convert.ToInt64 throw, which the catch below turns into an error message.
				noteTypeID = MeldanixWebUtility.QueryStringOrForm(Request, "selNoteTypes") is not null ? Convert.ToInt64(MeldanixWebUtility.QueryStringOrForm(Request, "selNoteTypes")) : -1;
				action = MeldanixWebUtility.QueryStringOrForm(Request, "hdnAction");
				docID = MeldanixWebUtility.QueryStringOrForm(Request, "docID") is not null ? Convert.ToInt64(MeldanixWebUtility.QueryStringOrForm(Request, "docID")) : -1;

				if (MeldanixWebUtility.QueryStringOrForm(Request, "fromEform") is not null)
				{
					bFromEform = Convert.ToBoolean(MeldanixWebUtility.QueryStringOrForm(Request, "fromEform"));
				}

				if (MeldanixWebUtility.QueryStringOrForm(Request, "pageID") is not null)
				{
					nPageID = Convert.ToInt64(MeldanixWebUtility.QueryStringOrForm(Request, "pageID"));
				}

				if (MeldanixWebUtility.QueryStringOrForm(Request, "revisionID") is not null)
				{
					nRevisionID = Convert.ToInt64(MeldanixWebUtility.QueryStringOrForm(Request, "revisionID"));
				}

				// dialogName comes from the query string only, unlike the other values, which go
				// through MeldanixWebUtility.QueryStringOrForm.
				if (Request.QueryString["dialogName"] is not null)
				{
					dialogName = Request.QueryString["dialogName"]!;
				}

				// If "Present Error Page" (true) is stored in a string - parsing it to boolean and storing back in local variable
				bPresentError = MeldanixWebUtility.QueryStringOrForm(Request, "presentError") is not null && String.Compare(MeldanixWebUtility.QueryStringOrForm(Request, "presentError")!, "") != 0 ? Convert.ToBoolean(MeldanixWebUtility.QueryStringOrForm(Request, "presentError")) : true;

				// bPresentError is set just above, so a parse failure on an earlier value still
				// reports with its initial value of true. A missing or empty presentError also
				// gives true.
				ProcessNotesRequest();
			}
			catch (Exception ex) when (ex is not InvalidAppServerSessionException)
			{
				// The filter lets InvalidAppServerSessionException propagate out of Page_Load,
				// while every other exception is handled here.
				processPageException(bPresentError, ex);
			}

		}

		private void ProcessNotesRequest()
		{
			IRequestList requestList = Soa.CreateRequestList();

			// This request is added first so its result is response[0], and ProcessNotesRequest
			// relies on that order when reading results.
			IRequest getNoteTyesRequest = Soa.CreateRequest("OnBase\\Client", "ContextMenuActions\\GetNoteTypes");
			requestList.Add(getNoteTyesRequest);

			bool addingNote = false;
			// Example: hdnAction=AddNote (case is ignored), selNoteTypes=3 and docID=42 send two
			// requests. If either number is missing (-1), only the note types are fetched.
			if (string.Compare(action, "addNote", true, CultureInfo.InvariantCulture) == 0 &&
				noteTypeID != -1 &&
				docID != -1)
			{
				addingNote = true;
				IRequest addNoteRequest = Soa.CreateRequest("ONBASE\\Client", "Notes\\Add");
				addNoteRequest.AddParameter("docId", docID);
				addNoteRequest.AddParameter("pageID", nPageID);
				addNoteRequest.AddParameter("revId", nRevisionID);
				addNoteRequest.AddParameter("noteTypeID", noteTypeID);
				Element notePos = new Element("notePos");
				notePos["XPos"] = 0;
				notePos["YPos"] = 0;
				addNoteRequest.AddParameter("notePosition", notePos);
				addNoteRequest.AddParameter("PageWidth", 1);
				addNoteRequest.AddParameter("PageHeight", 1);

				requestList.Add(addNoteRequest);
			}

			IResponseList response = Soa.ExecuteRequestList(requestList);

			// Index 1 exists only when addingNote put the add request second.
			IResponse noteTypeElements = response[0];
			ElementList noteTypes = new ElementList();
			noteTypes.ReadXml(noteTypeElements.Parameters.Values["noteTypeElementList"]);
			strNoteTypeList = getNoteTypes(noteTypes);

			if (addingNote)
			{
				IResponse addNoteResponse = response[1];
				NoteInstance noteInstance = NoteHandler.GetNoteInstanceFromResponse(addNoteResponse);
				noteInstanceJson = Json.SerializeObject(noteInstance);
			}
		}

		/// <summary>
		/// Builds one option line per note type, with the type ID as value and the HTML-encoded
		/// name as text. An empty list yields an empty string.
		/// </summary>
		protected string getNoteTypes(ElementList noteTypesList)
		{
			StringBuilder sbBuffer = new StringBuilder();

			foreach (Element noteType in noteTypesList)
			{
				string noteTypeValue = Convert.ToString(noteType["typeID"]);
				string noteTypeName = Convert.ToString(noteType["typeName"]);
				sbBuffer.Append("<option value='");
				sbBuffer.Append(noteTypeValue);
				sbBuffer.Append("'>");
				sbBuffer.Append(HttpUtility.HtmlEncode(noteTypeName));
				sbBuffer.Append("</option>");
				sbBuffer.Append(Environment.NewLine);
			}

			return sbBuffer.ToString();

		}


		/// <summary>
		/// With bPresentError the localized error text is written into the body; otherwise it goes
		/// in the OBError response header. Either way Response.End stops the page so normal output
		/// does not follow.
		/// </summary>
		protected void processPageException(bool bPresentError, Exception ex)
		{
			ErrorViewerWriter.Write(ex, true);

			if (bPresentError)
			{
				Response.Write(this.strRcErrorAddingNote);
			}
			else
			{
				Response.AddHeader("OBError", this.strRcErrorAddingNote);
			}
			Response.End();
		}

		/// <summary>
		/// Localize strings.
		/// </summary>
		private void TranslateStrings()
		{
			// Runs before the try in Page_Load, so strRcErrorAddingNote is already localized when
			// processPageException needs it.
			this.strRcAddNote = Localize("STR_RC_ADDNOTE");
			this.strRcErrorDisplayingDocument = Localize("STR_RC_ERRORDISPLAYINGDOCUMENT");
			this.strRcErrorAddingNote = Localize("STR_RC_ERRORADDINGNOTE");
			this.strRcCancel = Localize("STR_RC_CANCEL");
			this.strRcOK = Localize("STR_RC_OK");
			this.strRcNoteTypes = Localize("STR_RC_NOTETYPES");
		}
		#endregion

		#region Web Form Designer generated code
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new EventHandler(this.Page_Load);

		}
		#endregion
	}

}
