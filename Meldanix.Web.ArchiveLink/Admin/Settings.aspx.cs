/*
 * Edits the ArchiveLink settings held in the DataAccess.ConfigInfo object. The first load copies
 * each setting into its box. Every load then adds a masked value attribute to each password box
 * that holds text. UpdateServer writes the boxes back into that config object, keeps a stored
 * password when its box is empty or still shows the mask, creates missing BIC folders, saves
 * through UpdateConfigurationInfo and sets m_saved. btnSave_Click reads that flag to choose its
 * message, so a save is reported as failed unless UpdateServer has set the flag earlier in the
 * same request.
 */
using System;
using System.Configuration;
using Meldanix.Web.ArchiveLink.Authentication;
using System.Web.UI;
using Meldanix.SAPIntegration.Common.Data;
using System.Drawing;
using System.IO;
using Meldanix.SAPIntegration.Common;
using Meldanix.Applications.Web.Utilities;
using Meldanix.Applications.Web.Security;
using Meldanix.Core;
using Meldanix.Services;
using Meldanix.Core.Configuration;
using Meldanix.Logging.Legacy;

namespace Meldanix.Web.ArchiveLink.Admin
{
    public class Settings : ArchiveLinkUIPage
    {
        protected System.Web.UI.WebControls.TextBox txtDatasource;
        protected System.Web.UI.WebControls.TextBox txtUsername;
        protected System.Web.UI.WebControls.TextBox txtPassword;
        protected System.Web.UI.WebControls.TextBox txtCertificatePath;
        protected System.Web.UI.WebControls.TextBox txtDefaultFileType;
        protected System.Web.UI.WebControls.TextBox txtDefaultProtection;
        protected System.Web.UI.WebControls.TextBox txtDestination;
        protected System.Web.UI.WebControls.TextBox txtClient;
        protected System.Web.UI.WebControls.TextBox txtBcUsername;
        protected System.Web.UI.WebControls.TextBox txtBcPassword;
        protected System.Web.UI.WebControls.TextBox txtLanguage;
        protected System.Web.UI.WebControls.TextBox txtHostname;
        protected System.Web.UI.WebControls.TextBox txtSystem;
        protected System.Web.UI.WebControls.TextBox txtGatewayHost;
        protected System.Web.UI.WebControls.TextBox txtGatewayService;
        protected System.Web.UI.WebControls.TextBox txtCertificatePassword;
        protected System.Web.UI.WebControls.TextBox txtPollingPeriod;
        protected System.Web.UI.WebControls.TextBox txtBICPollingPeriod;
        protected System.Web.UI.WebControls.TextBox txtProcessedPath;
        protected System.Web.UI.WebControls.TextBox txtProcessingPath;
        protected System.Web.UI.WebControls.CheckBox cxbEnableTracking;
        protected System.Web.UI.WebControls.TextBox txtSenderID;
        protected System.Web.UI.WebControls.Button btnSave;
        protected System.Web.UI.WebControls.Button Button1;
        protected System.Web.UI.WebControls.Label lblTestConnection;
        protected System.Web.UI.WebControls.TextBox txtAddressBookLocation;
        protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator1;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator4;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator5;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator6;
        protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator7;
        protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator8;
        protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator9;
        protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator10;
        protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator11;
        protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator12;
        protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator13;
        protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator14;
        protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator15;
        protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator16;
        protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator17;
        protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator18;

        /// <summary>
        /// A new page instance starts each request with this false. UpdateServer sets it, and
        /// btnSave_Click reads it and resets it.
        /// </summary>
        protected bool m_saved;
        /// <summary>
        /// Sixteen asterisks shown in place of a stored password. UpdateServer treats a posted
        /// value equal to this as "unchanged".
        /// </summary>
        protected string maskPasswd = "****************";

        private void Page_Load(object sender, System.EventArgs e)
        {
            RenderControl("", Color.Blue);
        }
        private void RenderControl(string message, Color Color)
        {
            // Only the first request fills the boxes from configuration; on postbacks the posted
            // values stay.
            if (!Page.IsPostBack)
            {
                DataAccess MyDataAccess = new DataAccess(System.Configuration.ConfigurationManager.AppSettings["dmsDataSource"]);
            
                m_saved = false;
        
                //
                // pull the data from the config file.
                //

                SAPConfigInfo Config = DataAccess.ConfigInfo;

            // Boxes and configuration keys are paired one to one here, and the same pairs are
            // written back in UpdateServer.
            txtDatasource.Text = Config["datasource"];
            txtUsername.Text = Config["username"];
            //
            //  Masking password with Asterisk
            //
            txtPassword.Text = Config["password"];
            txtAddressBookLocation.Text = Config["pbaLocation"];
            txtCertificatePath.Text = Config["certificatePath"];
            txtDefaultFileType.Text = Config["defaultFileType"];
            txtDefaultProtection.Text = Config["defaultProtection"];
            // The certificate password box reads the pbaPassword key and is masked below like the
            // main password.
            txtCertificatePassword.Text = Config["pbaPassword"];
            
            // The polling period box uses the key BapiPoolingPeriod both here and when saving.
            txtPollingPeriod.Text = Config["BapiPoolingPeriod"];

            txtBICPollingPeriod.Text = Config["bicPollingPeriod"];
            txtProcessingPath.Text = Config["bicPath"];
            txtProcessedPath.Text = Config["bicProcessedPath"];
            // Only the exact string "1" checks the box; any other value, including a missing one,
            // leaves it clear.
            if (Config["bicTrackHistory"] == "1")
                cxbEnableTracking.Checked = true;
            else
                cxbEnableTracking.Checked = false;
             }
            
            // Runs on every load. Whenever the box holds text, a value attribute carrying the mask
            // is added to its rendered attributes.
            if (txtPassword.Text != "")
            {
                txtPassword.Attributes.Add("value", maskPasswd);
            }

            if (txtCertificatePassword.Text != "")
            {
                txtCertificatePassword.Attributes.Add("value", maskPasswd);
            }
        }
        protected void UpdateServer(object Source, EventArgs EventArgs)
        {
            // the sanitization problem is this and string replace. there are particular modifications (like unicode)
            //   tthat are absolutely valid strings that would cause a false positive. you can't sanitize inside this
            //   function cause the client side already violated and will thorw an error on page rendering
            
            if(Page.IsPostBack && Page.IsValid)
            {
                m_saved = false;

                if(Page.IsValid)
                {
                    SAPConfigInfo Config = DataAccess.ConfigInfo;

                    Config["datasource"] = txtDatasource.Text;
                    Config["username"] = txtUsername.Text;

                    Config["pbaLocation"] = txtAddressBookLocation.Text;
                    Config["certificatePath"] = txtCertificatePath.Text;
                    Config["defaultFileType"] = txtDefaultFileType.Text;
                    Config["defaultProtection"] = txtDefaultProtection.Text;
                    // An empty box or one still holding the mask keeps the stored certificate
                    // password, so saving without retyping never overwrites it with asterisks.
                    if (txtCertificatePassword.Text != "" && txtCertificatePassword.Text != maskPasswd)
                    {
                        Config["pbaPassword"] = txtCertificatePassword.Text;
                    }

                    // The same rule protects the main password.
                    if (txtPassword.Text != "" && txtPassword.Text != maskPasswd)
                    {
                        Config["password"] = txtPassword.Text;
                    }
                                     
                    Config["BapiPoolingPeriod"] = txtPollingPeriod.Text;
                    Config["bicPollingPeriod"] = txtBICPollingPeriod.Text;
                    //
                    // Creating directory for storing BIC Files if directory does not exist
                    //

                    
                    string bicPathTemp = txtProcessingPath.Text;
                    string bicProcessedPathTemp = txtProcessedPath.Text;

                    // Both BIC folders are created if missing before their paths are stored. If
                    // CreateDirectory throws, for example on an invalid or inaccessible path, the
                    // save stops before UpdateConfigurationInfo and m_saved stays false.
                    if (!Directory.Exists(bicPathTemp))
                    {
                        Directory.CreateDirectory(bicPathTemp);
                    }

                    if (!Directory.Exists(bicProcessedPathTemp))
                    {
                        Directory.CreateDirectory(bicProcessedPathTemp);
                    }
                    Config["bicPath"] = bicPathTemp;
                    Config["bicProcessedPath"] = bicProcessedPathTemp;

                    // Stored as "1" or "0", the same values that RenderControl tests when loading.
                    if (cxbEnableTracking.Checked)
                    {
                        Config["bicTrackHistory"] = "1";
                    }
                    else
                    {
                        Config["bicTrackHistory"] = "0";
                    }

                    // The updated config is persisted through a DataAccess built from the
                    // dmsDataSource app setting.
                    DataAccess da = new DataAccess(System.Configuration.ConfigurationManager.
                        AppSettings["dmsDataSource"]);

                    da.UpdateConfigurationInfo(Config);
                    // Set only after the save call returns, so btnSave_Click reports success only
                    // for a completed save.
                    m_saved = true;
                }
            } 
            else
            {
                if (!Page.IsValid)
                {
                    // Clears the flag when validation failed, so the message reports a failed
                    // save.
                    m_saved = false;
                }
            }
        }
        
        protected override void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }
        
        /// <summary>
        /// Wires the save button and the load handler in code.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            this.Load += new System.EventHandler(this.Page_Load);

        }

        /// <summary>
        /// Reports UpdateServer's outcome in a VBScript MsgBox run at startup, using vbInformation
        /// for success and vbExclamation for failure.
        /// </summary>
        private void btnSave_Click(object sender, System.EventArgs e)
        {
            string message = "Application Settings Saved.";
            string icon = "vbInformation";
            if (!m_saved)
            {
                message = "Failed to Save Application Settings.";
                icon = "vbExclamation";
            }
            String script = "<script language=VBScript>"
                        + "call MsgBox(\"" + message + "\", vbOKOnly + " + icon
                        + ", \"Data Saved Status\")" + "</script>";
            // The fixed key "clientScript" keeps the script from being registered twice in one
            // response.
            if (!ClientScript.IsStartupScriptRegistered("clientScript"))
            {
                ClientScript.RegisterStartupScript(this.GetType(), "clientScript", script);
            }
            // Reset so a later request does not reuse this outcome.
            m_saved = false;
        }
    }
}
