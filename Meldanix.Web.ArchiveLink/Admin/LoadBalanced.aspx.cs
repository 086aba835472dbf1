/*
 * Maintains load-balanced SAP destinations, which store a message server, login group and target
 * system. A GridView fed by ObjectDataSource1 lists, edits and deletes them, and btnAdd_Click
 * stores new ones through a DataAccess built from the dmsDataSource setting. The grid handlers
 * hide trailing cells, keep the stored password when an edit leaves it blank, and put a
 * confirmation on the Delete button. Page_Load empties the status label on every request, so a
 * delete result lasts one response.
 */
using System;
using System.Security;
using Meldanix.SAPIntegration.Common.Data;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Configuration;
using Meldanix.SAPIntegration.Common;

namespace Meldanix.Web.ArchiveLink.Admin
{
	public class LoadBalancedDestionations : ArchiveLinkUIPage
	{
        /// <summary>
        /// Leading cells kept visible per grid row: indices from 10 upward are hidden, so a 13-cell
        /// row shows indices 0 to 9.
        /// </summary>
        private const int BOUND_VISIBLE_ROWS = 10;

        protected string maskPasswd  = "****************";

        protected HtmlForm Form1;
        protected TextBox txtSenderID;
        protected Button btnAdd;
        protected TextBox txtGroupName;
        protected TextBox txtMessageServer;
        protected TextBox txtTargetSystem;
        protected TextBox txtLanguage;
        protected TextBox txtBcPassword;
        protected TextBox txtBcUsername;
        protected TextBox txtClient;
        protected TextBox txtDestination;
        protected RequiredFieldValidator RequiredFieldValidator11;
        protected GridView CurrentLoadDestinationGrid;
        protected ObjectDataSource ObjectDataSource1;
        protected Label lblTestConnectionResult;
        protected RequiredFieldValidator RequiredFieldValidator2;
        protected RequiredFieldValidator RequiredFieldValidator8;
        protected RequiredFieldValidator RequiredFieldValidator7;
        protected RequiredFieldValidator RequiredFieldValidator6;
        protected RequiredFieldValidator RequiredFieldValidator4;
        protected RequiredFieldValidator RequiredFieldValidator3;
        protected RequiredFieldValidator RequiredFieldValidator10;
        protected RequiredFieldValidator RequiredFieldValidator9;

        protected void Page_Load(object sender, EventArgs e)
        {
            lblTestConnectionResult.Text = "";
            if (Page.IsPostBack)
            {
                PageSanitizer.SanitizePageTextBoxes(this);
            }
        }

        protected void CurrentLoadDestinationGrid_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // The loop is empty when a row has ten or fewer cells, so such rows show every cell.
            for (int i = BOUND_VISIBLE_ROWS; i < e.Row.Cells.Count; i++)
            {
                    e.Row.Cells[i].Visible = false;
            }
        }

        protected void CurrentLoadDestinationGrid_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            // The edited password text is converted first, and an empty result means the user left
            // the field blank.
            SecureString newPasswd = ALUtils.ConvertToSecureString(Convert.ToString(e.NewValues["DecryptedPassword"])); 
            if (newPasswd == null || newPasswd.Length == 0)
            {
                string dmsName = ConfigurationManager.AppSettings["dmsDataSource"]; 
                // The destination is fetched by its pre-edit Name, so a rename in the same update
                // still finds the stored record, whose password is carried into the update values.
                using (SAPDestination prevDestination = (new DataAccess(dmsName)).GetDestinations().Find(Convert.ToString(e.OldValues["Name"])))
                {
                        e.NewValues["DecryptedPassword"] = prevDestination.DecryptedPassword;
                }
            }
            else
            {
                    // A non-blank entry replaces the stored password with the new SecureString.
                    e.NewValues["DecryptedPassword"] = newPasswd;
            }
        }

        protected void CurrentDestinationGrid_RowDataBound(object sender, GridViewRowEventArgs e)
        {
             
            if (e.Row.RowType != DataControlRowType.DataRow)
                return;

            // Cell 9 is the last visible cell and holds the row's command buttons; the third
            // control there is taken as the delete button.
            var deleteButton = (Button)e.Row.Cells[9].Controls[2];

            // Only a control whose text is Delete gets the prompt, and declining it returns false
            // so no postback is sent.
            if (deleteButton.Text == "Delete")
            {
                deleteButton.OnClientClick = "if (!window.confirm('Are you sure you want to delete this destination?')) return false;";
            }
        }

        protected void ObjectDataSource1_Deleted(object sender, ObjectDataSourceStatusEventArgs e)
        {
            // The data source's delete method returns a bool, and false is reported as the
            // destination still being referenced by repositories.
            if (!(bool)e.ReturnValue)
            {
                lblTestConnectionResult.ForeColor = System.Drawing.Color.Red;
                lblTestConnectionResult.Text = "Unable to delete destination. Remove repositories configured with this destination to continue deletion.";
            }
            else
            {
                lblTestConnectionResult.ForeColor = System.Drawing.Color.Blue;
                lblTestConnectionResult.Text = "Destination deleted succesfully";
            }
        }

        protected void btnAdd_Click(object sender, EventArgs e)
        {
            // All nine values are checked again on the server; if any is empty, the click stores
            // nothing and shows no message.
            if (!string.IsNullOrEmpty(txtDestination.Text)
            	&& !string.IsNullOrEmpty(txtClient.Text)
                && !string.IsNullOrEmpty(txtBcUsername.Text)
                && !string.IsNullOrEmpty(txtBcPassword.Text)
                && !string.IsNullOrEmpty(txtLanguage.Text)
                && !string.IsNullOrEmpty(txtTargetSystem.Text)
                && !string.IsNullOrEmpty(txtMessageServer.Text)
                && !string.IsNullOrEmpty(txtGroupName.Text)
                && !string.IsNullOrEmpty(txtSenderID.Text))
            {
                string dmsName = ConfigurationManager.AppSettings["dmsDataSource"]; 
                DataAccess dataAccess = new DataAccess(dmsName);
                SAPDestination newSapDestination = new SAPDestination();
                newSapDestination.Name = txtDestination.Text;
                newSapDestination.Client = txtClient.Text;
                newSapDestination.User = txtBcUsername.Text;
                newSapDestination.DecryptedPassword = ALUtils.ConvertToSecureString(txtBcPassword.Text);
                newSapDestination.Language = txtLanguage.Text;
                newSapDestination.TargetSystem = txtTargetSystem.Text;
                newSapDestination.MessageServer = txtMessageServer.Text;
                newSapDestination.LoginGroup = txtGroupName.Text;
                newSapDestination.SenderID = txtSenderID.Text;
                // The ID is drawn from DataAccess.GenerateKey under "destinationid" before the
                // record is stored.
                newSapDestination.ID = dataAccess.GenerateKey("destinationid");
                newSapDestination.Type = SAPDestination.DestinationType.LoadBalanced;
                
                dataAccess.StoreDestination(newSapDestination);
                // Rebinding re-reads ObjectDataSource1 so the added destination appears in this
                // response.
                CurrentLoadDestinationGrid.DataBind();
            }
        }
	}

 
}
