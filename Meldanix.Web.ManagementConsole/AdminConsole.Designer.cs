namespace Meldanix.Web.ManagementConsole
{
    partial class AdminConsole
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
            if (disposing)
            {
                if (this.assembly != null)
                {
                    this.assembly.Dispose();
                }

                if (components != null)
                {
                    components.Dispose();
                }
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdminConsole));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.saveMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.changeVirtualDirectoriesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.importToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.undoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.diaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewDiagnosticsSettingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.identityProviderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.configureTenantsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.navigationPanelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewContextsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.connectionStringsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewContextToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyAppToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.impersonationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsInstallToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.eventLogToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.performanceCountersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.installMeldanixLocalesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.enableWindowsAuthenticationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.configureForADFSToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.adminMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.addKeyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeKeyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editKeyTypeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.changeCategoriesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.updateSchemaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.updateVersionNumbersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.helpProvider1 = new System.Windows.Forms.HelpProvider();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.changeVirtualDirectoriesToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.saveToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.importToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.exportToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.UndoToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.DiagnosticsToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.ContextToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.helpToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.ConfigureTenantsToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.TrustedCertificatesToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.ReqKeywordsToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.ThemeToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.menuStrip1.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileMenu,
            this.editToolStripMenuItem,
            this.diaToolStripMenuItem,
            this.identityProviderToolStripMenuItem,
            this.navigationPanelToolStripMenuItem,
            this.connectionStringsToolStripMenuItem,
            this.toolToolStripMenuItem,
            this.adminMenu,
            this.helpMenu});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Padding = new System.Windows.Forms.Padding(7, 2, 0, 2);
            this.menuStrip1.Size = new System.Drawing.Size(1284, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileMenu
            // 
            this.fileMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveMenu,
            this.changeVirtualDirectoriesToolStripMenuItem,
            this.toolStripSeparator1,
            this.importToolStripMenuItem,
            this.exportToolStripMenuItem,
            this.toolStripSeparator3,
            this.exitToolStripMenuItem});
            this.fileMenu.Name = "fileMenu";
            this.fileMenu.Size = new System.Drawing.Size(37, 20);
            this.fileMenu.Text = "&File";
            // 
            // saveMenu
            // 
            this.saveMenu.Image = ((System.Drawing.Image)(resources.GetObject("saveMenu.Image")));
            this.saveMenu.Name = "saveMenu";
            this.saveMenu.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S;
            this.saveMenu.Size = new System.Drawing.Size(211, 22);
            this.saveMenu.Text = "Save";
            this.saveMenu.Click += new System.EventHandler(this.saveMenu_Click);
            // 
            // changeVirtualDirectoriesToolStripMenuItem
            // 
            this.changeVirtualDirectoriesToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("changeVirtualDirectoriesToolStripMenuItem.Image")));
            this.changeVirtualDirectoriesToolStripMenuItem.Name = "changeVirtualDirectoriesToolStripMenuItem";
            this.changeVirtualDirectoriesToolStripMenuItem.Size = new System.Drawing.Size(211, 22);
            this.changeVirtualDirectoriesToolStripMenuItem.Text = "Change Virtual Directories";
            this.changeVirtualDirectoriesToolStripMenuItem.Click += new System.EventHandler(this.changeVirtualDirectories_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(208, 6);
            // 
            // importToolStripMenuItem
            // 
            this.importToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("importToolStripMenuItem.Image")));
            this.importToolStripMenuItem.Name = "importToolStripMenuItem";
            this.importToolStripMenuItem.Size = new System.Drawing.Size(211, 22);
            this.importToolStripMenuItem.Text = "Import";
            this.importToolStripMenuItem.Click += new System.EventHandler(this.importMenu_Click);
            // 
            // exportToolStripMenuItem
            // 
            this.exportToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("exportToolStripMenuItem.Image")));
            this.exportToolStripMenuItem.Name = "exportToolStripMenuItem";
            this.exportToolStripMenuItem.Size = new System.Drawing.Size(211, 22);
            this.exportToolStripMenuItem.Text = "Export";
            this.exportToolStripMenuItem.Click += new System.EventHandler(this.exportMenu_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(208, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(211, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // editToolStripMenuItem
            // 
            this.editToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.undoToolStripMenuItem});
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            this.editToolStripMenuItem.Size = new System.Drawing.Size(39, 20);
            this.editToolStripMenuItem.Text = "&Edit";
            // 
            // undoToolStripMenuItem
            // 
            this.undoToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("undoToolStripMenuItem.Image")));
            this.undoToolStripMenuItem.Name = "undoToolStripMenuItem";
            this.undoToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Z;
            this.undoToolStripMenuItem.Size = new System.Drawing.Size(144, 22);
            this.undoToolStripMenuItem.Text = "Undo";
            this.undoToolStripMenuItem.Click += new System.EventHandler(this.undoMenu_Click);
            // 
            // diaToolStripMenuItem
            // 
            this.diaToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.viewDiagnosticsSettingsToolStripMenuItem});
            this.diaToolStripMenuItem.Name = "diaToolStripMenuItem";
            this.diaToolStripMenuItem.Size = new System.Drawing.Size(80, 20);
            this.diaToolStripMenuItem.Text = "&Diagnostics";
            // 
            // viewDiagnosticsSettingsToolStripMenuItem
            // 
            this.viewDiagnosticsSettingsToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("viewDiagnosticsSettingsToolStripMenuItem.Image")));
            this.viewDiagnosticsSettingsToolStripMenuItem.Name = "viewDiagnosticsSettingsToolStripMenuItem";
            this.viewDiagnosticsSettingsToolStripMenuItem.Size = new System.Drawing.Size(208, 22);
            this.viewDiagnosticsSettingsToolStripMenuItem.Text = "View Diagnostics Settings";
            this.viewDiagnosticsSettingsToolStripMenuItem.Click += new System.EventHandler(this.viewDiagnosticsToolStripMenuItem_Click);
            // 
            // identityProviderToolStripMenuItem
            // 
            this.identityProviderToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.configureTenantsToolStripMenuItem});
            this.identityProviderToolStripMenuItem.Name = "identityProviderToolStripMenuItem";
            this.identityProviderToolStripMenuItem.Size = new System.Drawing.Size(106, 20);
            this.identityProviderToolStripMenuItem.Text = "&Identity Provider";
            this.identityProviderToolStripMenuItem.Visible = false;
            // 
            // configureTenantsToolStripMenuItem
            // 
            this.configureTenantsToolStripMenuItem.Name = "configureTenantsToolStripMenuItem";
            this.configureTenantsToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.configureTenantsToolStripMenuItem.Text = "Configure Tenants";
            this.configureTenantsToolStripMenuItem.Click += new System.EventHandler(this.ConfigureTenantsToolStripButton_Click);
            // 
            // navigationPanelToolStripMenuItem
            // 
            this.navigationPanelToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.viewContextsToolStripMenuItem});
            this.navigationPanelToolStripMenuItem.Name = "navigationPanelToolStripMenuItem";
            this.navigationPanelToolStripMenuItem.Size = new System.Drawing.Size(109, 20);
            this.navigationPanelToolStripMenuItem.Text = "&Navigation Panel";
            // 
            // viewContextsToolStripMenuItem
            // 
            this.viewContextsToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("viewContextsToolStripMenuItem.Image")));
            this.viewContextsToolStripMenuItem.Name = "viewContextsToolStripMenuItem";
            this.viewContextsToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
            this.viewContextsToolStripMenuItem.Text = "View Contexts";
            this.viewContextsToolStripMenuItem.Click += new System.EventHandler(this.contextToolStripMenuItem_Click);
            // 
            // connectionStringsToolStripMenuItem
            // 
            this.connectionStringsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.viewContextToolStripMenuItem});
            this.connectionStringsToolStripMenuItem.Name = "connectionStringsToolStripMenuItem";
            this.connectionStringsToolStripMenuItem.Size = new System.Drawing.Size(120, 20);
            this.connectionStringsToolStripMenuItem.Text = "&Connection Strings";
            // 
            // viewContextToolStripMenuItem
            // 
            this.viewContextToolStripMenuItem.Name = "viewContextToolStripMenuItem";
            this.viewContextToolStripMenuItem.Size = new System.Drawing.Size(143, 22);
            this.viewContextToolStripMenuItem.Text = "View Context";
            this.viewContextToolStripMenuItem.Click += new System.EventHandler(this.viewContextToolStripMenuItem_Click);
            // 
            // toolToolStripMenuItem
            // 
            this.toolToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyAppToolStripMenuItem,
            this.impersonationToolStripMenuItem,
            this.toolsInstallToolStripMenuItem,
            this.enableWindowsAuthenticationToolStripMenuItem,
            this.configureForADFSToolStripMenuItem});
            this.toolToolStripMenuItem.Name = "toolToolStripMenuItem";
            this.toolToolStripMenuItem.Size = new System.Drawing.Size(48, 20);
            this.toolToolStripMenuItem.Text = "&Tools";
            // 
            // copyAppToolStripMenuItem
            // 
            this.copyAppToolStripMenuItem.Name = "copyAppToolStripMenuItem";
            this.copyAppToolStripMenuItem.Size = new System.Drawing.Size(274, 22);
            this.copyAppToolStripMenuItem.Text = "Copy Application";
            this.copyAppToolStripMenuItem.Click += new System.EventHandler(this.copyAppToolStripMenuItem_Click);
            // 
            // impersonationToolStripMenuItem
            // 
            this.impersonationToolStripMenuItem.Name = "impersonationToolStripMenuItem";
            this.impersonationToolStripMenuItem.Size = new System.Drawing.Size(274, 22);
            this.impersonationToolStripMenuItem.Text = "Impersonation";
            this.impersonationToolStripMenuItem.Click += new System.EventHandler(this.impersonationToolStripMenuItem_Click);
            // 
            // toolsInstallToolStripMenuItem
            // 
            this.toolsInstallToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.eventLogToolStripMenuItem,
            this.performanceCountersToolStripMenuItem,
            this.installMeldanixLocalesToolStripMenuItem});
            this.toolsInstallToolStripMenuItem.Name = "toolsInstallToolStripMenuItem";
            this.toolsInstallToolStripMenuItem.Size = new System.Drawing.Size(274, 22);
            this.toolsInstallToolStripMenuItem.Text = "Installation";
            // 
            // eventLogToolStripMenuItem
            // 
            this.eventLogToolStripMenuItem.Name = "eventLogToolStripMenuItem";
            this.eventLogToolStripMenuItem.Size = new System.Drawing.Size(193, 22);
            this.eventLogToolStripMenuItem.Text = "Event Logs";
            this.eventLogToolStripMenuItem.Click += new System.EventHandler(this.eventLogToolStripMenuItem_Click);
            // 
            // performanceCountersToolStripMenuItem
            // 
            this.performanceCountersToolStripMenuItem.Name = "performanceCountersToolStripMenuItem";
            this.performanceCountersToolStripMenuItem.Size = new System.Drawing.Size(193, 22);
            this.performanceCountersToolStripMenuItem.Text = "Performance Counters";
            this.performanceCountersToolStripMenuItem.Click += new System.EventHandler(this.performanceCountersToolStripMenuItem_Click);
            // 
            // installMeldanixLocalesToolStripMenuItem
            // 
            this.installMeldanixLocalesToolStripMenuItem.Name = "installMeldanixLocalesToolStripMenuItem";
            this.installMeldanixLocalesToolStripMenuItem.Size = new System.Drawing.Size(193, 22);
            this.installMeldanixLocalesToolStripMenuItem.Text = "Install Meldanix Culture";
            this.installMeldanixLocalesToolStripMenuItem.Visible = false;
            this.installMeldanixLocalesToolStripMenuItem.Click += new System.EventHandler(this.installCulturesToolStripMenuItem_Click);
            // 
            // enableWindowsAuthenticationToolStripMenuItem
            // 
            this.enableWindowsAuthenticationToolStripMenuItem.Name = "enableWindowsAuthenticationToolStripMenuItem";
            this.enableWindowsAuthenticationToolStripMenuItem.Size = new System.Drawing.Size(274, 22);
            this.enableWindowsAuthenticationToolStripMenuItem.Text = "Optimize for Windows Authentication";
            this.enableWindowsAuthenticationToolStripMenuItem.Click += new System.EventHandler(this.enableWindowsAuthenticationToolStripMenuItem_Click);
            // 
            // configureForADFSToolStripMenuItem
            // 
            this.configureForADFSToolStripMenuItem.Name = "configureForADFSToolStripMenuItem";
            this.configureForADFSToolStripMenuItem.Size = new System.Drawing.Size(274, 22);
            this.configureForADFSToolStripMenuItem.Text = "Configure For ADFS";
            this.configureForADFSToolStripMenuItem.Click += new System.EventHandler(this.configureForADFSToolStripMenuItem_Click);
            // 
            // adminMenu
            // 
            this.adminMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addKeyMenuItem,
            this.removeKeyMenuItem,
            this.editKeyTypeToolStripMenuItem,
            this.changeCategoriesMenuItem,
            this.toolStripSeparator2,
            this.updateSchemaToolStripMenuItem,
            this.updateVersionNumbersToolStripMenuItem});
            this.adminMenu.Name = "adminMenu";
            this.adminMenu.Size = new System.Drawing.Size(55, 20);
            this.adminMenu.Text = "&Admin";
            this.adminMenu.Visible = false;
            // 
            // addKeyMenuItem
            // 
            this.addKeyMenuItem.Name = "addKeyMenuItem";
            this.addKeyMenuItem.Size = new System.Drawing.Size(206, 22);
            this.addKeyMenuItem.Text = "Add Key";
            this.addKeyMenuItem.Click += new System.EventHandler(this.addKeyToolStripMenuItem_Click);
            // 
            // removeKeyMenuItem
            // 
            this.removeKeyMenuItem.Name = "removeKeyMenuItem";
            this.removeKeyMenuItem.Size = new System.Drawing.Size(206, 22);
            this.removeKeyMenuItem.Text = "Remove Key";
            this.removeKeyMenuItem.Click += new System.EventHandler(this.removeKeyToolStripMenuItem_Click);
            // 
            // editKeyTypeToolStripMenuItem
            // 
            this.editKeyTypeToolStripMenuItem.Name = "editKeyTypeToolStripMenuItem";
            this.editKeyTypeToolStripMenuItem.Size = new System.Drawing.Size(206, 22);
            this.editKeyTypeToolStripMenuItem.Text = "Edit Key Type";
            this.editKeyTypeToolStripMenuItem.Click += new System.EventHandler(this.editKeyTypeToolStripMenuItem_Click);
            // 
            // changeCategoriesMenuItem
            // 
            this.changeCategoriesMenuItem.Name = "changeCategoriesMenuItem";
            this.changeCategoriesMenuItem.Size = new System.Drawing.Size(206, 22);
            this.changeCategoriesMenuItem.Text = "Change Categories";
            this.changeCategoriesMenuItem.Click += new System.EventHandler(this.changeCategoriesToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(203, 6);
            // 
            // updateSchemaToolStripMenuItem
            // 
            this.updateSchemaToolStripMenuItem.Name = "updateSchemaToolStripMenuItem";
            this.updateSchemaToolStripMenuItem.Size = new System.Drawing.Size(206, 22);
            this.updateSchemaToolStripMenuItem.Text = "Update Schema";
            this.updateSchemaToolStripMenuItem.Click += new System.EventHandler(this.updateSchemaToolStripMenuItem_Click);
            // 
            // updateVersionNumbersToolStripMenuItem
            // 
            this.updateVersionNumbersToolStripMenuItem.Name = "updateVersionNumbersToolStripMenuItem";
            this.updateVersionNumbersToolStripMenuItem.Size = new System.Drawing.Size(206, 22);
            this.updateVersionNumbersToolStripMenuItem.Text = "Update Version Numbers";
            this.updateVersionNumbersToolStripMenuItem.Click += new System.EventHandler(this.UpdateVersionNumbers_Click);
            // 
            // helpMenu
            // 
            this.helpMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutMenu});
            this.helpMenu.Name = "helpMenu";
            this.helpMenu.Size = new System.Drawing.Size(44, 20);
            this.helpMenu.Text = "&Help";
            // 
            // aboutMenu
            // 
            this.aboutMenu.Name = "aboutMenu";
            this.aboutMenu.Size = new System.Drawing.Size(107, 22);
            this.aboutMenu.Text = "About";
            this.aboutMenu.Click += new System.EventHandler(this.aboutMenu_Click);
            // 
            // tabControl
            // 
            this.tabControl.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
            | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tabControl.Location = new System.Drawing.Point(0, 52);
            this.tabControl.Name = "tabControl";
            this.tabControl.Padding = new System.Drawing.Point(0, 0);
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(1284, 778);
            this.tabControl.TabIndex = 1;
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.changeVirtualDirectoriesToolStripButton,
            this.saveToolStripButton,
            this.toolStripSeparator4,
            this.importToolStripButton,
            this.exportToolStripButton,
            this.toolStripSeparator5,
            this.UndoToolStripButton,
            this.toolStripSeparator6,
            this.DiagnosticsToolStripButton,
            this.ContextToolStripButton,
            this.toolStripSeparator8,
            this.helpToolStripButton,
            this.ConfigureTenantsToolStripButton,
            this.toolStripSeparator7,
            this.TrustedCertificatesToolStripButton,
            this.ReqKeywordsToolStripButton,
            this.ThemeToolStripButton});
            this.toolStrip.Location = new System.Drawing.Point(0, 24);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Padding = new System.Windows.Forms.Padding(2, 0, 1, 0);
            this.toolStrip.Size = new System.Drawing.Size(1284, 25);
            this.toolStrip.TabIndex = 2;
            // 
            // changeVirtualDirectoriesToolStripButton
            // 
            this.changeVirtualDirectoriesToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("changeVirtualDirectoriesToolStripButton.Image")));
            this.changeVirtualDirectoriesToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.changeVirtualDirectoriesToolStripButton.Name = "changeVirtualDirectoriesToolStripButton";
            this.changeVirtualDirectoriesToolStripButton.Size = new System.Drawing.Size(164, 22);
            this.changeVirtualDirectoriesToolStripButton.Text = "Change Virtual Directories";
            this.changeVirtualDirectoriesToolStripButton.Click += new System.EventHandler(this.changeVirtualDirectories_Click);
            // 
            // saveToolStripButton
            // 
            this.saveToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("saveToolStripButton.Image")));
            this.saveToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.saveToolStripButton.Name = "saveToolStripButton";
            this.saveToolStripButton.Size = new System.Drawing.Size(51, 22);
            this.saveToolStripButton.Text = "Save";
            this.saveToolStripButton.Click += new System.EventHandler(this.saveMenu_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            // 
            // importToolStripButton
            // 
            this.importToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("importToolStripButton.Image")));
            this.importToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.importToolStripButton.Name = "importToolStripButton";
            this.importToolStripButton.Size = new System.Drawing.Size(63, 22);
            this.importToolStripButton.Text = "Import";
            this.importToolStripButton.Click += new System.EventHandler(this.importMenu_Click);
            // 
            // exportToolStripButton
            // 
            this.exportToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("exportToolStripButton.Image")));
            this.exportToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.exportToolStripButton.Name = "exportToolStripButton";
            this.exportToolStripButton.Size = new System.Drawing.Size(60, 22);
            this.exportToolStripButton.Text = "Export";
            this.exportToolStripButton.Click += new System.EventHandler(this.exportMenu_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
            // 
            // UndoToolStripButton
            // 
            this.UndoToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("UndoToolStripButton.Image")));
            this.UndoToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.UndoToolStripButton.Name = "UndoToolStripButton";
            this.UndoToolStripButton.Size = new System.Drawing.Size(56, 22);
            this.UndoToolStripButton.Text = "Undo";
            this.UndoToolStripButton.Click += new System.EventHandler(this.undoMenu_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(6, 25);
            // 
            // DiagnosticsToolStripButton
            // 
            this.DiagnosticsToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("DiagnosticsToolStripButton.Image")));
            this.DiagnosticsToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.DiagnosticsToolStripButton.Name = "DiagnosticsToolStripButton";
            this.DiagnosticsToolStripButton.Size = new System.Drawing.Size(161, 22);
            this.DiagnosticsToolStripButton.Text = "View Diagnostics Settings";
            this.DiagnosticsToolStripButton.Click += new System.EventHandler(this.viewDiagnosticsToolStripMenuItem_Click);
            // 
            // ContextToolStripButton
            // 
            this.ContextToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("ContextToolStripButton.Image")));
            this.ContextToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ContextToolStripButton.Name = "ContextToolStripButton";
            this.ContextToolStripButton.Size = new System.Drawing.Size(101, 22);
            this.ContextToolStripButton.Text = "View Contexts";
            this.ContextToolStripButton.Click += new System.EventHandler(this.contextToolStripMenuItem_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(6, 25);
            // 
            // helpToolStripButton
            // 
            this.helpToolStripButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.helpToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.helpToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("helpToolStripButton.Image")));
            this.helpToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.helpToolStripButton.Name = "helpToolStripButton";
            this.helpToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.helpToolStripButton.Text = "Help";
            this.helpToolStripButton.Click += new System.EventHandler(this.helpStripButton_Click);
            // 
            // ConfigureTenantsToolStripButton
            // 
            this.ConfigureTenantsToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.ConfigureTenantsToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("ConfigureTenantsToolStripButton.Image")));
            this.ConfigureTenantsToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ConfigureTenantsToolStripButton.Name = "ConfigureTenantsToolStripButton";
            this.ConfigureTenantsToolStripButton.Size = new System.Drawing.Size(109, 22);
            this.ConfigureTenantsToolStripButton.Text = "Configure Tenants";
            this.ConfigureTenantsToolStripButton.Visible = false;
            this.ConfigureTenantsToolStripButton.Click += new System.EventHandler(this.ConfigureTenantsToolStripButton_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(6, 25);
            this.toolStripSeparator7.Visible = false;
            // 
            // TrustedCertificatesToolStripButton
            // 
            this.TrustedCertificatesToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.TrustedCertificatesToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("TrustedCertificatesToolStripButton.Image")));
            this.TrustedCertificatesToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.TrustedCertificatesToolStripButton.Name = "TrustedCertificatesToolStripButton";
            this.TrustedCertificatesToolStripButton.Size = new System.Drawing.Size(113, 22);
            this.TrustedCertificatesToolStripButton.Text = "Trusted Certificates";
            this.TrustedCertificatesToolStripButton.Visible = false;
            this.TrustedCertificatesToolStripButton.Click += new System.EventHandler(this.TrustedCertificatesToolStripButton_Click);
            // 
            // ReqKeywordsToolStripButton
            // 
            this.ReqKeywordsToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.ReqKeywordsToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("ReqKeywordsToolStripButton.Image")));
            this.ReqKeywordsToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ReqKeywordsToolStripButton.Name = "ReqKeywordsToolStripButton";
            this.ReqKeywordsToolStripButton.Size = new System.Drawing.Size(112, 22);
            this.ReqKeywordsToolStripButton.Text = "Required Keywords";
            this.ReqKeywordsToolStripButton.Visible = false;
            this.ReqKeywordsToolStripButton.Click += new System.EventHandler(this.ReqKeywordsToolStripButton_Click);
            // 
            // ThemeToolStripButton
            // 
            this.ThemeToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.ThemeToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("ThemeToolStripButton.Image")));
            this.ThemeToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ThemeToolStripButton.Name = "ThemeToolStripButton";
            this.ThemeToolStripButton.Size = new System.Drawing.Size(97, 22);
            this.ThemeToolStripButton.Text = "Theme Designer";
            this.ThemeToolStripButton.Visible = false;
            this.ThemeToolStripButton.Click += new System.EventHandler(this.ThemeToolStripButton_Click);
            // 
            // AdminConsole
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1284, 831);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.menuStrip1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "AdminConsole";
            this.Text = "OnBase Web Server Configuration provided by Meldanix Software, Inc";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AdminConsoleClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.AdminConsole_Unload);
            this.Load += new System.EventHandler(this.Form_Load);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileMenu;
        private System.Windows.Forms.ToolStripMenuItem saveMenu;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.ToolStripMenuItem adminMenu;
        private System.Windows.Forms.ToolStripMenuItem addKeyMenuItem;
        private System.Windows.Forms.ToolStripMenuItem changeCategoriesMenuItem;
        private System.Windows.Forms.ToolStripMenuItem removeKeyMenuItem;
        private System.Windows.Forms.ToolStripMenuItem navigationPanelToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem viewContextsToolStripMenuItem;
        private System.Windows.Forms.HelpProvider helpProvider1;
        private System.Windows.Forms.ToolStripMenuItem updateSchemaToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem undoToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem importToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem exportToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem updateVersionNumbersToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem diaToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem viewDiagnosticsSettingsToolStripMenuItem;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripButton saveToolStripButton;
        private System.Windows.Forms.ToolStripButton importToolStripButton;
        private System.Windows.Forms.ToolStripButton exportToolStripButton;
        private System.Windows.Forms.ToolStripButton UndoToolStripButton;
        private System.Windows.Forms.ToolStripButton DiagnosticsToolStripButton;
        private System.Windows.Forms.ToolStripButton ContextToolStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripMenuItem changeVirtualDirectoriesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editKeyTypeToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton helpToolStripButton;
        private System.Windows.Forms.ToolStripButton changeVirtualDirectoriesToolStripButton;
        private System.Windows.Forms.ToolStripButton ReqKeywordsToolStripButton;
        private System.Windows.Forms.ToolStripMenuItem toolToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolsInstallToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem eventLogToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem performanceCountersToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem impersonationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem enableWindowsAuthenticationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem configureForADFSToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem installMeldanixLocalesToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton ThemeToolStripButton;
        private System.Windows.Forms.ToolStripMenuItem helpMenu;
        private System.Windows.Forms.ToolStripMenuItem aboutMenu;
        private System.Windows.Forms.ToolStripMenuItem copyAppToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem connectionStringsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem viewContextToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem identityProviderToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem configureTenantsToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton ConfigureTenantsToolStripButton;
        private System.Windows.Forms.ToolStripButton TrustedCertificatesToolStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
    }
}
