/*
 * Maintains SAP destinations of the Basic type, which carry a host name, system, gateway host and
 * gateway service, and lets an admin test the connection of a listed destination. Listing,
 * editing, adding and deleting follow the same GridView, ObjectDataSource1 and DataAccess pattern
 * as the other destination pages. The Test command rebuilds a destination from the text of the
 * clicked grid row. It takes the password from the row or, when that cell is blank or masked, from
 * the stored record, then calls RfcDestinationHelper.Ping. The result goes to
 * lblTestConnectionResult, which Page_Load clears on every request.
 */
using Meldanix.Core;
using Meldanix.Logging;
using Meldanix.SAPIntegration;
using Meldanix.SAPIntegration.Common;
using Meldanix.SAPIntegration.Common.Data;
using System;
using System.Configuration;
using System.Globalization;
using System.Drawing;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Meldanix.Web.ArchiveLink.Admin
{
	public class TestPage1 : ArchiveLinkUIPage
	{
		/// <summary>
		/// Cells 0 to 11 stay visible; a 14-cell row hides indices 12 and 13.
		/// </summary>
		private const int BOUND_VISIBLE_ROWS = 12;

        /// <summary>
        /// The Test command treats a password cell holding exactly these sixteen asterisks as
        /// masked and reads the stored password instead.
        /// </summary>
        protected string maskPasswd  = "****************";
        /// <summary>
        /// These fields belong to this page instance and last only for the current request; the
        /// grid's own edit index decides whether a row is being edited.
        /// </summary>
        private Boolean isEditing = false;
        private int currentRowIndex = 0;

		protected HtmlForm form1;
		protected TextBox txtGatewayService;
		protected RequiredFieldValidator Requiredfieldvalidator15;
		protected RequiredFieldValidator Requiredfieldvalidator14;
		protected RequiredFieldValidator Requiredfieldvalidator13;
		protected RequiredFieldValidator Requiredfieldvalidator12;
		protected RequiredFieldValidator Requiredfieldvalidator11;
		protected RequiredFieldValidator Requiredfieldvalidator10;
		protected RequiredFieldValidator Requiredfieldvalidator9;
		protected RequiredFieldValidator Requiredfieldvalidator8;
		protected Button btnAdd;
		protected TextBox txtGatewayHost;
		protected TextBox txtSystem;
		protected TextBox txtHostname;
		protected TextBox txtLanguage;
		protected TextBox txtBcPassword;
		protected TextBox txtBcUsername;
		protected TextBox txtClient;
		protected TextBox txtDestination;
		protected TextBox txtSenderID;
		protected RequiredFieldValidator Requiredfieldvalidator7;
		protected RequiredFieldValidator RequiredFieldValidator16;
        protected GridView CurrentDestinationGrid;
		protected ObjectDataSource ObjectDataSource1;
		protected Label lblTestConnectionResult;


		protected void Page_Load(object sender, EventArgs e)
		{
			lblTestConnectionResult.Text = "";
            if (Page.IsPostBack)
            {
                PageSanitizer.SanitizePageTextBoxes(this);
            }
		}

		protected void CurrentDestinationGrid_RowCreated(object sender, GridViewRowEventArgs e)
		{
			// The loop does nothing for rows with twelve or fewer cells, and for longer rows every
			// cell from index 12 on is hidden.
			for (int i = BOUND_VISIBLE_ROWS; i < e.Row.Cells.Count; i++)
			{
					e.Row.Cells[i].Visible = false;
			}
		}

		protected void CurrentDestinationGrid_RowUpdating(object sender, GridViewUpdateEventArgs e)
		{
            // The row is leaving edit mode, so the per-request flag is cleared before the password
            // is resolved.
            isEditing = false;
			System.Security.SecureString newPasswd = ALUtils.ConvertToSecureString(Convert.ToString(e.NewValues["DecryptedPassword"]));
			if (newPasswd == null || newPasswd.Length == 0)
			{
                string dmsName = ConfigurationManager.AppSettings["dmsDataSource"]; 
                // A blank password edit keeps the stored one: the record is found by the pre-edit
                // Name, so a rename in the same update still matches.
                using (SAPDestination prevDestination = (new DataAccess(dmsName)).GetDestinations().Find(Convert.ToString(e.OldValues["Name"])))
				{
                        e.NewValues["DecryptedPassword"] = prevDestination.DecryptedPassword;
				}
			}
			else
			{
					e.NewValues["DecryptedPassword"] = newPasswd;
			}
		}
        
        protected void CurrentDestinationGrid_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            
            if (e.Row.RowType != DataControlRowType.DataRow)
                return;

            // Cell 11 is the last visible cell and holds the command buttons; the third control is
            // taken as the delete button, and only one reading Delete gets the prompt.
            var deleteButton = (Button)e.Row.Cells[11].Controls[2];

            if (deleteButton.Text == "Delete")
            {
                deleteButton.OnClientClick = "if (!window.confirm('Are you sure you want to delete this destination?')) return false;";
            }
        }

		protected void ObjectDataSource1_Deleted(object sender, ObjectDataSourceStatusEventArgs e)
		{
			if (!(bool)e.ReturnValue)
			{
					lblTestConnectionResult.ForeColor = Color.Red;
					lblTestConnectionResult.Text = "Unable to delete destination. Remove repositories configured with this destination to continue deletion.";
			}
			else
			{
					lblTestConnectionResult.ForeColor = Color.Blue;
					lblTestConnectionResult.Text = "Destination deleted succesfully";
			}
		}

		protected void btnAdd_Click(object sender, EventArgs e)
		{
			// Every one of the ten fields must be non-empty on the server as well; otherwise the
			// click stores nothing and shows no message.
			if (!string.IsNullOrEmpty(txtDestination.Text) && !string.IsNullOrEmpty(txtClient.Text) && !string.IsNullOrEmpty(txtBcUsername.Text) && !string.IsNullOrEmpty(txtBcPassword.Text) && !string.IsNullOrEmpty(txtLanguage.Text) && !string.IsNullOrEmpty(txtHostname.Text) && !string.IsNullOrEmpty(txtSystem.Text) && !string.IsNullOrEmpty(txtGatewayHost.Text) && !string.IsNullOrEmpty(txtGatewayService.Text) && !string.IsNullOrEmpty(txtSenderID.Text))
			{
                string dmsName = ConfigurationManager.AppSettings["dmsDataSource"]; 
                DataAccess dataAccess = new DataAccess(dmsName);
				SAPDestination newSapDestination = new SAPDestination();
				newSapDestination.Name = txtDestination.Text;
				newSapDestination.Client = txtClient.Text;
				newSapDestination.User = txtBcUsername.Text;
				newSapDestination.DecryptedPassword = ALUtils.ConvertToSecureString(txtBcPassword.Text);
				newSapDestination.Language = txtLanguage.Text;
				newSapDestination.HostName = txtHostname.Text;
				newSapDestination.System = txtSystem.Text;
				newSapDestination.GatewayHost = txtGatewayHost.Text;
				newSapDestination.GatewayService = txtGatewayService.Text;
				newSapDestination.SenderID = txtSenderID.Text;
				newSapDestination.ID = dataAccess.GenerateKey("destinationid");
				// The Basic type goes with the host, system and gateway values set above, and the
				// ID is generated before storing.
				newSapDestination.Type = SAPDestination.DestinationType.Basic;
				dataAccess.StoreDestination(newSapDestination);
				CurrentDestinationGrid.DataBind();
			}
		}

        protected void CurrentDestinationGrid_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            // The three command checks are separate ifs, but a single command name matches at most
            // one of them.
            if (e.CommandName == "Edit")
            {
                isEditing = true;
                // For Edit, CommandArgument is the row index the grid is about to put into edit
                // mode.
                currentRowIndex = Convert.ToInt32(e.CommandArgument);    
            }
             if (e.CommandName == "Test")
             {
                // Testing is refused only for the row the grid is currently editing, since that
                // row's cells hold input controls rather than text.
                if(CurrentDestinationGrid.EditIndex >= 0 && Convert.ToInt32(e.CommandArgument) == CurrentDestinationGrid.EditIndex){
                    // ToTitleCase capitalises each word, so the label reads "Test Cannot Run While
                    // Actively Editing."
                    String message = "Test cannot run while actively editing.";
                    lblTestConnectionResult.ForeColor = Color.Red;
                    lblTestConnectionResult.Text = CultureInfo.CurrentUICulture.TextInfo.ToTitleCase(message);
                }else{

                    SAPDestination newSapDestination = new SAPDestination();
                    // CommandArgument is taken as an index into the grid's Rows collection, which
                    // holds the rows currently displayed.
                    int rowIndex = Convert.ToInt32(e.CommandArgument);

                    GridViewRow row = CurrentDestinationGrid.Rows[rowIndex];
                    // These cell positions follow the grid's column order: name 0, client 1, user
                    // 2, password 3, language 4, host 5, system 6, gateway host 7, gateway service
                    // 8 and sender id 9. Reordering the columns requires the same change here.
                    newSapDestination.Name = row.Cells[0].Text;
                    newSapDestination.Client = row.Cells[1].Text;
                    newSapDestination.User = row.Cells[2].Text;
                    newSapDestination.Language = row.Cells[4].Text;
                    newSapDestination.HostName = row.Cells[5].Text;
                    newSapDestination.System = row.Cells[6].Text;
                    newSapDestination.GatewayHost = row.Cells[7].Text;
                    newSapDestination.GatewayService = row.Cells[8].Text;
                    newSapDestination.SenderID = row.Cells[9].Text;
                    // Only a password cell that is neither empty nor the mask is used directly;
                    // otherwise the stored password is fetched by the name in cell 0.
                    if (row.Cells[3].Text != "" && row.Cells[3].Text != maskPasswd)
                    {
                        newSapDestination.DecryptedPassword = ALUtils.ConvertToSecureString(row.Cells[3].Text);
                    }
                    else
                    {
                        string dmsName = ConfigurationManager.AppSettings["dmsDataSource"]; 
                        SAPDestination dataAccessDest = (new DataAccess(dmsName)).GetDestinations().Find(row.Cells[0].Text);
                        newSapDestination.DecryptedPassword = dataAccessDest.DecryptedPassword;
                    }

                    try
                    {
                        string errorMsgItems = null;
                        // Ping returns whether the connection succeeded. The detail it writes to
                        // errorMsgItems is not displayed, only a generic success or failure text.
                        if (RfcDestinationHelper.Ping(newSapDestination, out errorMsgItems))
                        {
                            lblTestConnectionResult.ForeColor = Color.Blue;
                            lblTestConnectionResult.Text = "Test Connection Successful.";
                        }
                        else
                        {
                            lblTestConnectionResult.ForeColor = Color.Red;
                            lblTestConnectionResult.Text = ("Failed To Connect To SAP.");
                        }
                    }
                    catch (Exception err)
                    {
                        String message = ("Failed To Connect To SAP.");
                        // An exception from Ping is logged through ErrorViewerWriter at Error
                        // level. The user sees the same failure text, which ToTitleCase leaves
                        // unchanged because every word already starts with a capital and the
                        // all-capital SAP is kept as is.
                        ErrorViewerWriter.Write(err, null, Microsoft.Extensions.Logging.LogLevel.Error);
                        lblTestConnectionResult.ForeColor = Color.Red;
                        lblTestConnectionResult.Text = CultureInfo.CurrentUICulture.TextInfo.ToTitleCase(message);
                    }
                }
             }
             if (e.CommandName == "Cancel")
             {
                // Cancel only clears the per-request editing flag here.
                isEditing = false;
             }
          }

	}

 
}
