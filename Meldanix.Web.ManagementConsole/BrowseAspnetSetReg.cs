/*
 * Dialog that asks for the path to aspnet_setreg.exe. The constructor localizes all text after the
 * controls exist. Browse copies a chosen file into the text box, and OK checks it before storing
 * it in FilePath. Cancel closes through its DialogResult and leaves FilePath unchanged, empty by
 * default.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Meldanix.Web.ManagementConsole
{
    public class BrowseAspnetSetReg : Form
    {
        private Label lblNotFound1;
        private TextBox txtPath;
        private Label lblPath;
        private Button btnBrowse;
        private Button btnOK;
        private Button btnCancel;
        private Label lblNotFound2;

        public string FilePath
        {
            get { return _filePath; }
            set { _filePath = value; }
        }

        private string _filePath = string.Empty;

        private IContainer components = null;

        public BrowseAspnetSetReg()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because the controls it sets text on are created
            // there.
            Translate_Strings();
        }

        private void Translate_Strings()
        {
            Text = Localize.GetString("STR_RC_BROWSE");
            btnOK.Text = Localize.GetString("STR_RC_OK");
            btnCancel.Text = Localize.GetString("STR_RC_CANCEL");
            btnBrowse.Text = Localize.GetString("STR_RC_BROWSE");
            lblPath.Text = Localize.GetString("STR_RC_FILEPATH_ASPNET_SETREG");
            lblNotFound1.Text = Localize.GetString("STR_RC_ASPNET_SETREG_NOT_FOUND");
            lblNotFound2.Text = Localize.GetString("STR_RC_ENTER_FILEPATH_TO_ASPNETSETREG");
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Both tests must pass. Contains is case-sensitive, so a path ending in
            // "ASPNET_SETREG.EXE" is rejected even if the file exists. On failure an error box is
            // shown and the dialog stays open.
            if (txtPath.Text.Contains("aspnet_setreg.exe") && File.Exists(txtPath.Text))
            {
                FilePath = txtPath.Text;
                DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                MessageBox.Show(Localize.GetString("STR_RC_ASPNET_SETREG_NOT_FOUND_ENTER_VALID_FILE_PATH"),
                    Localize.GetString("STR_RC_INVALIDFILEPATH"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (var dialog = new OpenFileDialog())
            {
                // No filter is set, so any file can be picked; the choice is checked only when OK
                // is clicked.
                dialog.DefaultExt = "exe";
                dialog.InitialDirectory = AppDomain.CurrentDomain.BaseDirectory;
                var result = dialog.ShowDialog();
                if (result == DialogResult.OK)
                {
                    txtPath.Text = dialog.FileName;
                }
            }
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
        /// AcceptButton makes Enter run the OK check, and CancelButton makes Escape close the
        /// dialog with Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(BrowseAspnetSetReg));
            this.lblNotFound1 = new Label();
            this.txtPath = new TextBox();
            this.lblPath = new Label();
            this.btnBrowse = new Button();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.lblNotFound2 = new Label();
            this.SuspendLayout();
            // 
            // lblNotFound1
            // 
            this.lblNotFound1.AutoSize = true;
            this.lblNotFound1.Location = new Point(12, 18);
            this.lblNotFound1.Name = "lblNotFound1";
            this.lblNotFound1.Size = new Size(237, 13);
            this.lblNotFound1.TabIndex = 0;
            this.lblNotFound1.Text = "The ASPNET_SETREG tool could not be found.\r\n";
            // 
            // txtPath
            // 
            this.txtPath.Location = new Point(15, 106);
            this.txtPath.Name = "txtPath";
            this.txtPath.Size = new Size(400, 20);
            this.txtPath.TabIndex = 1;
            // 
            // lblPath
            // 
            this.lblPath.AutoSize = true;
            this.lblPath.Location = new Point(12, 90);
            this.lblPath.Name = "lblPath";
            this.lblPath.Size = new Size(150, 13);
            this.lblPath.TabIndex = 2;
            this.lblPath.Text = "File Path to aspnet_setreg.exe";
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new Point(15, 132);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new Size(75, 23);
            this.btnBrowse.TabIndex = 3;
            this.btnBrowse.Text = "&Browse";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new EventHandler(this.btnBrowse_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new Point(232, 177);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(340, 177);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // lblNotFound2
            // 
            this.lblNotFound2.AutoSize = true;
            this.lblNotFound2.Location = new Point(12, 43);
            this.lblNotFound2.Name = "lblNotFound2";
            this.lblNotFound2.Size = new Size(406, 13);
            this.lblNotFound2.TabIndex = 6;
            this.lblNotFound2.Text = "Please enter the file path below or click the Browse button to find aspnet_setreg.exe.";
            // 
            // BrowseAspnetSetReg
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(431, 208);
            this.Controls.Add(this.lblNotFound2);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.lblPath);
            this.Controls.Add(this.txtPath);
            this.Controls.Add(this.lblNotFound1);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Name = "BrowseAspnetSetReg";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Browse";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
