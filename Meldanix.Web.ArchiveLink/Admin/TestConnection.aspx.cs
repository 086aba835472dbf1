/*
 * An admin page that sends one barcode row to an SAP destination chosen from those loaded through
 * the "dmsDataSource" connection setting, and shows the outcome in txtError: blue for success, red
 * for an error. Page_Load calls RenderControl with an empty message. RenderControl fills the
 * destination list only on the first request and writes the message and colour on every call. On a
 * postback, btnSearch_Click runs after Page_Load, reads the text boxes that Page_Load has just
 * passed through PageSanitizer, and calls RenderControl again to replace the empty message with
 * the result.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Text;
using System.Web;
using System.Web.UI.WebControls;

using Meldanix.SAPIntegration;
using Meldanix.SAPIntegration.Common.Data;
using Meldanix.SAPIntegration.Common.SAPTypes;
using Meldanix.Logging;

namespace Meldanix.Web.ArchiveLink.Admin
{
    public class TestConnection : ArchiveLinkUIPage
    {
        protected System.Web.UI.HtmlControls.HtmlForm Form1;
        protected System.Web.UI.WebControls.DropDownList DestinationListDropDown;
        protected System.Web.UI.WebControls.TextBox txtDocID;
        protected System.Web.UI.WebControls.TextBox txtBarcode;
        protected System.Web.UI.WebControls.Button btnSearch;
        protected System.Web.UI.WebControls.Label txtError;
        protected System.Web.UI.WebControls.TextBox txtContRep;
        protected System.Web.UI.WebControls.TextBox txtDocType;
        protected System.Web.UI.WebControls.TextBox txtARDate;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator4;
  
        protected StringBuilder strDestination = new StringBuilder();

        protected void Page_Load(object sender, System.EventArgs e)
        {
            this.RenderControl("", System.Drawing.Color.Blue);
            if (Page.IsPostBack)
            {
                PageSanitizer.SanitizePageTextBoxes(this);
            }
        }

        /// <summary>
        /// Sets the status label on every call, but queries the destinations only when the request
        /// is not a postback. On a postback the dropdown's items come back from view state instead,
        /// so btnSearch_Click can still read the selection.
        /// </summary>
        private void RenderControl(string message, System.Drawing.Color Color)
        {
            try
            {
                if (!this.IsPostBack)
                {

                    SAPDestinationList sapDestinationList = new DataAccess(ConfigurationManager.AppSettings["dmsDataSource"]).GetDestinations();
                    // Clears the builder so each rebuild starts from no rows, then adds one HTML
                    // table row for each destination name.
                    strDestination.Remove(0, strDestination.Length);

                    DestinationListDropDown.SelectedIndex = 0;
                    // Each item uses the destination name as both its text and its value, which is
                    // what lets btnSearch_Click look a destination up again by name.
                    foreach (SAPDestination sapDestination in sapDestinationList.GetSAPDestinationList())
                    {
                        DestinationListDropDown.Text = sapDestination.Name;
                        DestinationListDropDown.Items.Add(new ListItem(sapDestination.Name, sapDestination.Name));
                        strDestination.AppendFormat("<tr class=\"default\" style=\"cursor:default;width:100%\" onmouseover=\"highlight()\" onclick=\"select()\"><td style=\"width:100%\" nowrap>{0}</td></tr>", sapDestination.Name);
                    }
                }
                txtError.Text = message;
                txtError.ForeColor = Color;
            }
            catch (Exception ex)
            {
                // Any exception here reaches the caller, either Page_Load or the last line of
                // btnSearch_Click, and is not shown in txtError.
                throw ex;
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

        protected void btnSearch_Click(object sender, System.EventArgs e)
        {
            System.Drawing.Color col = System.Drawing.Color.Red;
            string strReturn = "";

            try
            {
                // DropDownList.Text returns the selected item's value, and that value is the
                // destination name, so Find receives the name the user picked.
                SAPDestination sapConnection = new DataAccess(ConfigurationManager.AppSettings["dmsDataSource"]).GetDestinations().Find(DestinationListDropDown.Text);
                IBarcodeWriter Barrier = DataServiceFactory.NewBarcodeWriter(sapConnection, 1);
 
                ArchiveLinkBapiRequestInfo aRequestInfo = new ArchiveLinkBapiRequestInfo();
                aRequestInfo.BarCode =       txtBarcode.Text;
                aRequestInfo.Repository =    txtContRep.Text;
                aRequestInfo.SAPDocID =      txtDocID.Text;
                // An eight-digit year-month-day entry parses and is formatted back to the same
                // eight digits, so a valid value goes through unchanged. An empty box passes on as
                // an empty string. Any other shape, such as one with dashes, throws
                // FormatException and gets the date message below.
                aRequestInfo.StoreDate = !String.IsNullOrEmpty(txtARDate.Text) ? 
                    DateTime.ParseExact(txtARDate.Text, "yyyyMMdd", System.Globalization.CultureInfo.CurrentUICulture).ToString("yyyyMMdd") 
                    : txtARDate.Text;
                aRequestInfo.ContentType =   txtDocType.Text;

                Barrier.AddRow(aRequestInfo.BarCode,
                               aRequestInfo.Repository,
                               aRequestInfo.SAPDocID,
                               aRequestInfo.StoreDate,
                               aRequestInfo.ContentType);

                BAPIBARC[] retBarcodes = new BAPIBARC[10];
                // An empty return string is the only case treated as success. Any other text is
                // shown as the error in red.
                strReturn = Barrier.WriteBarcodes(out retBarcodes);
                if (strReturn == "")
                {
                    strReturn = "Barcode Successfully Sent";
                    col = System.Drawing.Color.Blue;
                }
            }
            catch (FormatException fm)
            {
                col = System.Drawing.Color.Red;
                strReturn = "Date value in the wrong format; expected format is: YYYYMMDD";
                ErrorViewerWriter.Write(fm, null, Microsoft.Extensions.Logging.LogLevel.Error);
            }
            catch (Exception ex)
            {
                strReturn = ex.Message;
                col = System.Drawing.Color.Red;
                ErrorViewerWriter.Write(ex, null, Microsoft.Extensions.Logging.LogLevel.Error);
            }
            // This call is outside the try, so it runs after both success and failure. ToTitleCase
            // capitalises each word after the period is added, so a returned "invalid repository"
            // is displayed as "Invalid Repository.".
            RenderControl(System.Globalization.CultureInfo.CurrentUICulture.TextInfo.ToTitleCase(strReturn + "."), col);
        }
    }
}
