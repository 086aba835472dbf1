/*
 * Looks up archive document IDs for a business object. The first load fills a destination
 * drop-down and client-side HTML rows from the configured SAP destinations. A search calls
 * IDocIndexer.QueryForGUID with the chosen destination, the upper-cased table name and the object
 * ID. It then passes the result set and a message to RenderControl, which draws a two-column
 * table. Page_Load always renders with no results, so the table appears only when a search hands
 * one over.
 */
using System;
using System.Configuration;
using System.Collections;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Meldanix.SAPIntegration.BIC;
using Meldanix.SAPIntegration.Data;
using Meldanix.SAPIntegration.Common;
using Meldanix.SAPIntegration.Common.Data;
using Meldanix.Applications.Web;
using System.Web.UI.HtmlControls;
using Meldanix.Applications.Web.Security;
using Meldanix.Applications.Web.Utilities;
using Meldanix.Logging;
using Meldanix.Logging.Legacy;

namespace Meldanix.Web.ArchiveLink.Admin
{
    public class TestBusinessObjectQuery : ArchiveLinkUIPage
    {
        /// <summary>
        /// Collects HTML rows for the client-side destination list; it is emptied first, then
        /// filled on a first load.
        /// </summary>
        protected StringBuilder strDestination = new StringBuilder();

        protected HtmlForm Form1;
        protected HtmlGenericControl DestinationList1;
        protected DropDownList DestinationListDropDown;
        protected Label Label1;
        protected TextBox txtOBJID;
        protected Panel dataPanel;
        protected TextBox txtTable;
        protected Button btnSearch;
        protected RequiredFieldValidator RequiredFieldValidator1;
        
        protected void Page_Load(object sender, System.EventArgs e)
        {
            ResultSet rs = null;
            RenderControl( rs , "" );

            // sanitize text boxes
            if (Page.IsPostBack)
            {
                PageSanitizer.SanitizePageTextBoxes(this);
            }
        }

        private void RenderControl(ResultSet Results, string message)
        {
            // Disabled on every render. Only a first load with both boxes filled, or
            // textChangedEvent, enables it again.
            btnSearch.Enabled = false;
            if (!IsPostBack)
            {
                DataAccess da = new DataAccess(System.Configuration.ConfigurationManager.AppSettings["dmsDataSource"]);
                SAPDestinationList Destination = da.GetDestinations();
                

                // Emptying the builder keeps rows from being appended twice if rendering runs more
                // than once in a request.
                strDestination.Remove(0, strDestination.Length);

                DestinationListDropDown.SelectedIndex = 0;

                // 7/1/2009 changed dropdown list implementation to copy from mapping. More efficient that way
                foreach (SAPDestination tempdestination in Destination.GetSAPDestinationList())
                {
                    DestinationListDropDown.Text = tempdestination.Name;
                    // Item text and value are both the destination name, which btnSearch_Click
                    // later passes to Find.
                    DestinationListDropDown.Items.Add(new ListItem(tempdestination.Name, tempdestination.Name));
                    strDestination.AppendFormat("<tr class=\"default\" style=\"cursor:default;width:100%\" onmouseover=\"highlight()\" onclick=\"select()\"><td style=\"width:100%\" nowrap>{0}</td></tr>", HttpUtility.HtmlEncode(tempdestination.Name));
                }

                // Search is possible only when both the table and the object ID hold text.
                if (StringUtils.IsNotNullOrEmpty(txtTable.Text) && StringUtils.IsNotNullOrEmpty(txtOBJID.Text))
                {
                    btnSearch.Enabled = true;
                }

            }
            
            // The message is shown even when there are no results, for example "No Data Found." or
            // an exception's text.
            Label1.Text = message;
            if (Results != null)
            {
                //
                // Render the control. Only if there is a result. result is null past very first page load
                //
                Table t = new Table();
                t.BorderWidth = 0;
                t.CellSpacing = 2;
                t.CellPadding = 2;
                t.CssClass = "bgwhite";
                TableRow tr = new TableRow();
                tr.CssClass = "bgmedium";
                TableCell tc = new TableCell();
                tc.Font.Bold = true;
                tc.Text = "Business Object ID";
                tc.Width = 160;
                tr.Cells.Add(tc);
                tc = new TableCell();
                tc.Font.Bold = true;
                tc.Text = "Archive ID";
                tc.Width = 168;
                tr.Cells.Add(tc);
                t.Rows.Add(tr);

                int count = 0;

                // One row per result. The first column repeats the typed object ID through
                // ALUtils.sanitizeString, and the second holds that row's archive document ID.
                for (int i = 0; i < Results.RowCount; i++)
                {
                    tr = new TableRow();
                    // The old count is tested, so rows 1, 3, 5 get bglight.
                    if (count++ % 2 != 0) tr.CssClass = "bglight";
                    tc = new TableCell();

                    // Dont' render as HTML
                    tc.Text = ALUtils.sanitizeString(txtOBJID.Text);
                    tc.Width = 160;
                    tr.Cells.Add(tc);
                    tc = new TableCell();

                    // ARC_DOC_ID must hold a non-null string, since it is cast to string and
                    // trimmed before HTML-encoding.
                    tc.Text = HttpUtility.HtmlEncode(((string) Results.GetRow(i)["ARC_DOC_ID"]).Trim());
                    tc.Width = 160;
                    tr.Cells.Add(tc);
                    t.Rows.Add(tr);
                }
                t.GridLines = GridLines.Both;
                dataPanel.Controls.Add(t);
                t.GridLines = GridLines.Both;
                dataPanel.Controls.Add(t);
            }
        }

        protected override void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }
        
        private void InitializeComponent()
        {

        }
        
        protected void btnSearch_Click(object sender, EventArgs e)
        {
            string message = null;
            string TableDisplay = "";
            
            string dbTableName = null;
            ResultSet rs = null;
            ArrayList param = null;

            try
            {
                //
                // Get the destination
                //


                DataAccess da = new DataAccess(System.Configuration.ConfigurationManager.AppSettings["dmsDataSource"]);
                SAPDestinationList destinations = da.GetDestinations();
                // The destination is found by the drop-down's text, which is the destination name.
                SAPDestination destination = destinations.Find(DestinationListDropDown.Text);

                //
                // Get the other query criteria
                //

                dbTableName = txtTable.Text.ToUpper();

                // The object ID is the only query parameter.
                param = new ArrayList();
                param.Add(txtOBJID.Text);
                // rs and TableDisplay are filled by reference; a false return is reported as "No
                // Data Found."
                bool result = IDocIndexer.QueryForGUID(destination, dbTableName
                    , ref TableDisplay
                    , param
                    , ref rs);

                //
                // Checking to render the table
                //
                if (result == false)
                {
                    message = "No Data Found.";
                }
                else
                {
                    message = string.Empty;
                }
            }
            catch (Exception o)
            {
                // The exception's message is shown in the label and the exception is logged, so it
                // does not escape the handler and rendering still happens below.
                message = o.Message;  
                ErrorViewerWriter.Write(o);
            }


            // render. rs is still null if something goes wrong
            RenderControl(rs, message);
        }

        /// <summary>
        /// Enables Search once both boxes hold text; nothing here disables it again.
        /// </summary>
        protected void textChangedEvent(Object sender,EventArgs e)
        {
            if (StringUtils.IsNotNullOrEmpty(txtTable.Text) && StringUtils.IsNotNullOrEmpty(txtOBJID.Text))
            {
                btnSearch.Enabled = true;
            }
        }
    }
}
