/*
 * Looks up a document by the text entered in txtHandle and lists the OnBase document id of each of
 * its components in dataPanel. Page_Load calls RenderControl(false, null), which writes nothing.
 * The search click runs after Page_Load and calls RenderControl again with the fetched document,
 * or with null, which yields a single "No Documents Found." row.
 */
namespace Meldanix.Web.ArchiveLink.Admin
{
	using System;
	using Meldanix.SAPIntegration.Common.Data;
	using System.Web.UI;
	using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Configuration;

	public class GUIDQuery : ArchiveLinkUIPage
	{		
		private const string NO_DOCUMENTS_FOUND = "No Documents Found.";

        protected HtmlForm form1;
		protected TextBox txtHandle;
		protected Button btnSearch;
		protected Panel dataPanel;
		protected RequiredFieldValidator RequiredFieldValidator1;
		        
		protected void Page_Load(object sender, System.EventArgs e)
		{				
			RenderControl(false, null);
            if (Page.IsPostBack)
            {
                PageSanitizer.SanitizePageTextBoxes(this);
            }
		}

		private void RenderControl(bool isPostBack, SAPDocumentInfo document)
		{
			// A document with zero components returns here without writing any row, so the
			// not-found message appears only when no document came back.
			if (document != null)
			{
				DocumentComponentInfoList components = document.Components;
				for (int i=0; i<components.Count; i++)
				{
					string docHandle = Convert.ToString(components[i].OnBaseDocId);
					WriteResultRow(docHandle, i);
				}
				return;
			}

			if (isPostBack) WriteResultRow(NO_DOCUMENTS_FOUND, 0);
		}

		private void WriteResultRow(string currentOBHandle, int currentRow)
		{		
			// Each call builds its own one-cell table, so a document with several components
			// produces a stack of separate tables, and odd currentRow values get bglight.
			Table resultsTable = new Table();
			TableCell cell = null;

			resultsTable.BorderWidth = 0;
			resultsTable.CellSpacing = 2;
			resultsTable.CellPadding = 2;
			resultsTable.CssClass = "bgwhite";
            
			TableRow row = new TableRow();
			if ((currentRow % 2) != 0)
			{
				row.CssClass = "bglight";
			}
			
			cell = new TableCell();
			cell.Text = currentOBHandle;
			cell.Width = 160;
			row.Cells.Add(cell);

			resultsTable.Rows.Add(row);
			resultsTable.GridLines = GridLines.Both;

			dataPanel.Controls.Add(resultsTable);
		}

		protected void btnSearch_Click(object sender, System.EventArgs e)
		{
            string dmsName = ConfigurationManager.AppSettings["dmsDataSource"];
            DataAccess dataAccess = new DataAccess(dmsName);
			SAPDocumentInfo documentInfo = dataAccess.GetDocument(txtHandle.Text);
			RenderControl(true, documentInfo);
		}
	}
}
