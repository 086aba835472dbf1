/*
 * Dialog that reports a created application. The constructor replaces the designer's placeholder
 * texts with localized strings and puts the given path and url into two link labels. When url is
 * null, it hides the URL row. Clicking either link marks it visited and passes that link's text to
 * Process.Start. OK closes the form, and because it is the AcceptButton, Enter does the same.
 */
using System;
using System.Windows.Forms;

namespace Meldanix.Web.ManagementConsole
{
    public class CopyAppSuccess : System.Windows.Forms.Form
    {
        System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.Label lblPath;
        private System.Windows.Forms.Label lblUrl;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.LinkLabel urlLink;
        private System.Windows.Forms.LinkLabel pathLink;

        public CopyAppSuccess(string name, string path, string url)
        {
            InitializeComponent();

            // localization
            this.Text = Localize.GetString("STR_RC_APPCREATED");
            btnOK.Text = Localize.GetString("STR_RC_OK");
            // name is passed to Localize.GetString together with the key.
            lblInfo.Text = Localize.GetString("STR_RC_SUCCESSFULLY_CREATED_IIS_APP", name);
            lblPath.Text = Localize.GetString("STR_RC_HARD_DRIVE_PATH");
            pathLink.Text = path;
            // Only null hides the URL row: an empty string still shows the label, with empty link
            // text.
            if (url != null)
            {
                lblUrl.Text = Localize.GetString("STR_RC_BROWSERURL");
                urlLink.Text = url;
            }
            else
            {
                lblUrl.Visible = false;
                urlLink.Visible = false;
            }
            // end localization
        }
        
        private void btnOK_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// pathLink.Text is the only record of the path, so whatever text the link shows is what
        /// gets launched; an exception from Process.Start is not caught here and leaves the click
        /// handler.
        /// </summary>
        private void pathLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            pathLink.LinkVisited = true;
            System.Diagnostics.Process.Start(pathLink.Text);
        }

        /// <summary>
        /// Handles clicks on urlLink and launches its text the same way the path link does.
        /// </summary>
        private void lblLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            urlLink.LinkVisited = true;
            System.Diagnostics.Process.Start(urlLink.Text);
        }


        #region Code: Boilerplate

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblInfo = new System.Windows.Forms.Label();
            this.lblPath = new System.Windows.Forms.Label();
            this.lblUrl = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.urlLink = new System.Windows.Forms.LinkLabel();
            this.pathLink = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // lblInfo
            // 
            this.lblInfo.Location = new System.Drawing.Point(12, 9);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(350, 53);
            this.lblInfo.TabIndex = 0;
            this.lblInfo.Text = "Application [NAME] has been successfully created in IIS. The web.config file will" +
                " now be opened for editing.";
            // 
            // lblPath
            // 
            this.lblPath.Location = new System.Drawing.Point(12, 73);
            this.lblPath.Name = "lblPath";
            this.lblPath.Size = new System.Drawing.Size(50, 22);
            this.lblPath.TabIndex = 1;
            this.lblPath.Text = "Path:";
            // 
            // lblUrl
            // 
            this.lblUrl.Location = new System.Drawing.Point(12, 104);
            this.lblUrl.Name = "lblUrl";
            this.lblUrl.Size = new System.Drawing.Size(50, 22);
            this.lblUrl.TabIndex = 2;
            this.lblUrl.Text = "URL:";
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(160, 138);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(66, 23);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // urlLink
            // 
            this.urlLink.AutoSize = true;
            this.urlLink.Location = new System.Drawing.Point(68, 104);
            this.urlLink.Name = "urlLink";
            this.urlLink.Size = new System.Drawing.Size(55, 13);
            this.urlLink.TabIndex = 2;
            this.urlLink.TabStop = true;
            this.urlLink.Text = "linkLabel1";
            this.urlLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblLink_LinkClicked);
            // 
            // pathLink
            // 
            this.pathLink.AutoSize = true;
            this.pathLink.Location = new System.Drawing.Point(68, 73);
            this.pathLink.Name = "pathLink";
            this.pathLink.Size = new System.Drawing.Size(55, 13);
            this.pathLink.TabIndex = 1;
            this.pathLink.TabStop = true;
            this.pathLink.Text = "linkLabel1";
            this.pathLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.pathLink_LinkClicked);
            // 
            // CopyAppSuccess
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(370, 167);
            this.Controls.Add(this.pathLink);
            this.Controls.Add(this.urlLink);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lblUrl);
            this.Controls.Add(this.lblPath);
            this.Controls.Add(this.lblInfo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DuplicationSuccess";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Application Created";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
