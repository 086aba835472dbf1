/*
 * Lists ArchiveLink certificates from the "dmsDataSource" database as a table with one row per
 * assigned repository, and lets an admin activate, re-activate or delete them. Page_Load builds
 * the table on every request, including postbacks, because the dynamically created buttons must
 * exist with the same IDs for ASP.NET to raise their Command events. Activate_Command,
 * ReActivate_Command and Delete_Command do the work through ALCertificateUtil or DataAccess. They
 * then clear dataPanel and call renderControl again with a blue success or red failure message, so
 * the table shows the new state.
 */
namespace Meldanix.Web.ArchiveLink.Admin
{
	using System;
	using System.Configuration;
	using System.ComponentModel;
	using System.Data;
	using System.Drawing;
	using System.Text;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Meldanix.Logging;
    using Meldanix.SAPIntegration.Common.Data;
    using Meldanix.ServiceHandler.ArchiveLink;

	public class Certificates : ArchiveLinkUIPage
	{
		/// <summary>
		/// Matched case-insensitively against exception messages in Delete_Command to tell a failed
		/// address-book removal apart from other delete failures.
		/// </summary>
		const string _addressBook_Exception = "an error occurred when removing certificate from the addess book.";
		const string _delete_Failed = "Certificate Deletion Failed.";
		const string _delete_success = "Certificate Deleted Successfully.";
		const string _delete_database_success = "Certificate deleted from database but ";
		
    protected System.Web.UI.HtmlControls.HtmlForm Form1;
	protected System.Web.UI.WebControls.Panel dataPanel;
	protected System.Web.UI.WebControls.Label lblMessage;
    protected void Page_Load(object sender, System.EventArgs e)
    {
      renderControl("" ,System.Drawing.Color.Blue);
      if (IsPostBack)
      {
        PageSanitizer.SanitizePageTextBoxes(this);
      }
      
    }
	
    /// <summary>
    /// Appends a newly built table to dataPanel without clearing it, so a caller that renders again
    /// must clear the panel first; lblMessage is changed only when message is non-empty.
    /// </summary>
    private void renderControl(String message, Color color)
    {
      ArchiveLinkCertificateInfoViewList list = new DataAccess(ConfigurationManager.AppSettings["dmsDataSource"]).GetCertificatesView();

      Table certTable = new Table();
      certTable.CssClass = "bgwhite";
      certTable.CellPadding = 2;
      certTable.CellSpacing = 2;
      certTable.BorderStyle = BorderStyle.None;
      certTable.BorderWidth = 0;
      certTable.ID = "tblCertificate"; 

      // add header row
      TableRow row = new TableRow();
      row.CssClass = "bgmedium";

      TableCell cell = new TableCell();
      cell.Text = "Task";
      cell.Font.Bold = true;

      cell.Width = 70;
  
      row.Cells.Add(cell);
      cell = new TableCell();
      cell.Text = "SAP Auth ID";
      cell.Font.Bold = true;
      cell.Width = 75;  
          
          
      row.Cells.Add(cell);
      cell = new TableCell();
      cell.Text = "Status";
      cell.Font.Bold = true;
  
      cell.Width = 210;
  
      row.Cells.Add(cell);

		cell = new TableCell();
		cell.Text = "Repository";
		cell.Font.Bold = true;
		cell.Width = 50;
  
		row.Cells.Add(cell);
		cell = new TableCell();
		cell.Text = "Repository Description";
		cell.Font.Bold = true;
		cell.Width = 250;
      row.Cells.Add(cell);
      
      cell = new TableCell();
      cell.Text = "Action";
      cell.Font.Bold = true;
      cell.Width = 90;
      row.Cells.Add(cell);
      
      
      cell = new TableCell();
      cell.Text = "Delete Action";
      cell.Font.Bold = true;
      cell.Width = 90;
      row.Cells.Add(cell);
      
      certTable.Rows.Add(row);
      
      
      // Running counter shared by row banding and button IDs: it rises when a certificate's first
      // row is banded, after every row, and once more after each certificate. Example: a first
      // certificate with two repositories starts at 0 (no band), gets btn_activate1,
      // btn_reactivate1, btn_del1 and btn_del2, and leaves index at 4. Because it rises between
      // rows, every button ID in the table differs.
      int index = 0;
      foreach (ArchiveLinkCertificateInfoView view in list.GetConfigInfoItemList())
      {
        String authID = ((ArchiveLinkAbstractCertificateInfo) view).SAPAuthID;
        
        String authorizationID = view.AuthID.ToString();
        
        String strStatus;
        ArchiveLinkAbstractCertificateInfo.Status certStatus = ((ArchiveLinkAbstractCertificateInfo)view).CertStatus;
        // Only Activated, Activatation_in_Progress and Not_Activated have their own text; every
        // other status value shows the default text.
        switch (certStatus)
        {
          case ArchiveLinkAbstractCertificateInfo.Status.Activated:
          {
            strStatus = "Activated";
            break;
          }
          case ArchiveLinkAbstractCertificateInfo.Status.Activatation_in_Progress:
          {
            strStatus = "Activatation in Progress";
            break;
          }
          case ArchiveLinkAbstractCertificateInfo.Status.Not_Activated:
          {
            strStatus = "Certificate not Activated";
            break;
          }
          default:
          {
            strStatus = "Error with certificate";
            break;
          }
        }

        RepositoryInfoList reposInfoList =  view.Repositories;
        // A certificate with no repositories produces no row, though index still advances after
        // its loop.
        for(int i=0; i < reposInfoList.Count; i++)
        {
			RepositoryInfo reposInfo = reposInfoList.getRepositorybyIndex(i);

			string strReposName= "DELETED";
			string strReposDescription = "Deleted repository";
			// A null repository entry is shown as "DELETED", and its repository id is encoded as
			// an empty string.
			if (reposInfo != null)
			{
				strReposName = reposInfo.Name;
				strReposDescription = reposInfo.Description;
			}

			TableRow newRow;
			// Only the first repository row carries the Activate button, SAP auth id and status;
			// later rows of the same certificate get blank cells so the columns stay aligned.
			if (i == 0)
			{
				newRow = new TableRow();
				if (index++ % 2 != 0)
				{
					newRow.CssClass = "bglight";
				}

				Button activateButton = new Button();
				activateButton.CssClass = "bgmedium";
				activateButton.Text = "Activate";
				activateButton.ID = "btn_activate" + index.ToString();
				activateButton.Command += new CommandEventHandler(this.Activate_Command);
				activateButton.CommandName = "Activate";
				// Carries the certificate's AuthID, which Activate_Command converts back to Int64
				// to look the certificate up.
				activateButton.CommandArgument = authorizationID;
				// Activate is disabled once the certificate is activated or an activation or
				// re-activation is under way.
				if (((ArchiveLinkAbstractCertificateInfo)view).CertStatus == ArchiveLinkAbstractCertificateInfo.Status.Activated ||
					((ArchiveLinkAbstractCertificateInfo)view).CertStatus == ArchiveLinkAbstractCertificateInfo.Status.ReActivatation_in_Progress ||
					((ArchiveLinkAbstractCertificateInfo)view).CertStatus == ArchiveLinkAbstractCertificateInfo.Status.Activatation_in_Progress_Email_Sent)
				{
					activateButton.Enabled = false;
				}

				cell = new TableCell();
				cell.Controls.Add(activateButton);
				cell.HorizontalAlign = HorizontalAlign.Left;
				newRow.Cells.Add(cell);

				cell = new TableCell();
				cell.Text = HttpUtility.HtmlEncode(authID);
				newRow.Cells.Add(cell);

				cell = new TableCell();
				cell.Text = strStatus;
				newRow.Cells.Add(cell);
			}
			else
			{
				newRow = new TableRow();
				cell = new TableCell();
				cell.Text = "&nbsp;";
				newRow.Cells.Add(cell);

				cell = new TableCell();
				cell.Text = "&nbsp;";
				newRow.Cells.Add(cell);

				cell = new TableCell();
				cell.Text = "&nbsp;";
				newRow.Cells.Add(cell);
			}

		  

		  
			//Add repository name and description
			cell = new TableCell();
			cell.Text = HttpUtility.HtmlEncode(strReposName); 
			newRow.Cells.Add(cell);

			cell = new TableCell();
			cell.Text = HttpUtility.HtmlEncode(strReposDescription);
			newRow.Cells.Add(cell);


		if (i == 0)
		{
          Button reActivateButton = new Button();
          reActivateButton.CssClass = "bgmedium";
          reActivateButton.Text = "ReActivate";
          reActivateButton.ID = "btn_reactivate" + index.ToString();
          reActivateButton.Command += new CommandEventHandler(this.ReActivate_Command);
          reActivateButton.CommandName = "ReActivate";
          reActivateButton.CommandArgument = authorizationID;

          cell = new TableCell();
          cell.Controls.Add(reActivateButton);
          cell.HorizontalAlign = HorizontalAlign.Left;
          newRow.Cells.Add(cell);

          // ReActivate is disabled while the certificate is not activated or its first activation
          // is still in progress.
          if (((ArchiveLinkAbstractCertificateInfo)view).CertStatus == ArchiveLinkAbstractCertificateInfo.Status.Not_Activated ||
            ((ArchiveLinkAbstractCertificateInfo)view).CertStatus == ArchiveLinkAbstractCertificateInfo.Status.Activatation_in_Progress)
          {
            reActivateButton.Enabled = false;
          }
		}
		else
		{
          cell = new TableCell();
          cell.Text = "&nbsp;";
          newRow.Cells.Add(cell);
		}

		//Encoding used to keep certs a repos info from being displayed in url
		String encodedAuthID = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(authorizationID));
		String encodedAuthName = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(authID));
		String encodedRepoID = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(reposInfo != null ? reposInfo.ID.ToString() : ""));
		//Combine the strings in encoded form with a space in between to allow decode on the back side.
		String argString = String.Format("{0} {1} {2}", encodedAuthID, encodedAuthName, encodedRepoID);
		// Every row, including follow-up repository rows, gets its own Delete button whose
		// argument pairs the certificate with that one repository.
		Button deleteButton = new Button();
		deleteButton.CssClass = "bgmedium";
		deleteButton.Text = "Delete";
		deleteButton.ID = "btn_del" + index.ToString();
		deleteButton.Command += new CommandEventHandler(this.Delete_Command);
		deleteButton.CommandName = "Delete";
		deleteButton.CommandArgument = argString;
          
          
		cell = new TableCell();
		cell.Controls.Add(deleteButton);
		cell.HorizontalAlign = HorizontalAlign.Center;
		newRow.Cells.Add(cell);


		certTable.Rows.Add(newRow);
		index++;
        }
        index++;
      }	
      certTable.GridLines = GridLines.Both;
      dataPanel.Controls.Add(certTable);
      if (message.Length > 0)
      {
        lblMessage.ForeColor = color; 
        lblMessage.Text = message; 
      }
    }

    /// <summary>
    /// The lookup runs outside the try, so only failures raised by ALCertificateUtil.Activate or
    /// the re-render become the red "Activation Failed" message.
    /// </summary>
    public void Activate_Command(Object o, CommandEventArgs args)
    {
      ArchiveLinkCertificateInfo certInfo = new DataAccess(ConfigurationManager.AppSettings["dmsDataSource"]).GetCertificate(Convert.ToInt64(args.CommandArgument.ToString())); 
      String deleteStatus = ""; 
      Color color;
      try
      {
	      ALCertificateUtil.Activate(certInfo);
		  // The panel still holds the table built in Page_Load; clearing it keeps a second table
		  // with the same "tblCertificate" ID from being added.
		  dataPanel.Controls.Clear();
		  color = System.Drawing.Color.Blue;
		  deleteStatus = "Certificate Activated Successfully."; 
          renderControl(deleteStatus, color);
      }
      catch (Exception exception)
      {
        color = System.Drawing.Color.Red;
        deleteStatus = "Certificate Activation Failed.";
        dataPanel.Controls.Clear();
        renderControl(deleteStatus, color);
      }
    }

    /// <summary>
    /// Same flow as Activate_Command, but calls ALCertificateUtil.ReActivate.
    /// </summary>
    public void ReActivate_Command(Object o, CommandEventArgs args)
    {
      ArchiveLinkCertificateInfo certInfo = new DataAccess(ConfigurationManager.AppSettings["dmsDataSource"]).GetCertificate(Convert.ToInt64(args.CommandArgument.ToString())); 
      String deleteStatus = ""; 
      Color color;
      try
      {
	      ALCertificateUtil.ReActivate(certInfo);
		  dataPanel.Controls.Clear();
		  color = System.Drawing.Color.Blue;
		  deleteStatus = "Certificate Re-Activated Successfully."; 
		  renderControl(deleteStatus, color);
      }
      catch (Exception exception)
      {
        color = System.Drawing.Color.Red;
        deleteStatus = "Certificate Re-Activation Failed.";
        dataPanel.Controls.Clear();
        renderControl(deleteStatus, color);
      }
    }

	public void Delete_Command(Object o, CommandEventArgs args)
	{

		//Decode the incoming strings;
		String[] argString = args.CommandArgument.ToString().Split(' ');
		// Base64 text never contains a space, so the split yields the three parts built in
		// renderControl: certificate id, SAP auth name and repository id.
		String testCert = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(argString[0]));
		string authName = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(argString[1]));
		string repoID = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(argString[2]));
		//Data object to talk to the db
		DataAccess data = new DataAccess(ConfigurationManager.AppSettings["dmsDataSource"]); 
		// Read before the delete, so the certificate record is at hand for RemoveCertificate
		// afterwards.
		ArchiveLinkCertificateInfo certInfo = data.GetCertificate(Convert.ToInt64(testCert)); 
		String deleteStatus = ""; 
		Color color;
		//Catch the delete function problem
		try
		{

			// Removes only this auth name's link to one repository; the certificate itself goes
			// through ALCertificateUtil only when GetAuthIdCount finds no rows left, so deleting
			// one of two repository rows keeps it.
			data.DeleteCertificate(authName, Convert.ToInt64(repoID));
			if (data.GetAuthIdCount(authName) < 1)
			{
				ALCertificateUtil.RemoveCertificate(certInfo);
			}

			dataPanel.Controls.Clear();
			color = System.Drawing.Color.Blue;
			deleteStatus = _delete_success;
			renderControl(deleteStatus, color);
		}
		catch (Exception e)
		{
			color = System.Drawing.Color.Red;
			// This text is shown as the database delete having succeeded but the address-book
			// removal having failed; any other exception, including a repository id that does not
			// convert, gets _delete_Failed.
			if (StringUtils.Contains(e.Message, _addressBook_Exception, StringComparison.InvariantCultureIgnoreCase))
			{
				deleteStatus = "Certificate deleted from database but an error occurred when removing certificate from the addess book.";  
			}
			else
			{
				deleteStatus = _delete_Failed;
			}
			
			dataPanel.Controls.Clear();
			renderControl(deleteStatus, color);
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


	}
}
