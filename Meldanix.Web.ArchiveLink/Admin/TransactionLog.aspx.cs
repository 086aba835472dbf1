/*
 * An admin page that lists transaction log entries for a chosen filter and time range, and can
 * generate a report over a second range. On the first request, Page_Load fills in default ranges.
 * On every request it rebuilds the log table with renderControl. Each date box is parsed with the
 * current culture and passed on as "MM/dd/yyyy HH:mm:ss" text to BICTransactionLogQuery.
 * btnReport_Click runs after Page_Load, so on a report postback the table is built twice. Its
 * message reaches SaveStatus through m_PurgeStatus, which renderControl reads once and then
 * clears.
 */
using System;
using System.Web;
using System.Collections;
using System.ComponentModel;
using System.Web.UI.WebControls;
using System.Configuration;

using Meldanix.SAPIntegration.Common.Data;
using Meldanix.SAPIntegration.BIC;
using Meldanix.Logging;
using Meldanix.SAPIntegration.Common;

namespace Meldanix.Web.ArchiveLink.Admin
{
    public class TransactionLog : ArchiveLinkUIPage
    {
        protected System.Web.UI.HtmlControls.HtmlForm Form1;
        protected System.Web.UI.WebControls.Panel dataPanel;
        protected System.Web.UI.WebControls.Label SaveStatus;
        protected System.Web.UI.WebControls.Button btnReport;
        protected System.Web.UI.WebControls.DropDownList ShowOptionsList;
        protected System.Web.UI.WebControls.Button btnFind;
        protected System.Web.UI.WebControls.TextBox txtToDate;
        protected System.Web.UI.WebControls.TextBox txtFromDate;
        protected System.Web.UI.WebControls.TextBox txtDate;
        protected System.Web.UI.WebControls.TextBox txtDateLogFrom;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                ShowOptionsList.Text = "Errors and Updates";
            }

            DateTime dt = System.DateTime.Now;
            // The browser asks for confirmation first; if the user answers no, confirm returns
            // false and the postback is cancelled.
            btnReport.Attributes.Add("OnClick", "return confirm('Do you really want to create a report? This may take a long time.')");
            if (!this.Page.IsPostBack)
            {
                // The defaults give a query window of the last two hours. For the report, they
                // give a range from one year ago to one week ago.
                txtFromDate.Text = dt.Subtract(new TimeSpan(0, 2, 0, 0, 0)).ToString();
                txtToDate.Text = dt.ToString();
                txtDateLogFrom.Text = dt.Subtract(new TimeSpan(365, 0, 0, 0, 0)).ToString();
                txtDate.Text = dt.Subtract(new TimeSpan(7, 0, 0, 0, 0)).ToString();
            }

            // The table is created in code and is not restored from view state, so it has to be
            // built again on every request, postbacks included.
            renderControl(true);
            if (Page.IsPostBack)
            {
                // btnReport_Click runs later in the page lifecycle, so it reads the sanitized
                // report dates. The table above was already built from the values as they were
                // before sanitizing.
                PageSanitizer.SanitizePageTextBoxes(this);
            }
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
        }
        #endregion

        private void renderControl(bool addControl)
        {
            string fromDate = string.Empty;
            string toDate = string.Empty;

            // A one-shot message: it is copied to the label and then cleared. On a plain load the
            // field is still empty, so the label is blanked.
            SaveStatus.Text = m_PurgeStatus;
            m_PurgeStatus = "";

            DataAccess dataAccess = new DataAccess(ConfigurationManager.AppSettings["dmsDataSource"]);
            dataAccess.GetBapiRequestErrors();

            // Clearing the panel stops a second call in the same request, as from btnReport_Click,
            // from adding a second table.
            dataPanel.Controls.Clear();
            Table _table = new Table();
            _table.BorderWidth = 0;
            _table.CellSpacing = 2;
            _table.CellPadding = 2;
            _table.CssClass = "bgwhite";
            // The five header cells must stay in the same order as the cells each data row adds
            // below.
            TableRow _row = new TableRow();
            _row.CssClass = "bgmedium";
            TableCell _cell = new TableCell();
            _cell.Text = "Queue ID";
            _cell.Font.Bold = true;
            _cell.Width = 200;
            _row.Cells.Add(_cell);
            _cell = new TableCell();
            _cell.Text = "Transaction #";
            _cell.Font.Bold = true;
            _cell.Width = 200;
            _row.Cells.Add(_cell);
            _cell = new TableCell();
            _cell.Text = "Doc ID";
            _cell.Font.Bold = true;
            _cell.Width = 200;
            _row.Cells.Add(_cell);
            _cell = new TableCell();
            _cell.Text = "Message";
            _cell.Font.Bold = true;
            _cell.Width = 3000;
            _row.Cells.Add(_cell);
            _cell = new TableCell();
            _cell.Text = "Date";
            _cell.Font.Bold = true;
            _cell.Width = 600;
            _row.Cells.Add(_cell);
            _table.Rows.Add(_row);

            var bicTransactionLogPagingQuery = new BICTransactionLogQuery(ConfigurationManager.AppSettings["dmsDataSource"]);
            try
            {
                // A time entered in the 12-hour AM/PM form, such as 2:05:09 PM, becomes 14:05:09
                // in the 24-hour string. Text that does not parse throws FormatException before
                // the table is added to the panel, so the panel stays empty.
                fromDate = DateTime.Parse(txtFromDate.Text).ToString("MM/dd/yyyy HH:mm:ss");
                toDate = DateTime.Parse(txtToDate.Text).ToString("MM/dd/yyyy HH:mm:ss");

                // Passes the selected filter text unchanged; on first load it is "Errors and
                // Updates".
                bicTransactionLogPagingQuery.QuerySetup(ShowOptionsList.Text);
                BicLogInfoList cl = bicTransactionLogPagingQuery.Execute(fromDate, toDate);

                int i = 0;
                foreach (BicLogInfo lgi in cl.GetBicLogInfoList())
                {
                    TableRow row = new TableRow();
                    // The counter starts at 0, so the second, fourth and later even-numbered rows
                    // get "bglight", striping the table.
                    if ((i++ % 2) != 0)
                    {
                        row.CssClass = "bglight";
                    }
                    _cell = new TableCell();
                    _cell = new TableCell();
                    _cell.Text = lgi.BICQueueID.ToString();
                    row.Cells.Add(_cell);
                    _cell = new TableCell();
                    _cell.Text = lgi.TransactionID.ToString();
                    row.Cells.Add(_cell);
                    _cell = new TableCell();
                    // If reading or formatting DocID throws for any reason, the cell shows "NULL"
                    // instead of stopping the whole table.
                    try
                    {
                        _cell.Text = lgi.DocID.ToString();
                    }
                    catch
                    {
                        _cell.Text = "NULL";
                    }
                    row.Cells.Add(_cell);
                    _cell = new TableCell();
                    _cell.Text = lgi.Message;
                    row.Cells.Add(_cell);
                    _cell = new TableCell();
                    _cell.Text = lgi.EntryDate.ToString();
                    row.Cells.Add(_cell);
                    _table.Rows.Add(row);
                }
                _table.GridLines = System.Web.UI.WebControls.GridLines.Both;
                dataPanel.Controls.Add(_table);
            }
            catch (FormatException formatException)
            {
                ErrorViewerWriter.Write(formatException, null, Microsoft.Extensions.Logging.LogLevel.Error);
                SaveStatus.ForeColor = System.Drawing.Color.Red;
                SaveStatus.Text = "An expected date format was not detected; Please enter dates in this format: 'MM/DD/YYYY hh:mm:ss AM/PM'";
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex, null, Microsoft.Extensions.Logging.LogLevel.Error);
                SaveStatus.ForeColor = System.Drawing.Color.Red;
                SaveStatus.Text = ex.Message;
            }
        }

        /// <summary>
        /// A new page instance handles each request, so this value never survives to a later
        /// postback. It only carries a handler's message into a renderControl call made in the same
        /// request.
        /// </summary>
        private string m_PurgeStatus = "";

        protected void btnReport_Click(object sender, System.EventArgs e)
        {
            string toDate = string.Empty;
            string fromDate = string.Empty;

            try
            {
                // txtDate is the end of the report range and txtDateLogFrom is its start; they are
                // passed to GenerateReport in that to-then-from order.
                toDate = DateTime.Parse(txtDate.Text).ToString("MM/dd/yyyy HH:mm:ss");
                fromDate = DateTime.Parse(txtDateLogFrom.Text).ToString("MM/dd/yyyy HH:mm:ss");
            }
            catch (FormatException formatException)
            {
                // On a bad date, the message is shown by rendering the table again, and the method
                // returns without generating a report. The red colour stays because renderControl
                // never resets it on success.
                ErrorViewerWriter.Write(formatException, null, Microsoft.Extensions.Logging.LogLevel.Error);
                SaveStatus.ForeColor = System.Drawing.Color.Red;
                m_PurgeStatus = "An expected date format was not detected; Please enter dates in this format: 'MM/DD/YYYY hh:mm:ss AM/PM'";
                renderControl(true);
                return;
            }

            BICTransactionLogQuery bicTransactionLogQuery = new BICTransactionLogQuery(ConfigurationManager.AppSettings["dmsDataSource"]);
            bicTransactionLogQuery.GenerateReport(toDate, fromDate);
            m_PurgeStatus = "Report Successfully Created.";
            renderControl(true);
        }
    }
}
