/*
 * Modal dialog that lets the user choose the areas an auto-login change should apply to. The
 * constructor localizes the title and web-server box and picks the label text from
 * enableAutoLogin. Clicking OK copies each checkbox into its Modify property, sets the result to
 * OK and closes. If the dialog is closed any other way, every Modify property stays false.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Meldanix.Web.ManagementConsole
{
    public class AutoLoginSettings : Form
    {
        private Label lblAreas;
        private Button btnOK;
        private CheckBox cbWebServer;
        private CheckBox cbDocPop;
        private CheckBox cbPdfPop;
        private CheckBox cbFormPop;
        private CheckBox cbFolderPop;

        public bool ModifyWebServer { get; set; }

        public bool ModifyDocPop { get; set; }

        public bool ModifyPdfPop { get; set; }

        public bool ModifyFormPop { get; set; }

        public bool ModifyFolderPop { get; set; }

        private IContainer components = null;

        public AutoLoginSettings(bool enableAutoLogin)
        {
            InitializeComponent();

            Text = Meldanix.Localization.Strings.GetString("STR_RC_OPTIMIZE_WIN_AUTH");
            cbWebServer.Text = Meldanix.Localization.Strings.GetString("STR_RC_WEB_SERVER");
            // These area names are assigned as literal text, not localized.
            cbDocPop.Text = "DocPop";
            cbPdfPop.Text = "PdfPop";
            cbFormPop.Text = "FormPop";
            cbFolderPop.Text = "FolderPop";

            if (enableAutoLogin)
            {
                lblAreas.Text = Meldanix.Localization.Strings.GetString("STR_RC_AUTO_LOGIN_ENABLED_FOR_AREAS");
            }
            else
            {
                lblAreas.Text = Meldanix.Localization.Strings.GetString("STR_RC_AUTO_LOGIN_DISABLED_FOR_AREAS");
            }
        }

        /// <summary>
        /// The Modify properties are set only here, so callers should read them only after an OK
        /// result.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            ModifyWebServer = cbWebServer.Checked;
            ModifyDocPop = cbDocPop.Checked;
            ModifyPdfPop = cbPdfPop.Checked;
            ModifyFormPop = cbFormPop.Checked;
            ModifyFolderPop = cbFolderPop.Checked;
            DialogResult = DialogResult.OK;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Only the web-server box starts checked. The designer texts set here are replaced by the
        /// constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblAreas = new Label();
            this.btnOK = new Button();
            this.cbWebServer = new CheckBox();
            this.cbDocPop = new CheckBox();
            this.cbPdfPop = new CheckBox();
            this.cbFormPop = new CheckBox();
            this.cbFolderPop = new CheckBox();
            this.SuspendLayout();
            // 
            // lblAreas
            // 
            this.lblAreas.AutoSize = true;
            this.lblAreas.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblAreas.Location = new Point(12, 19);
            this.lblAreas.Name = "lblAreas";
            this.lblAreas.Size = new Size(320, 17);
            this.lblAreas.TabIndex = 0;
            this.lblAreas.Text = "Auto Login will be enabled for the following areas:";
            // 
            // btnOK
            // 
            this.btnOK.Location = new Point(162, 235);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 6;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // cbWebServer
            // 
            this.cbWebServer.AutoSize = true;
            this.cbWebServer.Checked = true;
            this.cbWebServer.CheckState = CheckState.Checked;
            this.cbWebServer.Location = new Point(38, 59);
            this.cbWebServer.Name = "cbWebServer";
            this.cbWebServer.Size = new Size(83, 17);
            this.cbWebServer.TabIndex = 1;
            this.cbWebServer.Text = "Web Server";
            this.cbWebServer.UseVisualStyleBackColor = true;
            // 
            // cbDocPop
            // 
            this.cbDocPop.AutoSize = true;
            this.cbDocPop.Location = new Point(38, 93);
            this.cbDocPop.Name = "cbDocPop";
            this.cbDocPop.Size = new Size(65, 17);
            this.cbDocPop.TabIndex = 2;
            this.cbDocPop.Text = "DocPop";
            this.cbDocPop.UseVisualStyleBackColor = true;
            // 
            // cbPdfPop
            // 
            this.cbPdfPop.AutoSize = true;
            this.cbPdfPop.Location = new Point(38, 127);
            this.cbPdfPop.Name = "cbPdfPop";
            this.cbPdfPop.Size = new Size(61, 17);
            this.cbPdfPop.TabIndex = 3;
            this.cbPdfPop.Text = "PdfPop";
            this.cbPdfPop.UseVisualStyleBackColor = true;
            // 
            // cbFormPop
            // 
            this.cbFormPop.AutoSize = true;
            this.cbFormPop.Location = new Point(38, 161);
            this.cbFormPop.Name = "cbFormPop";
            this.cbFormPop.Size = new Size(68, 17);
            this.cbFormPop.TabIndex = 4;
            this.cbFormPop.Text = "FormPop";
            this.cbFormPop.UseVisualStyleBackColor = true;
            // 
            // cbFolderPop
            // 
            this.cbFolderPop.AutoSize = true;
            this.cbFolderPop.Location = new Point(38, 195);
            this.cbFolderPop.Name = "cbFolderPop";
            this.cbFolderPop.Size = new Size(74, 17);
            this.cbFolderPop.TabIndex = 5;
            this.cbFolderPop.Text = "FolderPop";
            this.cbFolderPop.UseVisualStyleBackColor = true;
            // 
            // AutoLoginSettings
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(400, 265);
            this.Controls.Add(this.cbFolderPop);
            this.Controls.Add(this.cbFormPop);
            this.Controls.Add(this.cbPdfPop);
            this.Controls.Add(this.cbDocPop);
            this.Controls.Add(this.cbWebServer);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lblAreas);
            this.Name = "AutoLoginSettings";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Optimize for Windows Authentication";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
