/*
 * Shows the BIC errors from the "dmsDataSource" database in a table with a Remove button for each
 * entry. A Remove button's client script writes the entry's BICQueueID into a hidden field and
 * submits only if the user confirms. On that postback Page_Load reads the field, deletes the
 * matching BIC item record and then its file, and renderControl rebuilds the table.
 */
namespace Meldanix.Web.ArchiveLink.Admin
{
  using System;
  using System.Collections;
  using System.Configuration;
  using System.ComponentModel;
  using System.Drawing;
  using System.IO;

  using System.Web;
  using System.Web.SessionState;
  using System.Web.UI;
  using System.Web.UI.WebControls;
  using System.Web.UI.HtmlControls;

  using Meldanix.SAPIntegration.Common.Data;

	public class CurrentPendingBicItems : ArchiveLinkUIPage
	{
		protected System.Web.UI.HtmlControls.HtmlForm Form1;
	    protected System.Web.UI.WebControls.Panel dataPanel;
	protected void Page_Load(object sender, System.EventArgs e)
	{

		// Same field name that renderControl registers; it is empty unless a Remove click wrote an
		// ID into it before the submit.
		string clickedButtonID = Request.Form[this.UniqueID + "_buttonClicked"];
		if (!string.IsNullOrEmpty(clickedButtonID) && IsPostBack)
		{
			lock (this)
			{
				DataAccess data = new DataAccess(ConfigurationManager.AppSettings["dmsDataSource"]);

				// The ID is matched against the pending BIC items list, and the database record is
				// deleted before the file at its Path.
				BicItemInfo bicInfo = data.GetBicItems().Find(Convert.ToInt64(clickedButtonID));

				data.DeleteBicItem(bicInfo);
				File.Delete(bicInfo.Path);
				dataPanel.Controls.Clear();//Force a reload.
			}
		}
		 
		renderControl(true);
	    if (IsPostBack)
	    {
	      PageSanitizer.SanitizePageTextBoxes(this);
	    }
	}

	/// <summary>
	/// Builds the header and one row per BicLogInfo from GetBICErrors, banding even-numbered rows,
	/// and registers the hidden field with an empty value on each render, so every page starts with
	/// no selection.
	/// </summary>
	private void renderControl(bool addControl)
	{
	  DataAccess data = new DataAccess(ConfigurationManager.AppSettings["dmsDataSource"]);

	  ArchiveLinkBapiRequestInfoList errorsList = data.GetBapiRequestErrors();

      // Build a table
      Table tblPending = new Table();
      tblPending.BorderWidth = 0;
      tblPending.CellSpacing = 2;
      tblPending.CellPadding = 2;
      tblPending.CssClass = "bgwhite";
      // add header row
      TableRow headerRow = new TableRow();
      headerRow.CssClass = "bgmedium";
      TableCell cell = new TableCell();
      cell.Text = "Queue ID";
      cell.Width = 200;
      cell.Font.Bold = true;
      headerRow.Cells.Add(cell);
      cell = new TableCell();
      cell.Text = "Transaction #";
      cell.Width = 200;
      cell.Font.Bold=true;
      headerRow.Cells.Add(cell);
      cell = new TableCell();
      cell.Text = "Doc ID";
      cell.Width = 200;
      cell.Font.Bold = true;
      headerRow.Cells.Add(cell);
      cell = new TableCell();
      cell.Text = "Message";
      cell.Width = 3000;
      cell.Font.Bold = true;
      headerRow.Cells.Add(cell);
      cell = new TableCell();
      cell.Text = "Action";
      cell.Font.Bold = true;
      headerRow.Cells.Add(cell);
      tblPending.Rows.Add(headerRow);

		


      ClientScript.RegisterHiddenField(
        this.UniqueID + "_buttonClicked", "");

      // get the list now
      BicLogInfoList list = data.GetBICErrors();
      
      int i = 0;
      foreach (BicLogInfo info in list.GetBicLogInfoList())
      {
        TableRow row = new TableRow(); 
        if (i++ % 2 != 0)
        {
					row.CssClass = "bglight";
        }

        cell = new TableCell();

        cell = new TableCell();
        cell.Text = info.BICQueueID.ToString();
        row.Cells.Add(cell);

	    cell = new TableCell();
	    cell.Text = info.TransactionID.ToString();
	    row.Cells.Add(cell);
	    
        cell = new TableCell();
	    try
	    {
	      // If DocID cannot be turned into text, the cell shows "NULL" and the page still renders.
	      cell.Text = info.DocID.ToString();	
	    }
	    catch
	    {
	      cell.Text = "NULL";
	    }
	    
        row.Cells.Add(cell);

        cell = new TableCell();
        cell.Text = HttpUtility.HtmlEncode(info.Message);
        row.Cells.Add(cell);

        cell = new TableCell();                
        Button removeButton = new Button();
        removeButton.CssClass = "bgmedium";
        removeButton.Text = "Remove";
        // Returning the confirm result lets a confirmed click submit the form with the hidden
        // field set, while Cancel blocks the submit, so nothing is deleted.
        removeButton.Attributes.Add("onClick",
          "document.forms[0]." + this.UniqueID + "_buttonClicked.value='" + 
          info.BICQueueID.ToString() + 
          "';return confirm('Are you certain that you want to remove this IDoc?');document.forms[0].submit();");
        
        cell.Controls.Add(removeButton);
        row.Cells.Add(cell);

        tblPending.Rows.Add(row);
      }
      
      tblPending.GridLines = GridLines.Both;
      dataPanel.Controls.Add(tblPending);
	}
		
		#region Web Form Designer generated code

		/// <summary>
		/// Raises OnInit event
		/// </summary>
		/// <param name="e"></param>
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
    
		}
		#endregion
	}
}
