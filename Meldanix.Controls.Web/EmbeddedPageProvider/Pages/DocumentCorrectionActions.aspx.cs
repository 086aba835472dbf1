/*
 * Shows the document correction actions that a healthcare viewer service returns for one document.
 * On the first request it localizes its strings, requires a DocumentID of at least 1 and fetches
 * the actions. With exactly one action, it turns divCorrectionList into a loading overlay and runs
 * that action at once through the client function onClickActionButton. Otherwise it fills the div
 * with a clickable table. Any failure is logged and recorded in errorRetrievingCorrectionActions
 * rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Meldanix.Applications.Web;
using Meldanix.Common.Core;
using Meldanix.Controls.Web.DocumentCorrection;
using Meldanix.Localization;
using Meldanix.Logging;
using Meldanix.Public;
using Meldanix.Public.Generic;
using Meldanix.Types;
using EscapeType = Meldanix.Applications.Web.EscapeType;

#nullable enable

namespace Meldanix.Controls.Web.EmbeddedPageProvider.Pages
{
	public class DocumentCorrectionActions : WebClientBase
	{

		protected string strAddCorrections;
		protected string strCancel;
		protected long documentID;
		protected string strErrorAddingCorrection;
		protected string strErrorProcessingRequest;
		/// <summary>
		/// Set when the document ID is invalid, when loading throws, or when the service call
		/// yields no list.
		/// </summary>
		protected bool errorRetrievingCorrectionActions = false;

		const string _HealthcareWebViewerServiceProvider = "HealthcareWebViewer";
		const string _GetDocCorrectionsActionsServiceMethod = "GetDocumentCorrectionActions";

		/// <summary>
		/// Both controls are expected to come from the page markup; createActionList dereferences
		/// divCorrectionList with no null check.
		/// </summary>
		protected HtmlForm? docCorrectionform;
		protected HtmlGenericControl? divCorrectionList;

		protected void Page_Load(object? sender, EventArgs e)
		{
			try
			{
				// Everything runs only on the first request. On a postback the string fields stay
				// null and no list is built.
				if (!Page.IsPostBack)
				{
					this.strAddCorrections = Localize("STR_RC_ADD_CORRECTION");
					this.strCancel = Localize("STR_RC_CANCEL");
					this.strErrorAddingCorrection = Localize("STR_RC_ERRORADDINGDOCUMENTTOWF");
					this.strErrorProcessingRequest = Localize("STR_RC_ERRORPROCESSINGREQUEST");

					// A missing DocumentID converts to 0 and is rejected below, just like 0 or a
					// negative value.
					this.documentID = Convert.ToInt64(Request.QueryString["DocumentID"]);

					if (this.documentID < 1)
					{
						throw new Exception($"Invalid document ID: {this.documentID} provided for displaying correction actions");
					}

					Page.Title = this.strAddCorrections;

					createActionList();
				}
			}
			catch (Exception ex)
			{
				errorRetrievingCorrectionActions = true;
				ErrorViewerWriter.Write(ex);
			}
		}

		private TableRow createAction(DocumentCorrectionActionModel action)
		{
			// The icon is fetched from ImageHandler.ashx by icon type and the action's IconID; for
			// example, IconID 7 gives a URL ending in id=7.
			string imageUrl = WebConfiguration.VirtualRoot + "/ImageHandler.ashx?type=" + ImageCacher.IconType.DocumentCorrectionActionIcon.ToString()
				+ "&id=" + action.IconID.ToString();

			string actionName = Strings.GetString(action.Name);
			// The tooltip falls back to the action name when there is no help text.
			string actionToolTip = action.HelpText.IsNotNullOrEmpty() ? Strings.GetString(action.HelpText) : actionName;

			TableRow row = new TableRow();
			TableCell cell = new TableCell();
			cell.Style.Add("cursor", "pointer");
			cell.Attributes.Add("title", actionToolTip);
			// Clicking the cell passes the action's LifecycleID and IsSplitView to
			// onClickActionButton as quoted strings.
			cell.Attributes.Add("onclick", String.Format("onClickActionButton('{0}', '{1}')", action.LifecycleID, action.IsSplitView));

			Table table = new Table();
			table.CssClass = "correctionAction";
			table.CellPadding = 2;
			table.CellSpacing = 0;

			TableRow tr = new TableRow();
			TableCell iconCell = new TableCell();
			Image actionIcon = new Image();
			actionIcon.CssClass = "correctionActionIcon";
			actionIcon.ImageUrl = imageUrl;
			actionIcon.AlternateText = actionToolTip;
			iconCell.Controls.Add(actionIcon);
			TableCell textCell = new TableCell();
			textCell.CssClass = "correctionActionName";
			// Spaces become non-breaking so a multi-word name stays on one line.
			textCell.Text = actionName.Replace(" ", "&nbsp;");
			tr.Cells.Add(iconCell);
			tr.Cells.Add(textCell);
			table.Rows.Add(tr);

			cell.Controls.Add(table);
			row.Cells.Add(cell);
			return row;
		}

		private void createActionList()
		{
			var actions = getDocumentCorrectionActions();

			if (actions is null)
			{
				errorRetrievingCorrectionActions = true;
				return;
			}

			// Exactly one action skips the list and runs at startup. Zero actions fall to the else
			// branch and produce an empty table.
			if (actions.Count == 1)
			{
				if (EnumerableUtils.TryGetFirstItem(actions, out var action))
				{
					Page.Title = Localize("STR_RC_PLEASE_WAIT");
					divCorrectionList!.Attributes.Add("id", "LoadingCover");
					divCorrectionList.Attributes.Add("class", "dialog-loading-overlay dialogLoadingState");
					divCorrectionList.InnerHtml = "<p class='invisible'></p>";
					ScriptManager.RegisterStartupScript(this, GetType(), "documentCorrectionActionScript",
						String.Format("onClickActionButton('{0}', '{1}')", action.LifecycleID, action.IsSplitView), true);
				}
			}
			else
			{
				Table table = new Table();
				table.CellPadding = 0;
				table.CellSpacing = 0;
				table.Height = Unit.Percentage(100);
				table.Width = Unit.Percentage(100);

				foreach (DocumentCorrectionActionModel action in actions)
				{
					table.Rows.Add(createAction(action));
				}
				divCorrectionList!.Controls.Add(table);
			}
		}

		IReadOnlyCollection<DocumentCorrectionActionModel>? getDocumentCorrectionActions()
		{
			IReadOnlyCollection<DocumentCorrectionActionModel>? documentCorrectionActions = null;

			// Any exception here is logged and turns into a null result, which createActionList
			// treats as an error.
			try
			{
				IRequest request = Soa.CreateRequest(_HealthcareWebViewerServiceProvider, _GetDocCorrectionsActionsServiceMethod);
				IResponse? response = Soa.ExecuteRequest(request);
				IElementList actions = response.Parameters.AccessList("actions");
				var documentCorrectionActionModels = new ModelListBase<DocumentCorrectionActionModel>(actions as ElementList);
				documentCorrectionActions = documentCorrectionActionModels.ToReadOnlyCollection();
			}
			catch (Exception ex)
			{
				ErrorViewerWriter.Write(ex);
			}

			return documentCorrectionActions;
		}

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
