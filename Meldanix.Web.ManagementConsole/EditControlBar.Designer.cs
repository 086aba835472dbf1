namespace Meldanix.Web.ManagementConsole
{
    partial class EditControlBar
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblEditContexts;
        private System.Windows.Forms.ComboBox lstControlBars;
        private System.Windows.Forms.TextBox txtPath;
        private System.Windows.Forms.TextBox txtDisplayName;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Label lblPath;
        private System.Windows.Forms.Label lblDisplayName;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.HelpProvider helpProvider1;
        private System.Windows.Forms.Button btnBrowse;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditControlBar));
            this.lblEditContexts = new System.Windows.Forms.Label();
            this.lstControlBars = new System.Windows.Forms.ComboBox();
            this.txtPath = new System.Windows.Forms.TextBox();
            this.txtDisplayName = new System.Windows.Forms.TextBox();
            this.txtName = new System.Windows.Forms.TextBox();
            this.lblPath = new System.Windows.Forms.Label();
            this.lblDisplayName = new System.Windows.Forms.Label();
            this.lblName = new System.Windows.Forms.Label();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.helpProvider1 = new System.Windows.Forms.HelpProvider();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblEditContexts
            // 
            this.lblEditContexts.AutoSize = true;
            this.lblEditContexts.Location = new System.Drawing.Point(118, 9);
            this.lblEditContexts.Name = "lblEditContexts";
            this.lblEditContexts.Size = new System.Drawing.Size(98, 13);
            this.lblEditContexts.TabIndex = 23;
            this.lblEditContexts.Text = "Choose Control Bar";
            // 
            // lstControlBars
            // 
            this.lstControlBars.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.lstControlBars.FormattingEnabled = true;
            this.lstControlBars.Location = new System.Drawing.Point(121, 35);
            this.lstControlBars.Name = "lstControlBars";
            this.lstControlBars.Size = new System.Drawing.Size(281, 21);
            this.lstControlBars.TabIndex = 0;
            // 
            // txtPath
            // 
            this.helpProvider1.SetHelpString(this.txtPath, "Path to the control bar");
            this.txtPath.Location = new System.Drawing.Point(121, 144);
            this.txtPath.Name = "txtPath";
            this.helpProvider1.SetShowHelp(this.txtPath, true);
            this.txtPath.Size = new System.Drawing.Size(281, 20);
            this.txtPath.TabIndex = 3;
            // 
            // txtDisplayName
            // 
            this.helpProvider1.SetHelpString(this.txtDisplayName, "Display name of the control bar");
            this.txtDisplayName.Location = new System.Drawing.Point(121, 106);
            this.txtDisplayName.Name = "txtDisplayName";
            this.helpProvider1.SetShowHelp(this.txtDisplayName, true);
            this.txtDisplayName.Size = new System.Drawing.Size(281, 20);
            this.txtDisplayName.TabIndex = 2;
            // 
            // txtName
            // 
            this.helpProvider1.SetHelpString(this.txtName, "Name of the control bar");
            this.txtName.Location = new System.Drawing.Point(121, 71);
            this.txtName.Name = "txtName";
            this.helpProvider1.SetShowHelp(this.txtName, true);
            this.txtName.Size = new System.Drawing.Size(281, 20);
            this.txtName.TabIndex = 1;
            // 
            // lblPath
            // 
            this.lblPath.AutoSize = true;
            this.helpProvider1.SetHelpString(this.lblPath, "Path to the control bar");
            this.lblPath.Location = new System.Drawing.Point(14, 144);
            this.lblPath.Name = "lblPath";
            this.helpProvider1.SetShowHelp(this.lblPath, true);
            this.lblPath.Size = new System.Drawing.Size(29, 13);
            this.lblPath.TabIndex = 30;
            this.lblPath.Text = "Path";
            // 
            // lblDisplayName
            // 
            this.lblDisplayName.AutoSize = true;
            this.helpProvider1.SetHelpString(this.lblDisplayName, "Display name of the control bar");
            this.lblDisplayName.Location = new System.Drawing.Point(14, 106);
            this.lblDisplayName.Name = "lblDisplayName";
            this.helpProvider1.SetShowHelp(this.lblDisplayName, true);
            this.lblDisplayName.Size = new System.Drawing.Size(72, 13);
            this.lblDisplayName.TabIndex = 28;
            this.lblDisplayName.Text = "Display Name";
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.helpProvider1.SetHelpString(this.lblName, "Name of the control bar");
            this.lblName.Location = new System.Drawing.Point(14, 71);
            this.lblName.Name = "lblName";
            this.helpProvider1.SetShowHelp(this.lblName, true);
            this.lblName.Size = new System.Drawing.Size(35, 13);
            this.lblName.TabIndex = 26;
            this.lblName.Text = "Name";
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(121, 204);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 7;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(327, 204);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 8;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new System.Drawing.Point(408, 142);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(91, 23);
            this.btnBrowse.TabIndex = 4;
            this.btnBrowse.Text = "Browse";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnPathBrowse_Click);
            // 
            // EditControlBar
            // 
            this.AcceptButton = this.btnSave;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(519, 238);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.txtPath);
            this.Controls.Add(this.txtDisplayName);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblPath);
            this.Controls.Add(this.lblDisplayName);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.lblEditContexts);
            this.Controls.Add(this.lstControlBars);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditControlBar";
            this.Text = "Edit Control Bars";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
