/*
 * Lets an admin pick a cutoff date for BIC process history and either request a report or purge
 * entries through BICProcessLogQuery, using the "dmsDataSource" connection setting. Page_Load
 * fills in a default cutoff on first view and adds browser confirm prompts to both buttons. Each
 * button handler checks the text with TimeIsValid (it must parse) and DateIsValid (it must not be
 * within the last seven days) before calling the query. After a successful report or purge,
 * RenderControl rebuilds the results table in dataPanel and shows the status text the handler left
 * in bic_PurgeStatus.
 */
namespace Meldanix.Web.ArchiveLink.Admin
{
  using System;
  using System.Collections;
  using System.ComponentModel;
  using System.Drawing;
  using System.Web;
  using System.Configuration;
  using System.Web.SessionState;
  using System.Web.UI;
  using System.Web.UI.WebControls;
  using System.Web.UI.HtmlControls;
  using Meldanix.Logging;
  using Meldanix.SAPIntegration.BIC;
  using Meldanix.SAPIntegration.Common.Data;


	public class BICMaintanence : ArchiveLinkUIPage
	{
		protected System.Web.UI.HtmlControls.HtmlForm Form1;
	    protected System.Web.UI.WebControls.Panel dataPanel;
        protected System.Web.UI.WebControls.Button btnReport;
        protected System.Web.UI.WebControls.TextBox txtPurgeDate;
	    protected System.Web.UI.WebControls.Button btnPurgeBICHistory;
	    protected System.Web.UI.WebControls.Label lblPurgeStatus;
	    /// <summary>
	    /// Status text handed from a click handler to RenderControl, which copies it to
	    /// lblPurgeStatus and then resets it; a handler that returns early never sets it.
	    /// </summary>
	    private string bic_PurgeStatus = "";
	    
 
 
		
        protected void Page_Load(object sender, System.EventArgs e)
        {
            DateTime currentTime = System.DateTime.Now;
            // The confirm result is returned from the client click, so choosing Cancel stops the
            // postback and the server Click handler does not run; the purge button works the same
            // way.
            btnReport.Attributes.Add("OnClick", "return confirm('Do you really want to create a report? This may take a long time.')");
            btnPurgeBICHistory.Attributes.Add("OnClick", "return confirm('BIC updates being deleted would never process unless resent from SAP. Are you sure you want to continue?')");

            if (!IsPostBack)
            {
			  // On first load the cutoff defaults to 28 days before now, which passes the
			  // seven-day check in DateIsValid, and it is written in the default DateTime format
			  // so DateTime.Parse can read it back.
			  TimeSpan timeOffset = new TimeSpan( 28, 0, 0, 0, 0); 
              txtPurgeDate.Text =  currentTime.Subtract(timeOffset).ToString();
            }
            if (IsPostBack)
            {
              PageSanitizer.SanitizePageTextBoxes(this);
            }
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

	    /// <summary>
	    /// Clears dataPanel, adds a fixed header row and, only when the entered date parses, adds
	    /// one row per BICProcessInfo returned for that date; an unparseable date or a null list
	    /// leaves just the header.
	    /// </summary>
	    private void RenderControl()
	    {
	      string date = txtPurgeDate.Text; 
	      
	      dataPanel.Controls.Clear();
          Table tblPurgeDate = new Table();
          tblPurgeDate.BorderWidth = 0;
          tblPurgeDate.CellSpacing = 2;
          tblPurgeDate.CellPadding = 2;
          tblPurgeDate.CssClass = "bgwhite";

          // add header row
          TableRow headerRow = new TableRow();
          headerRow.CssClass = "bgmedium";
          TableCell cell = new TableCell();
          cell.Text = "BIC Queue Number";
          cell.Font.Bold = true;

          cell.Width = 250;
  
          headerRow.Cells.Add(cell);
          cell = new TableCell();
          cell.Text = "SAP Object Id";
          cell.Font.Bold = true;
          cell.Width = 250;  
          
          
          headerRow.Cells.Add(cell);
          cell = new TableCell();
          cell.Text = "Transaction Date";
          cell.Font.Bold = true;
  
          cell.Width = 200;
  
          headerRow.Cells.Add(cell);
          cell = new TableCell();
          cell.Text = "BIC FileName";
          cell.Font.Bold = true;
  
          cell.Width = 1500;
  
          headerRow.Cells.Add(cell);

          tblPurgeDate.Rows.Add(headerRow);
          
          if ( TimeIsValid(date))
          {
	         BICProcessLogQuery reader = new BICProcessLogQuery(ConfigurationManager.AppSettings["dmsDataSource"]);
             reader.AddDateRange(date);
             BicProcessInfoList bicProcessList = reader.Execute();
             if (bicProcessList != null)
             {
	            int i = 0;
                foreach (BICProcessInfo bicProcess in bicProcessList.getbicProcessInfoList())
                {
                  TableRow row = new TableRow();
                  // The counter is tested before it is incremented, so the second, fourth and
                  // other even-numbered data rows get the "bglight" band.
                  if (i++ % 2 != 0)
                  {
                    row.CssClass = "bglight";
                  }

                  cell = new TableCell();
                  cell = new TableCell();
                  cell.Text = bicProcess.BICQueue.ToString();
                  row.Cells.Add(cell);
                  cell = new TableCell();
                  cell.Text = HttpUtility.HtmlEncode(bicProcess.SAPObject.ToString());
                  row.Cells.Add(cell);
                  cell = new TableCell();
                  try
                  {
                    // If converting the transaction date throws, this cell shows "NULL" and the
                    // rest of the table still renders.
                    cell.Text = bicProcess.TransactionDate.ToString();	
                  }
                  catch
                  {
                    cell.Text = "NULL";
                  }

                  row.Cells.Add(cell);
                  cell = new TableCell();
                  cell.Text = HttpUtility.HtmlEncode(bicProcess.BICFileName);
                  row.Cells.Add(cell);


                  tblPurgeDate.Rows.Add(row);
                }
	         }
          }
          
          tblPurgeDate.GridLines = GridLines.Both;
          dataPanel.Controls.Add(tblPurgeDate);
          
          lblPurgeStatus.Text = bic_PurgeStatus;
          bic_PurgeStatus = "";
	    }
	    
	    protected void btnReport_Click(object sender, System.EventArgs e)
	    {
          string date = txtPurgeDate.Text; 
          if (!TimeIsValid(date))
          {
            return; 
          }
          // DateIsValid returns true for a cutoff inside the last seven days, so true here refuses
          // the request: a date 3 days ago is later than now minus 7 days and gets the red
          // message, while one 10 days ago goes on to the report.
          if (DateIsValid(date))
          {
	        lblPurgeStatus.ForeColor = Color.Red;
	        lblPurgeStatus.Text = "Please enter a date older than 7 days to create report.";
	        return;
          }
	      BICProcessLogQuery reader = new BICProcessLogQuery(ConfigurationManager.AppSettings["dmsDataSource"]);
	      reader.GenerateReport(date);
	      lblPurgeStatus.ForeColor = Color.Blue;
	      bic_PurgeStatus = "Report Successfully Created.";
          RenderControl();
	    }

	    protected void btnPurgeBICHistory_Click(object sender, System.EventArgs e)
	    {
	      string date = txtPurgeDate.Text; 
	      
	      if (!TimeIsValid(date))
          {
            return; 
          }	      

	      if (DateIsValid(date))
          {
	        lblPurgeStatus.ForeColor = Color.Red;
	        lblPurgeStatus.Text = "Please enter a date older than 7 days to purge data.";
	        return;
          }
	      BICProcessLogQuery reader = new BICProcessLogQuery(ConfigurationManager.AppSettings["dmsDataSource"]);
	      // The text has already parsed in TimeIsValid, so Parse does not throw here; it is
	      // rewritten in a fixed month-first, 24-hour pattern before DeleteBICProcess, whereas the
	      // report call gets the text as typed.
	      DateTime dt = DateTime.Parse(date);
	      date = dt.ToString("MM/dd/yyyy HH:mm:ss");
          reader.DeleteBICProcess(date);
	      lblPurgeStatus.ForeColor = Color.Blue;
	      bic_PurgeStatus = "BIC Queue Successfully Purged.";
	      RenderControl();
	    }
        /// <summary>
        /// Returns true only when the text parses to a moment later than now minus 7 days and 1
        /// millisecond; unparseable text is logged and also yields false, so callers run
        /// TimeIsValid first to tell the two cases apart.
        /// </summary>
        private bool DateIsValid(string date)
        {
          bool valid = false;
          try
          {
	        DateTime selectedDT = DateTime.Parse(date);
	        DateTime currentDT = System.DateTime.Now;
	        TimeSpan timeOffset = new TimeSpan(7,0,0,0,1); 
	        currentDT = currentDT.Subtract(timeOffset);
           
	        if (DateTime.Compare(selectedDT,currentDT) > 0)
	        {
	          valid = true; 
            }
          }
          catch (FormatException e)
          {
            ErrorViewerWriter.Write(e, null, Microsoft.Extensions.Logging.LogLevel.Error);
            // valid stays false
          }
          return valid;
        }   
        
        /// <summary>
        /// Returns false only when DateTime.Parse throws a FormatException; in that case it logs
        /// the error and puts a red format hint in lblPurgeStatus, and the parsed value is
        /// discarded.
        /// </summary>
        private bool TimeIsValid(string date)
        {
          bool valid = true;
          try
          {
            DateTime selectedDT = DateTime.Parse(date);
          }
          catch (FormatException e)
          {
               ErrorViewerWriter.Write(e, null, Microsoft.Extensions.Logging.LogLevel.Error);
               lblPurgeStatus.ForeColor = Color.Red;
               lblPurgeStatus.Text = "Date in invalid format. Please enter a date in a valid format. (ex: 'MM/DD/YYYY' or 'MM/DD/YYYY hh:mm:ss AM/PM')";
               valid = false;
          }
           return valid;
          
        }           

        
	}
}
