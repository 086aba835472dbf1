/*
 * Maintains SAP destinations of the WebService type. A GridView fed by ObjectDataSource1 lists,
 * edits and deletes them, and a form adds new ones through a DataAccess built from the
 * dmsDataSource setting. Editing keeps the stored password when the password field is left blank,
 * RowCreated hides the trailing grid cells, and RowDataBound puts a browser confirmation on the
 * Delete button. Page_Load empties the status label on each request, so a delete result shows for
 * one response only.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using System.Security;
using System.Configuration;
using Meldanix.SAPIntegration.Common.Data;
using Meldanix.SAPIntegration.Common;

namespace Meldanix.Web.ArchiveLink.Admin
{
    public class HTTPDestination : ArchiveLinkUIPage
    {
        /// <summary>
        /// This is the number of leading cells kept visible in each grid row; cells from index 9 on
        /// are hidden, so a 12-cell row shows indices 0 to 8.
        /// </summary>
        private const int BOUND_VISIBLE_ROWS = 9;

        protected HtmlForm form1;
        protected RequiredFieldValidator Requiredfieldvalidator15;
        protected RequiredFieldValidator Requiredfieldvalidator9;
        protected RequiredFieldValidator Requiredfieldvalidator7;
        protected TextBox txtBcPassword;
        protected TextBox txtBcUsername;
        protected TextBox txtDestination;
        protected RequiredFieldValidator RequiredFieldValidator1;
        protected TextBox txtChannel;
        protected TextBox txtSenderID;
        protected RequiredFieldValidator Requiredfieldvalidator8;
        protected TextBox txtClient;
        protected TextBox txtSystemNumber;
        protected RequiredFieldValidator RequiredFieldValidator16;
        protected CheckBox chbxUseSSL;
        protected Button btnAdd;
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

        protected void CurrentDestinationGrid_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
             // NewValues holds the text typed into the edit row, and it is turned into a
             // SecureString before the emptiness test.
             SecureString newPasswd = Meldanix.SAPIntegration.Common.ALUtils.ConvertToSecureString(Convert.ToString(e.NewValues["DecryptedPassword"]));
            if (newPasswd == null || newPasswd.Length == 0)
            {
                string dmsName = ConfigurationManager.AppSettings["dmsDataSource"];
                // The lookup uses the pre-edit Name, so the stored destination is still found when
                // this update renames it; its password is copied into the update values before the
                // fetched object is disposed.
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
        protected void CurrentDestinationGrid_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // RowCreated fires for header, data and footer rows alike, so the hidden columns stay
            // hidden in every row type.
            for (int i = BOUND_VISIBLE_ROWS; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Visible = false;
            }
        }

        protected void CurrentDestinationGrid_RowDataBound(object sender, GridViewRowEventArgs e)
        {
             
            if (e.Row.RowType != DataControlRowType.DataRow)
                return;

            // The command cell is the last visible cell, index 8, and the third control in it is
            // taken as the delete button.
            var deleteButton = (Button)e.Row.Cells[8].Controls[2];

            // The text check attaches the prompt only when that control is the Delete button;
            // returning false from the click script stops the postback when the user declines.
            if (deleteButton.Text == "Delete")
            {
                deleteButton.OnClientClick = "if (!window.confirm('Are you sure you want to delete this destination?')) return false;";
            }
        }
        protected void btnAdd_Click(object sender, EventArgs e)
        {
            // The server repeats the required-field checks. If any of these six values is empty,
            // nothing is stored and no message is shown; the system number and SSL flag are
            // optional.
            if (!string.IsNullOrEmpty(txtDestination.Text)
                && !string.IsNullOrEmpty(txtClient.Text)
                && !string.IsNullOrEmpty(txtBcUsername.Text)
                && !string.IsNullOrEmpty(txtBcPassword.Text)
                && !string.IsNullOrEmpty(txtSenderID.Text)
                && !string.IsNullOrEmpty(txtChannel.Text))
            {
                string dmsName = ConfigurationManager.AppSettings["dmsDataSource"];
                DataAccess dataAccess = new DataAccess(dmsName);
                SAPDestination newSapDestination = new SAPDestination();
                newSapDestination.Name = txtDestination.Text;
                newSapDestination.User = txtBcUsername.Text;
                newSapDestination.DecryptedPassword = Meldanix.SAPIntegration.Common.ALUtils.ConvertToSecureString(txtBcPassword.Text);
                newSapDestination.SenderID = txtSenderID.Text;
                newSapDestination.Client = txtClient.Text;
                // The channel entry is stored as GatewayHost, and the connection fields this type
                // leaves unset are stored as empty strings.
                newSapDestination.GatewayHost = txtChannel.Text;
                newSapDestination.GatewayService = "";
                newSapDestination.HostName = "";
                newSapDestination.Language = "";
                newSapDestination.LoginGroup = "";
                newSapDestination.ID = dataAccess.GenerateKey("destinationid");
                newSapDestination.Type = SAPDestination.DestinationType.WebService;
                #region WS
                newSapDestination.HTTPS = chbxUseSSL.Checked;
                newSapDestination.System = txtSystemNumber.Text;
                #endregion
                dataAccess.StoreDestination(newSapDestination);
                // Rebinding re-reads the data source so the new destination appears in the grid in
                // this same response.
                CurrentDestinationGrid.DataBind();
            }
        }
        protected void ObjectDataSource1_Deleted(object sender, ObjectDataSourceStatusEventArgs e)
        {
            // ReturnValue is the bool returned by the data source's delete method; false is
            // reported as the destination still being used by repositories.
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
    }
}
