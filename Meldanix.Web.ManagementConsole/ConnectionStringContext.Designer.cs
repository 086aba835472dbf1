namespace Meldanix.Web.ManagementConsole
{
    partial class ConnectionStringContext
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnectionStringContext));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.configurationFilePathToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.closeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ContextTabControl = new System.Windows.Forms.TabControl();
            this.optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.encryptConnectionStringsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.populateUserToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
			this.optionsToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(826, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveToolStripMenuItem,
			this.configurationFilePathToolStripMenuItem,
			this.closeToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem.Text = "File";
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
            this.saveToolStripMenuItem.Size = new System.Drawing.Size(245, 22);
            this.saveToolStripMenuItem.Text = "Save";
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // configurationFilePathToolStripMenuItem
            // 
            this.configurationFilePathToolStripMenuItem.Name = "configurationFilePathToolStripMenuItem";
            this.configurationFilePathToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F)));
            this.configurationFilePathToolStripMenuItem.Size = new System.Drawing.Size(245, 22);
            this.configurationFilePathToolStripMenuItem.Text = "Configuration File Path...";
            this.configurationFilePathToolStripMenuItem.Click += new System.EventHandler(this.configurationFilePathToolStripMenuItem_Click);
            // 
            // closeToolStripMenuItem
            // 
            this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
            this.closeToolStripMenuItem.Size = new System.Drawing.Size(245, 22);
            this.closeToolStripMenuItem.Text = "Close";
            this.closeToolStripMenuItem.Click += new System.EventHandler(this.closeToolStripMenuItem_Click);
            // 
            // ContextTabControl
            // 
            this.ContextTabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ContextTabControl.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ContextTabControl.Location = new System.Drawing.Point(0, 31);
            this.ContextTabControl.Name = "ContextTabControl";
            this.ContextTabControl.Padding = new System.Drawing.Point(10, 3);
            this.ContextTabControl.SelectedIndex = 0;
            this.ContextTabControl.Size = new System.Drawing.Size(826, 607);
            this.ContextTabControl.TabIndex = 1;
            // 
            // optionsToolStripMenuItem
            // 
            this.optionsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.encryptConnectionStringsToolStripMenuItem,
            this.populateUserToolStripMenuItem});
            this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
            this.optionsToolStripMenuItem.Size = new System.Drawing.Size(61, 20);
            this.optionsToolStripMenuItem.Text = "Options";
            // 
            // encryptConnectionStringsToolStripMenuItem
            // 
            this.encryptConnectionStringsToolStripMenuItem.Checked = true;
            this.encryptConnectionStringsToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.encryptConnectionStringsToolStripMenuItem.Name = "encryptConnectionStringsToolStripMenuItem";
            this.encryptConnectionStringsToolStripMenuItem.Size = new System.Drawing.Size(267, 22);
            this.encryptConnectionStringsToolStripMenuItem.Text = "Encrypt Connection Strings";
            this.encryptConnectionStringsToolStripMenuItem.Click += new System.EventHandler(this.encryptConnectionStringsToolStripMenuItem_Click);
            // 
            // populateUserToolStripMenuItem
            // 
            this.populateUserToolStripMenuItem.Name = "populateUserToolStripMenuItem";
            this.populateUserToolStripMenuItem.Size = new System.Drawing.Size(267, 22);
            this.populateUserToolStripMenuItem.Text = "Populate Read-Only User";
            this.populateUserToolStripMenuItem.Click += new System.EventHandler(this.populateUserToolStripMenuItem_Click);
            // 
            // ConnectionStringContext
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(826, 625);
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.ContextTabControl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConnectionStringContext";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.connectionStringContext_FormClosing);
            this.Load += new System.EventHandler(this.On_Load);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem closeToolStripMenuItem;
        private System.Windows.Forms.TabControl ContextTabControl;
        private System.Windows.Forms.ToolStripMenuItem configurationFilePathToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem optionsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem encryptConnectionStringsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem populateUserToolStripMenuItem;
    }
}
