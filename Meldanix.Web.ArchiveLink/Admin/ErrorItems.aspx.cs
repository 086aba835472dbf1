/*
 * Shows the ArchiveLink BAPI requests that ended in error as a table in dataPanel, one row per
 * request, each with a Remove button. renderControl borrows a Session from the pool and reads the
 * error list through a DataAccess over that session. It resolves batch and document names through
 * the same session and hands the session back in a finally block. Page_Load rebuilds the table on
 * every request, and remove_Command deletes one request through a DataAccess built from the
 * dmsDataSource setting before rebuilding the panel.
 */
namespace Meldanix.Web.ArchiveLink.Admin
{
	using System;
	using Meldanix.Core;
	using Meldanix.Core.Batch;
	using Meldanix.Services;
	using Meldanix.ServiceHandler.ArchiveLink;
	using Meldanix.SAPIntegration.Common.Data;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.HtmlControls;
	using System.Web.UI.WebControls;
	using System.Configuration;

	public class ErrorItems : ArchiveLinkUIPage
	{
		protected HtmlForm Form1;
		protected Panel dataPanel;
		
		/// <summary>
		/// The session is released even when a lookup or render step throws, but only if Acquire
		/// returned one, since session stays null until then.
		/// </summary>
		private void renderControl(bool addControl)
		{
			Session session = null;
			IBatch batch = null;

			Pool<Session> sessionPool = ALServiceAgent.GetPool(DataAccess.ConfigInfo);
			try
			{
				session = sessionPool.Acquire();

				DataAccess dataAccess = new DataAccess(session);

				ArchiveLinkBapiRequestInfoList bapiRequestList = dataAccess.GetBapiRequestErrors();

                Table resultTable = new Table();
                resultTable.BorderWidth = 0;
                resultTable.CssClass = "bgwhite";
				resultTable.CellPadding = 2;
				resultTable.CellSpacing = 2;

                TableRow headerRow = new TableRow();
                headerRow.CssClass = "bgmedium";

				TableCell cell = new TableCell();
				cell.Text = "Task";
				cell.Font.Bold = true;
				headerRow.Cells.Add(cell);

				cell = new TableCell();
				cell.Text = "Batch Name";
				cell.Font.Bold = true;
				cell.Width = 400;
				headerRow.Cells.Add(cell);

				cell = new TableCell();
				cell.Text = "Batch Id";
				cell.Font.Bold = true;
				cell.Width = 160;
				headerRow.Cells.Add(cell);

				cell = new TableCell();
				cell.Text = "Document Name";
				cell.Font.Bold = true;
				cell.Width = 400;
				headerRow.Cells.Add(cell);

				cell = new TableCell();
				cell.Text = "Error Status";
				cell.Font.Bold = true;
				cell.Width = 160;
				headerRow.Cells.Add(cell);

				cell = new TableCell();
				cell.Text = "Error Description";
				cell.Font.Bold = true;
				cell.Width = 160;
				headerRow.Cells.Add(cell);

				resultTable.Rows.Add(headerRow);
                // lastBatchNum remembers the previous row's batch, so consecutive requests from
                // one batch share a single CommittedBatchScan lookup; starting at -1 makes the
                // first row look its batch up.
                long lastBatchNum = -1;
                int rowNum = 0;
				foreach (ArchiveLinkBapiRequestInfo bapiRequestInfo in
					bapiRequestList.GetArchiveLinkBapiRequestInfoList())
				{
					TableRow row = new TableRow();
					// The index is tested before it is counted, so rows 0, 2 and 4 keep the table
					// style and rows 1, 3 and 5 get bglight.
					if (rowNum++ % 2 != 0)
					{
                        row.CssClass = "bglight";
					}

					cell = new TableCell();
					cell.HorizontalAlign = HorizontalAlign.Center;

                    System.Web.UI.WebControls.Button x = new System.Web.UI.WebControls.Button();
                    x.CssClass = "bgmedium";
                    x.Text = "Remove";
                    // The button is recreated on every request so ASP.NET can route its postback
                    // to remove_Command; CommandArgument carries the request's item number.
                    x.Command += remove_Command;
                    x.CommandName = "Remove";
                    x.CommandArgument = bapiRequestInfo.ItemNum.ToString();
                    cell.Controls.Add(x);
					row.Cells.Add(cell);
					
					string batchName = "<<BATCH NAME NOT FOUND>>";
					try
					{
                        if (lastBatchNum != bapiRequestInfo.BatchNum)
                        {
                            batch = CommittedBatchScan.FromID(session, bapiRequestInfo.BatchNum);
                        }
						batchName = batch.Name;
                        // This is set only after the name is read. A failed lookup keeps the
                        // placeholder, and the next row of that batch tries again instead of
                        // reusing the batch from an earlier row.
                        lastBatchNum = bapiRequestInfo.BatchNum;
                        }
					catch {}
			
					cell = new TableCell();
					// TableCell.Text is written out as raw markup, so the text fields are
					// HTML-encoded; the numeric batch id needs no encoding.
					cell.Text = HttpUtility.HtmlEncode(batchName);
					row.Cells.Add(cell);

					cell = new TableCell();
					cell.Text = bapiRequestInfo.BatchNum.ToString();
					row.Cells.Add(cell);

					string docName = "<<DOCUMENT NOT FOUND>>";
					try
					{
						// A failed document lookup shows the placeholder name instead of aborting
						// the whole table.
						docName = Document.FromID(session, bapiRequestInfo.ItemNum).Name;
					}
					catch {}

					cell = new TableCell();
					cell.Text = HttpUtility.HtmlEncode(docName);
					row.Cells.Add(cell);

					cell = new TableCell();
					cell.Text = HttpUtility.HtmlEncode(Convert.ToString(bapiRequestInfo.ErrorStatus));
					row.Cells.Add(cell);

					cell = new TableCell();
					cell.Text = HttpUtility.HtmlEncode(bapiRequestInfo.ErrorDesc);
					row.Cells.Add(cell);

					resultTable.Rows.Add(row);
				}
				resultTable.GridLines = GridLines.Both;
				dataPanel.Controls.Add(resultTable);
			}
			finally
			{
				if (session != null)
				{
					sessionPool.Release(session);
				}
			}
		}

		protected void Page_Load(object sender, global::System.EventArgs e)
		{
			// This runs on postbacks too, because the Remove buttons must exist before event
			// handling, so the table is already built when remove_Command runs.
			renderControl(!IsPostBack);
		}

		public void remove_Command(Object o, CommandEventArgs args)
		{
            string dmsName = ConfigurationManager.AppSettings["dmsDataSource"]; 
            DataAccess dataAccess = new DataAccess(dmsName);
			ArchiveLinkBapiRequestInfo bapiRequestInfo = dataAccess.GetBapiRequest(Convert.ToInt64(args.CommandArgument));
			dataAccess.DeleteBapiRequest(bapiRequestInfo);
			// Clearing drops the table built during Page_Load, which still held the deleted row,
			// so the page ends with one fresh table instead of two.
			dataPanel.Controls.Clear();
			renderControl(true);
		}		

		protected override void OnInit(global::System.EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit (e);
		}
		
		///<summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		///</summary>
		private void InitializeComponent()
		{    
		}
	}
}
