namespace Meldanix.Web.ManagementConsole.Identity_Provider
{
    partial class ConfigureIDPTentants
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigureIDPTentants));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tenantsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addTenantToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.userPopulationsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addUserPopulationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tenantsList = new System.Windows.Forms.ListBox();
            this.lblTenants = new System.Windows.Forms.Label();
            this.btnAddTenant = new System.Windows.Forms.Button();
            this.btnRemoveTenant = new System.Windows.Forms.Button();
            this.lblName = new System.Windows.Forms.Label();
            this.lblRoot = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.txtRoot = new System.Windows.Forms.TextBox();
            this.lblUserPopulations = new System.Windows.Forms.Label();
            this.populationList = new System.Windows.Forms.ListBox();
            this.btnRemovePop = new System.Windows.Forms.Button();
            this.btnAddPop = new System.Windows.Forms.Button();
            this.lblPopName = new System.Windows.Forms.Label();
            this.lblAppServer = new System.Windows.Forms.Label();
            this.lblDatasource = new System.Windows.Forms.Label();
            this.txtPopName = new System.Windows.Forms.TextBox();
            this.txtAppServer = new System.Windows.Forms.TextBox();
            this.txtDatasource = new System.Windows.Forms.TextBox();
            this.lblLocation = new System.Windows.Forms.Label();
            this.txtLocation = new System.Windows.Forms.TextBox();
            this.grpProvider = new System.Windows.Forms.GroupBox();
            this.radioWSFed = new System.Windows.Forms.RadioButton();
            this.radioPIV = new System.Windows.Forms.RadioButton();
            this.radioSAML = new System.Windows.Forms.RadioButton();
            this.radioAutoLogin = new System.Windows.Forms.RadioButton();
            this.radioCAS = new System.Windows.Forms.RadioButton();
            this.radioOnBase = new System.Windows.Forms.RadioButton();
            this.radioCAC = new System.Windows.Forms.RadioButton();
            this.chkDisplaySplash = new System.Windows.Forms.CheckBox();
            this.numExpire = new System.Windows.Forms.NumericUpDown();
            this.lblExpire = new System.Windows.Forms.Label();
            this.chkCache = new System.Windows.Forms.CheckBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.tenantGroup = new System.Windows.Forms.GroupBox();
            this.userPopGroup = new System.Windows.Forms.GroupBox();
            this.userPopTabControl = new System.Windows.Forms.TabControl();
            this.popTabBasic = new System.Windows.Forms.TabPage();
            this.chkStripDomain = new System.Windows.Forms.CheckBox();
            this.lblProviderName = new System.Windows.Forms.Label();
            this.txtProviderName = new System.Windows.Forms.TextBox();
            this.popTabCAC = new System.Windows.Forms.TabPage();
            this.cbDirectoryService = new System.Windows.Forms.ComboBox();
            this.cbUserGroupSync = new System.Windows.Forms.ComboBox();
            this.lblDirectoryService = new System.Windows.Forms.Label();
            this.lblUserGroupSync = new System.Windows.Forms.Label();
            this.lblCACDescription = new System.Windows.Forms.Label();
            this.popTabCAS = new System.Windows.Forms.TabPage();
            this.lblCASDescription = new System.Windows.Forms.Label();
            this.txtCASURL = new System.Windows.Forms.TextBox();
            this.lblCASURL = new System.Windows.Forms.Label();
            this.popTabSAML = new System.Windows.Forms.TabPage();
            this.txtEmailClaimType = new System.Windows.Forms.TextBox();
            this.txtRoleClaimType = new System.Windows.Forms.TextBox();
            this.txtRealNameClaimType = new System.Windows.Forms.TextBox();
            this.lblEmailClaimType = new System.Windows.Forms.Label();
            this.lblRoleClaimType = new System.Windows.Forms.Label();
            this.lblRealNameClaimType = new System.Windows.Forms.Label();
            this.lblSAMLDescription = new System.Windows.Forms.Label();
            this.lblNameClaimType = new System.Windows.Forms.Label();
            this.txtNameClaimType = new System.Windows.Forms.TextBox();
            this.txtMetadata = new System.Windows.Forms.TextBox();
            this.lblMetadata = new System.Windows.Forms.Label();
            this.popTabCert = new System.Windows.Forms.TabPage();
            this.groupEncryptCert = new System.Windows.Forms.GroupBox();
            this.cbStoreNameEncrypt = new System.Windows.Forms.ComboBox();
            this.cbStoreLocEncrypt = new System.Windows.Forms.ComboBox();
            this.lblStoreNameEncrypt = new System.Windows.Forms.Label();
            this.lblStoreLocEncrypt = new System.Windows.Forms.Label();
            this.lblThumbprintEncrypt = new System.Windows.Forms.Label();
            this.txtThumbprintEncrypt = new System.Windows.Forms.TextBox();
            this.groupSignCert = new System.Windows.Forms.GroupBox();
            this.cbStoreNameSign = new System.Windows.Forms.ComboBox();
            this.cbStoreLocSign = new System.Windows.Forms.ComboBox();
            this.lblStoreNameSign = new System.Windows.Forms.Label();
            this.lblStoreLocSign = new System.Windows.Forms.Label();
            this.lblThumbprintSign = new System.Windows.Forms.Label();
            this.txtThumbprintSign = new System.Windows.Forms.TextBox();
            this.lblCertDescription = new System.Windows.Forms.Label();
            this.cbRevocation = new System.Windows.Forms.ComboBox();
            this.cbValidation = new System.Windows.Forms.ComboBox();
            this.lblRevocation = new System.Windows.Forms.Label();
            this.lblValidation = new System.Windows.Forms.Label();
            this.popTabCallback = new System.Windows.Forms.TabPage();
            this.btnRemoveUrl = new System.Windows.Forms.Button();
            this.btnAddUrl = new System.Windows.Forms.Button();
            this.urlList = new System.Windows.Forms.ListBox();
            this.lblUrlList = new System.Windows.Forms.Label();
            this.cbCallbackFilterMode = new System.Windows.Forms.ComboBox();
            this.lblCallbackFilterMode = new System.Windows.Forms.Label();
            this.lblCallbackDescription = new System.Windows.Forms.Label();
            this.popTabSplash = new System.Windows.Forms.TabPage();
            this.lblSplashDescription = new System.Windows.Forms.Label();
            this.menuStrip1.SuspendLayout();
            this.grpProvider.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numExpire)).BeginInit();
            this.tenantGroup.SuspendLayout();
            this.userPopGroup.SuspendLayout();
            this.userPopTabControl.SuspendLayout();
            this.popTabBasic.SuspendLayout();
            this.popTabCAC.SuspendLayout();
            this.popTabCAS.SuspendLayout();
            this.popTabSAML.SuspendLayout();
            this.popTabCert.SuspendLayout();
            this.groupEncryptCert.SuspendLayout();
            this.groupSignCert.SuspendLayout();
            this.popTabCallback.SuspendLayout();
            this.popTabSplash.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.tenantsToolStripMenuItem,
            this.userPopulationsToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(1067, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "Name";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveToolStripMenuItem,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem.Text = "&File";
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Enabled = false;
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.Size = new System.Drawing.Size(98, 22);
            this.saveToolStripMenuItem.Text = "Save";
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(98, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // tenantsToolStripMenuItem
            // 
            this.tenantsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addTenantToolStripMenuItem});
            this.tenantsToolStripMenuItem.Name = "tenantsToolStripMenuItem";
            this.tenantsToolStripMenuItem.Size = new System.Drawing.Size(61, 20);
            this.tenantsToolStripMenuItem.Text = "Tenants";
            // 
            // addTenantToolStripMenuItem
            // 
            this.addTenantToolStripMenuItem.Name = "addTenantToolStripMenuItem";
            this.addTenantToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
            this.addTenantToolStripMenuItem.Text = "Add Tenant";
            this.addTenantToolStripMenuItem.Click += new System.EventHandler(this.btnAddTenant_Click);
            // 
            // userPopulationsToolStripMenuItem
            // 
            this.userPopulationsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addUserPopulationToolStripMenuItem});
            this.userPopulationsToolStripMenuItem.Name = "userPopulationsToolStripMenuItem";
            this.userPopulationsToolStripMenuItem.Size = new System.Drawing.Size(108, 20);
            this.userPopulationsToolStripMenuItem.Text = "User Populations";
            // 
            // addUserPopulationToolStripMenuItem
            // 
            this.addUserPopulationToolStripMenuItem.Enabled = false;
            this.addUserPopulationToolStripMenuItem.Name = "addUserPopulationToolStripMenuItem";
            this.addUserPopulationToolStripMenuItem.Size = new System.Drawing.Size(183, 22);
            this.addUserPopulationToolStripMenuItem.Text = "Add User Population";
            this.addUserPopulationToolStripMenuItem.Click += new System.EventHandler(this.btnAddUserPopulation_Click);
            // 
            // tenantsList
            // 
            this.tenantsList.FormattingEnabled = true;
            this.tenantsList.Location = new System.Drawing.Point(12, 57);
            this.tenantsList.Name = "tenantsList";
            this.tenantsList.Size = new System.Drawing.Size(159, 316);
            this.tenantsList.TabIndex = 1;
            this.tenantsList.SelectedIndexChanged += new System.EventHandler(this.tenantsList_SelectedIndexChanged);
            // 
            // lblTenants
            // 
            this.lblTenants.AutoSize = true;
            this.lblTenants.Location = new System.Drawing.Point(12, 39);
            this.lblTenants.Name = "lblTenants";
            this.lblTenants.Size = new System.Drawing.Size(65, 13);
            this.lblTenants.TabIndex = 2;
            this.lblTenants.Text = "IdP Tenants";
            // 
            // btnAddTenant
            // 
            this.btnAddTenant.Location = new System.Drawing.Point(15, 383);
            this.btnAddTenant.Name = "btnAddTenant";
            this.btnAddTenant.Size = new System.Drawing.Size(75, 23);
            this.btnAddTenant.TabIndex = 2;
            this.btnAddTenant.Text = "&Add";
            this.btnAddTenant.UseVisualStyleBackColor = true;
            this.btnAddTenant.Click += new System.EventHandler(this.btnAddTenant_Click);
            // 
            // btnRemoveTenant
            // 
            this.btnRemoveTenant.Enabled = false;
            this.btnRemoveTenant.Location = new System.Drawing.Point(96, 383);
            this.btnRemoveTenant.Name = "btnRemoveTenant";
            this.btnRemoveTenant.Size = new System.Drawing.Size(75, 23);
            this.btnRemoveTenant.TabIndex = 3;
            this.btnRemoveTenant.Text = "&Remove";
            this.btnRemoveTenant.UseVisualStyleBackColor = true;
            this.btnRemoveTenant.Click += new System.EventHandler(this.btnRemoveTenant_Click);
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(15, 16);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(35, 13);
            this.lblName.TabIndex = 5;
            this.lblName.Text = "Name";
            // 
            // lblRoot
            // 
            this.lblRoot.AutoSize = true;
            this.lblRoot.Location = new System.Drawing.Point(15, 72);
            this.lblRoot.Name = "lblRoot";
            this.lblRoot.Size = new System.Drawing.Size(30, 13);
            this.lblRoot.TabIndex = 6;
            this.lblRoot.Text = "Root";
            // 
            // txtName
            // 
            this.txtName.Enabled = false;
            this.txtName.Location = new System.Drawing.Point(18, 34);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(207, 20);
            this.txtName.TabIndex = 4;
            this.txtName.TextChanged += new System.EventHandler(this.txtName_TextChanged);
            // 
            // txtRoot
            // 
            this.txtRoot.Enabled = false;
            this.txtRoot.Location = new System.Drawing.Point(18, 88);
            this.txtRoot.Name = "txtRoot";
            this.txtRoot.Size = new System.Drawing.Size(207, 20);
            this.txtRoot.TabIndex = 5;
            this.txtRoot.TextChanged += new System.EventHandler(this.txtRoot_TextChanged);
            // 
            // lblUserPopulations
            // 
            this.lblUserPopulations.AutoSize = true;
            this.lblUserPopulations.Location = new System.Drawing.Point(15, 145);
            this.lblUserPopulations.Name = "lblUserPopulations";
            this.lblUserPopulations.Size = new System.Drawing.Size(87, 13);
            this.lblUserPopulations.TabIndex = 9;
            this.lblUserPopulations.Text = "User Populations";
            // 
            // populationList
            // 
            this.populationList.Enabled = false;
            this.populationList.FormattingEnabled = true;
            this.populationList.Location = new System.Drawing.Point(18, 161);
            this.populationList.Name = "populationList";
            this.populationList.Size = new System.Drawing.Size(207, 173);
            this.populationList.TabIndex = 6;
            this.populationList.SelectedIndexChanged += new System.EventHandler(this.populationList_SelectedIndexChanged);
            // 
            // btnRemovePop
            // 
            this.btnRemovePop.Enabled = false;
            this.btnRemovePop.Location = new System.Drawing.Point(136, 340);
            this.btnRemovePop.Name = "btnRemovePop";
            this.btnRemovePop.Size = new System.Drawing.Size(75, 23);
            this.btnRemovePop.TabIndex = 8;
            this.btnRemovePop.Text = "&Remove";
            this.btnRemovePop.UseVisualStyleBackColor = true;
            this.btnRemovePop.Click += new System.EventHandler(this.btnRemoveUserPopulation_Click);
            // 
            // btnAddPop
            // 
            this.btnAddPop.Enabled = false;
            this.btnAddPop.Location = new System.Drawing.Point(40, 340);
            this.btnAddPop.Name = "btnAddPop";
            this.btnAddPop.Size = new System.Drawing.Size(75, 23);
            this.btnAddPop.TabIndex = 7;
            this.btnAddPop.Text = "&Add";
            this.btnAddPop.UseVisualStyleBackColor = true;
            this.btnAddPop.Click += new System.EventHandler(this.btnAddUserPopulation_Click);
            // 
            // lblPopName
            // 
            this.lblPopName.AutoSize = true;
            this.lblPopName.Location = new System.Drawing.Point(15, 16);
            this.lblPopName.Name = "lblPopName";
            this.lblPopName.Size = new System.Drawing.Size(35, 13);
            this.lblPopName.TabIndex = 13;
            this.lblPopName.Text = "Name";
            // 
            // lblAppServer
            // 
            this.lblAppServer.AutoSize = true;
            this.lblAppServer.Location = new System.Drawing.Point(15, 68);
            this.lblAppServer.Name = "lblAppServer";
            this.lblAppServer.Size = new System.Drawing.Size(93, 13);
            this.lblAppServer.TabIndex = 14;
            this.lblAppServer.Text = "Application Server";
            // 
            // lblDatasource
            // 
            this.lblDatasource.AutoSize = true;
            this.lblDatasource.Location = new System.Drawing.Point(15, 124);
            this.lblDatasource.Name = "lblDatasource";
            this.lblDatasource.Size = new System.Drawing.Size(67, 13);
            this.lblDatasource.TabIndex = 15;
            this.lblDatasource.Text = "Data Source";
            // 
            // txtPopName
            // 
            this.txtPopName.Enabled = false;
            this.txtPopName.Location = new System.Drawing.Point(18, 32);
            this.txtPopName.Name = "txtPopName";
            this.txtPopName.Size = new System.Drawing.Size(207, 20);
            this.txtPopName.TabIndex = 9;
            this.txtPopName.TextChanged += new System.EventHandler(this.txtPopName_TextChanged);
            // 
            // txtAppServer
            // 
            this.txtAppServer.Enabled = false;
            this.txtAppServer.Location = new System.Drawing.Point(18, 84);
            this.txtAppServer.Name = "txtAppServer";
            this.txtAppServer.Size = new System.Drawing.Size(207, 20);
            this.txtAppServer.TabIndex = 10;
            this.txtAppServer.TextChanged += new System.EventHandler(this.txtAppServer_TextChanged);
            // 
            // txtDatasource
            // 
            this.txtDatasource.Enabled = false;
            this.txtDatasource.Location = new System.Drawing.Point(18, 140);
            this.txtDatasource.Name = "txtDatasource";
            this.txtDatasource.Size = new System.Drawing.Size(207, 20);
            this.txtDatasource.TabIndex = 11;
            this.txtDatasource.TextChanged += new System.EventHandler(this.txtDatasource_TextChanged);
            // 
            // lblLocation
            // 
            this.lblLocation.AutoSize = true;
            this.lblLocation.Location = new System.Drawing.Point(20, 94);
            this.lblLocation.Name = "lblLocation";
            this.lblLocation.Size = new System.Drawing.Size(48, 13);
            this.lblLocation.TabIndex = 19;
            this.lblLocation.Text = "Location";
            // 
            // txtLocation
            // 
            this.txtLocation.Enabled = false;
            this.txtLocation.Location = new System.Drawing.Point(23, 110);
            this.txtLocation.Name = "txtLocation";
            this.txtLocation.Size = new System.Drawing.Size(469, 20);
            this.txtLocation.TabIndex = 24;
            this.txtLocation.TextChanged += new System.EventHandler(this.txtLocation_TextChanged);
            // 
            // grpProvider
            // 
            this.grpProvider.Controls.Add(this.radioWSFed);
            this.grpProvider.Controls.Add(this.radioPIV);
            this.grpProvider.Controls.Add(this.radioSAML);
            this.grpProvider.Controls.Add(this.radioAutoLogin);
            this.grpProvider.Controls.Add(this.radioCAS);
            this.grpProvider.Controls.Add(this.radioOnBase);
            this.grpProvider.Controls.Add(this.radioCAC);
            this.grpProvider.Location = new System.Drawing.Point(272, 16);
            this.grpProvider.Name = "grpProvider";
            this.grpProvider.Size = new System.Drawing.Size(237, 194);
            this.grpProvider.TabIndex = 22;
            this.grpProvider.TabStop = false;
            this.grpProvider.Text = "Provider Type";
            // 
            // radioWSFed
            // 
            this.radioWSFed.AutoSize = true;
            this.radioWSFed.Enabled = false;
            this.radioWSFed.Location = new System.Drawing.Point(10, 158);
            this.radioWSFed.Name = "radioWSFed";
            this.radioWSFed.Size = new System.Drawing.Size(96, 17);
            this.radioWSFed.TabIndex = 20;
            this.radioWSFed.TabStop = true;
            this.radioWSFed.Text = "WS Federation";
            this.radioWSFed.UseVisualStyleBackColor = true;
            this.radioWSFed.CheckedChanged += new System.EventHandler(this.radioWSFed_CheckedChanged);
            // 
            // radioPIV
            // 
            this.radioPIV.AutoSize = true;
            this.radioPIV.Enabled = false;
            this.radioPIV.Location = new System.Drawing.Point(10, 88);
            this.radioPIV.Name = "radioPIV";
            this.radioPIV.Size = new System.Drawing.Size(158, 17);
            this.radioPIV.TabIndex = 17;
            this.radioPIV.Text = "Personal Identity Verification";
            this.radioPIV.UseVisualStyleBackColor = true;
            this.radioPIV.CheckedChanged += new System.EventHandler(this.radioPIV_CheckedChanged);
            // 
            // radioSAML
            // 
            this.radioSAML.AutoSize = true;
            this.radioSAML.Enabled = false;
            this.radioSAML.Location = new System.Drawing.Point(10, 134);
            this.radioSAML.Name = "radioSAML";
            this.radioSAML.Size = new System.Drawing.Size(54, 17);
            this.radioSAML.TabIndex = 19;
            this.radioSAML.Text = "SAML";
            this.radioSAML.UseVisualStyleBackColor = true;
            this.radioSAML.CheckedChanged += new System.EventHandler(this.radioSAML_CheckedChanged);
            // 
            // radioAutoLogin
            // 
            this.radioAutoLogin.AutoSize = true;
            this.radioAutoLogin.Enabled = false;
            this.radioAutoLogin.Location = new System.Drawing.Point(10, 42);
            this.radioAutoLogin.Name = "radioAutoLogin";
            this.radioAutoLogin.Size = new System.Drawing.Size(76, 17);
            this.radioAutoLogin.TabIndex = 15;
            this.radioAutoLogin.Text = "Auto Login";
            this.radioAutoLogin.UseVisualStyleBackColor = true;
            this.radioAutoLogin.CheckedChanged += new System.EventHandler(this.radioAutoLogin_CheckedChanged);
            // 
            // radioCAS
            // 
            this.radioCAS.AutoSize = true;
            this.radioCAS.Enabled = false;
            this.radioCAS.Location = new System.Drawing.Point(10, 111);
            this.radioCAS.Name = "radioCAS";
            this.radioCAS.Size = new System.Drawing.Size(80, 17);
            this.radioCAS.TabIndex = 18;
            this.radioCAS.Text = "CAS Server";
            this.radioCAS.UseVisualStyleBackColor = true;
            this.radioCAS.CheckedChanged += new System.EventHandler(this.radioCAS_CheckedChanged);
            // 
            // radioOnBase
            // 
            this.radioOnBase.AutoSize = true;
            this.radioOnBase.Checked = true;
            this.radioOnBase.Enabled = false;
            this.radioOnBase.Location = new System.Drawing.Point(10, 19);
            this.radioOnBase.Name = "radioOnBase";
            this.radioOnBase.Size = new System.Drawing.Size(134, 17);
            this.radioOnBase.TabIndex = 14;
            this.radioOnBase.TabStop = true;
            this.radioOnBase.Text = "OnBase Authentication";
            this.radioOnBase.UseVisualStyleBackColor = true;
            this.radioOnBase.CheckedChanged += new System.EventHandler(this.radioOnBase_CheckedChanged);
            // 
            // radioCAC
            // 
            this.radioCAC.AutoSize = true;
            this.radioCAC.Enabled = false;
            this.radioCAC.Location = new System.Drawing.Point(10, 65);
            this.radioCAC.Name = "radioCAC";
            this.radioCAC.Size = new System.Drawing.Size(129, 17);
            this.radioCAC.TabIndex = 16;
            this.radioCAC.Text = "Common Access Card";
            this.radioCAC.UseVisualStyleBackColor = true;
            this.radioCAC.CheckedChanged += new System.EventHandler(this.radioCAC_CheckedChanged);
            // 
            // chkDisplaySplash
            // 
            this.chkDisplaySplash.AutoSize = true;
            this.chkDisplaySplash.Enabled = false;
            this.chkDisplaySplash.Location = new System.Drawing.Point(23, 57);
            this.chkDisplaySplash.Name = "chkDisplaySplash";
            this.chkDisplaySplash.Size = new System.Drawing.Size(132, 17);
            this.chkDisplaySplash.TabIndex = 23;
            this.chkDisplaySplash.Text = "Display Splash Screen";
            this.chkDisplaySplash.UseVisualStyleBackColor = true;
            this.chkDisplaySplash.CheckedChanged += new System.EventHandler(this.chkDisplaySplash_CheckedChanged);
            // 
            // numExpire
            // 
            this.numExpire.Enabled = false;
            this.numExpire.Location = new System.Drawing.Point(26, 216);
            this.numExpire.Name = "numExpire";
            this.numExpire.Size = new System.Drawing.Size(95, 20);
            this.numExpire.TabIndex = 26;
            this.numExpire.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.numExpire.ValueChanged += new System.EventHandler(this.numExpire_ValueChanged);
            // 
            // lblExpire
            // 
            this.lblExpire.AutoSize = true;
            this.lblExpire.Location = new System.Drawing.Point(21, 198);
            this.lblExpire.Name = "lblExpire";
            this.lblExpire.Size = new System.Drawing.Size(79, 13);
            this.lblExpire.TabIndex = 24;
            this.lblExpire.Text = "Expiration Time";
            // 
            // chkCache
            // 
            this.chkCache.AutoSize = true;
            this.chkCache.Enabled = false;
            this.chkCache.Location = new System.Drawing.Point(24, 161);
            this.chkCache.Name = "chkCache";
            this.chkCache.Size = new System.Drawing.Size(85, 17);
            this.chkCache.TabIndex = 25;
            this.chkCache.Text = "Cache Page";
            this.chkCache.UseVisualStyleBackColor = true;
            this.chkCache.CheckedChanged += new System.EventHandler(this.chkCache_CheckedChanged);
            // 
            // btnSave
            // 
            this.btnSave.Enabled = false;
            this.btnSave.Location = new System.Drawing.Point(869, 429);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 39;
            this.btnSave.Text = "&Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(970, 429);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 40;
            this.btnClose.Text = "&Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // tenantGroup
            // 
            this.tenantGroup.Controls.Add(this.lblName);
            this.tenantGroup.Controls.Add(this.lblRoot);
            this.tenantGroup.Controls.Add(this.txtName);
            this.tenantGroup.Controls.Add(this.txtRoot);
            this.tenantGroup.Controls.Add(this.lblUserPopulations);
            this.tenantGroup.Controls.Add(this.populationList);
            this.tenantGroup.Controls.Add(this.btnAddPop);
            this.tenantGroup.Controls.Add(this.btnRemovePop);
            this.tenantGroup.Location = new System.Drawing.Point(214, 39);
            this.tenantGroup.Name = "tenantGroup";
            this.tenantGroup.Size = new System.Drawing.Size(256, 375);
            this.tenantGroup.TabIndex = 26;
            this.tenantGroup.TabStop = false;
            this.tenantGroup.Text = "Tenant";
            // 
            // userPopGroup
            // 
            this.userPopGroup.Controls.Add(this.userPopTabControl);
            this.userPopGroup.Location = new System.Drawing.Point(508, 39);
            this.userPopGroup.Name = "userPopGroup";
            this.userPopGroup.Size = new System.Drawing.Size(547, 375);
            this.userPopGroup.TabIndex = 27;
            this.userPopGroup.TabStop = false;
            this.userPopGroup.Text = "User Population";
            // 
            // userPopTabControl
            // 
            this.userPopTabControl.Controls.Add(this.popTabBasic);
            this.userPopTabControl.Controls.Add(this.popTabCAC);
            this.userPopTabControl.Controls.Add(this.popTabCAS);
            this.userPopTabControl.Controls.Add(this.popTabSAML);
            this.userPopTabControl.Controls.Add(this.popTabCert);
            this.userPopTabControl.Controls.Add(this.popTabCallback);
            this.userPopTabControl.Controls.Add(this.popTabSplash);
            this.userPopTabControl.Location = new System.Drawing.Point(6, 19);
            this.userPopTabControl.Name = "userPopTabControl";
            this.userPopTabControl.SelectedIndex = 0;
            this.userPopTabControl.Size = new System.Drawing.Size(535, 352);
            this.userPopTabControl.TabIndex = 29;
            // 
            // popTabBasic
            // 
            this.popTabBasic.Controls.Add(this.chkStripDomain);
            this.popTabBasic.Controls.Add(this.lblPopName);
            this.popTabBasic.Controls.Add(this.txtPopName);
            this.popTabBasic.Controls.Add(this.lblProviderName);
            this.popTabBasic.Controls.Add(this.lblAppServer);
            this.popTabBasic.Controls.Add(this.grpProvider);
            this.popTabBasic.Controls.Add(this.txtProviderName);
            this.popTabBasic.Controls.Add(this.txtAppServer);
            this.popTabBasic.Controls.Add(this.txtDatasource);
            this.popTabBasic.Controls.Add(this.lblDatasource);
            this.popTabBasic.Location = new System.Drawing.Point(4, 22);
            this.popTabBasic.Name = "popTabBasic";
            this.popTabBasic.Padding = new System.Windows.Forms.Padding(3);
            this.popTabBasic.Size = new System.Drawing.Size(527, 326);
            this.popTabBasic.TabIndex = 0;
            this.popTabBasic.Text = "Basic Settings";
            this.popTabBasic.UseVisualStyleBackColor = true;
            // 
            // chkStripDomain
            // 
            this.chkStripDomain.AutoSize = true;
            this.chkStripDomain.Enabled = false;
            this.chkStripDomain.Location = new System.Drawing.Point(18, 245);
            this.chkStripDomain.Name = "chkStripDomain";
            this.chkStripDomain.Size = new System.Drawing.Size(201, 17);
            this.chkStripDomain.TabIndex = 13;
            this.chkStripDomain.Text = "Strip Domain Name from User Names";
            this.chkStripDomain.UseVisualStyleBackColor = true;
            this.chkStripDomain.CheckedChanged += new System.EventHandler(this.chkStripDomain_CheckedChanged);
            // 
            // lblProviderName
            // 
            this.lblProviderName.AutoSize = true;
            this.lblProviderName.Location = new System.Drawing.Point(15, 174);
            this.lblProviderName.Name = "lblProviderName";
            this.lblProviderName.Size = new System.Drawing.Size(77, 13);
            this.lblProviderName.TabIndex = 25;
            this.lblProviderName.Text = "Provider Name";
            // 
            // txtProviderName
            // 
            this.txtProviderName.Enabled = false;
            this.txtProviderName.Location = new System.Drawing.Point(18, 190);
            this.txtProviderName.Name = "txtProviderName";
            this.txtProviderName.Size = new System.Drawing.Size(207, 20);
            this.txtProviderName.TabIndex = 12;
            this.txtProviderName.TextChanged += new System.EventHandler(this.txtProviderName_TextChanged);
            // 
            // popTabCAC
            // 
            this.popTabCAC.Controls.Add(this.cbDirectoryService);
            this.popTabCAC.Controls.Add(this.cbUserGroupSync);
            this.popTabCAC.Controls.Add(this.lblDirectoryService);
            this.popTabCAC.Controls.Add(this.lblUserGroupSync);
            this.popTabCAC.Controls.Add(this.lblCACDescription);
            this.popTabCAC.Location = new System.Drawing.Point(4, 22);
            this.popTabCAC.Name = "popTabCAC";
            this.popTabCAC.Size = new System.Drawing.Size(527, 326);
            this.popTabCAC.TabIndex = 2;
            this.popTabCAC.Text = "CAC/PIV";
            this.popTabCAC.UseVisualStyleBackColor = true;
            // 
            // cbDirectoryService
            // 
            this.cbDirectoryService.DisplayMember = "Name";
            this.cbDirectoryService.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDirectoryService.Enabled = false;
            this.cbDirectoryService.FormattingEnabled = true;
            this.cbDirectoryService.Location = new System.Drawing.Point(17, 147);
            this.cbDirectoryService.Name = "cbDirectoryService";
            this.cbDirectoryService.Size = new System.Drawing.Size(272, 21);
            this.cbDirectoryService.TabIndex = 4;
            this.cbDirectoryService.ValueMember = "Value";
            this.cbDirectoryService.SelectedIndexChanged += new System.EventHandler(this.cbDirectoryService_SelectedIndexChanged);
            // 
            // cbUserGroupSync
            // 
            this.cbUserGroupSync.DisplayMember = "Name";
            this.cbUserGroupSync.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbUserGroupSync.Enabled = false;
            this.cbUserGroupSync.FormattingEnabled = true;
            this.cbUserGroupSync.Location = new System.Drawing.Point(17, 83);
            this.cbUserGroupSync.Name = "cbUserGroupSync";
            this.cbUserGroupSync.Size = new System.Drawing.Size(272, 21);
            this.cbUserGroupSync.TabIndex = 3;
            this.cbUserGroupSync.ValueMember = "Value";
            this.cbUserGroupSync.SelectedIndexChanged += new System.EventHandler(this.cbUserGroupSync_SelectedIndexChanged);
            // 
            // lblDirectoryService
            // 
            this.lblDirectoryService.AutoSize = true;
            this.lblDirectoryService.Location = new System.Drawing.Point(14, 131);
            this.lblDirectoryService.Name = "lblDirectoryService";
            this.lblDirectoryService.Size = new System.Drawing.Size(130, 13);
            this.lblDirectoryService.TabIndex = 2;
            this.lblDirectoryService.Text = "Directory Service Attribute";
            // 
            // lblUserGroupSync
            // 
            this.lblUserGroupSync.AutoSize = true;
            this.lblUserGroupSync.Location = new System.Drawing.Point(14, 67);
            this.lblUserGroupSync.Name = "lblUserGroupSync";
            this.lblUserGroupSync.Size = new System.Drawing.Size(178, 13);
            this.lblUserGroupSync.TabIndex = 1;
            this.lblUserGroupSync.Text = "User Group Synchronization Method";
            // 
            // lblCACDescription
            // 
            this.lblCACDescription.AutoSize = true;
            this.lblCACDescription.Location = new System.Drawing.Point(14, 19);
            this.lblCACDescription.MaximumSize = new System.Drawing.Size(500, 0);
            this.lblCACDescription.Name = "lblCACDescription";
            this.lblCACDescription.Size = new System.Drawing.Size(480, 26);
            this.lblCACDescription.TabIndex = 0;
            this.lblCACDescription.Text = "These settings only apply when using a Common Access Card (CAC) or Personal Identi" +
    "ty Verification (PIV) provider.";
            // 
            // popTabCAS
            // 
            this.popTabCAS.Controls.Add(this.lblCASDescription);
            this.popTabCAS.Controls.Add(this.txtCASURL);
            this.popTabCAS.Controls.Add(this.lblCASURL);
            this.popTabCAS.Location = new System.Drawing.Point(4, 22);
            this.popTabCAS.Name = "popTabCAS";
            this.popTabCAS.Padding = new System.Windows.Forms.Padding(3);
            this.popTabCAS.Size = new System.Drawing.Size(527, 326);
            this.popTabCAS.TabIndex = 1;
            this.popTabCAS.Text = "CAS";
            this.popTabCAS.UseVisualStyleBackColor = true;
            // 
            // lblCASDescription
            // 
            this.lblCASDescription.AutoSize = true;
            this.lblCASDescription.Location = new System.Drawing.Point(18, 16);
            this.lblCASDescription.MaximumSize = new System.Drawing.Size(500, 0);
            this.lblCASDescription.Name = "lblCASDescription";
            this.lblCASDescription.Size = new System.Drawing.Size(412, 13);
            this.lblCASDescription.TabIndex = 29;
            this.lblCASDescription.Text = "These settings only apply when using a Central Authentication Service (CAS) provi" +
    "der.";
            // 
            // txtCASURL
            // 
            this.txtCASURL.Enabled = false;
            this.txtCASURL.Location = new System.Drawing.Point(21, 66);
            this.txtCASURL.Name = "txtCASURL";
            this.txtCASURL.Size = new System.Drawing.Size(409, 20);
            this.txtCASURL.TabIndex = 18;
            this.txtCASURL.TextChanged += new System.EventHandler(this.txtCASURL_TextChanged);
            // 
            // lblCASURL
            // 
            this.lblCASURL.AutoSize = true;
            this.lblCASURL.Location = new System.Drawing.Point(18, 50);
            this.lblCASURL.Name = "lblCASURL";
            this.lblCASURL.Size = new System.Drawing.Size(87, 13);
            this.lblCASURL.TabIndex = 28;
            this.lblCASURL.Text = "CAS Server URL";
            // 
            // popTabSAML
            // 
            this.popTabSAML.Controls.Add(this.txtEmailClaimType);
            this.popTabSAML.Controls.Add(this.txtRoleClaimType);
            this.popTabSAML.Controls.Add(this.txtRealNameClaimType);
            this.popTabSAML.Controls.Add(this.lblEmailClaimType);
            this.popTabSAML.Controls.Add(this.lblRoleClaimType);
            this.popTabSAML.Controls.Add(this.lblRealNameClaimType);
            this.popTabSAML.Controls.Add(this.lblSAMLDescription);
            this.popTabSAML.Controls.Add(this.lblNameClaimType);
            this.popTabSAML.Controls.Add(this.txtNameClaimType);
            this.popTabSAML.Controls.Add(this.txtMetadata);
            this.popTabSAML.Controls.Add(this.lblMetadata);
            this.popTabSAML.Location = new System.Drawing.Point(4, 22);
            this.popTabSAML.Name = "popTabSAML";
            this.popTabSAML.Size = new System.Drawing.Size(527, 326);
            this.popTabSAML.TabIndex = 3;
            this.popTabSAML.Text = "SAML";
            this.popTabSAML.UseVisualStyleBackColor = true;
            // 
            // txtEmailClaimType
            // 
            this.txtEmailClaimType.Enabled = false;
            this.txtEmailClaimType.Location = new System.Drawing.Point(14, 215);
            this.txtEmailClaimType.Name = "txtEmailClaimType";
            this.txtEmailClaimType.Size = new System.Drawing.Size(497, 20);
            this.txtEmailClaimType.TabIndex = 12;
            this.txtEmailClaimType.TextChanged += new System.EventHandler(this.txtEmailClaimType_TextChanged);
            // 
            // txtRoleClaimType
            // 
            this.txtRoleClaimType.Enabled = false;
            this.txtRoleClaimType.Location = new System.Drawing.Point(14, 166);
            this.txtRoleClaimType.Name = "txtRoleClaimType";
            this.txtRoleClaimType.Size = new System.Drawing.Size(497, 20);
            this.txtRoleClaimType.TabIndex = 11;
            this.txtRoleClaimType.TextChanged += new System.EventHandler(this.txtRoleClaimType_TextChanged);
            // 
            // txtRealNameClaimType
            // 
            this.txtRealNameClaimType.Enabled = false;
            this.txtRealNameClaimType.Location = new System.Drawing.Point(12, 118);
            this.txtRealNameClaimType.Name = "txtRealNameClaimType";
            this.txtRealNameClaimType.Size = new System.Drawing.Size(499, 20);
            this.txtRealNameClaimType.TabIndex = 10;
            this.txtRealNameClaimType.TextChanged += new System.EventHandler(this.txtRealNameClaimType_TextChanged);
            // 
            // lblEmailClaimType
            // 
            this.lblEmailClaimType.AutoSize = true;
            this.lblEmailClaimType.Location = new System.Drawing.Point(13, 199);
            this.lblEmailClaimType.Name = "lblEmailClaimType";
            this.lblEmailClaimType.Size = new System.Drawing.Size(87, 13);
            this.lblEmailClaimType.TabIndex = 26;
            this.lblEmailClaimType.Text = "Email Claim Type";
            // 
            // lblRoleClaimType
            // 
            this.lblRoleClaimType.AutoSize = true;
            this.lblRoleClaimType.Location = new System.Drawing.Point(11, 150);
            this.lblRoleClaimType.Name = "lblRoleClaimType";
            this.lblRoleClaimType.Size = new System.Drawing.Size(84, 13);
            this.lblRoleClaimType.TabIndex = 25;
            this.lblRoleClaimType.Text = "Role Claim Type";
            // 
            // lblRealNameClaimType
            // 
            this.lblRealNameClaimType.AutoSize = true;
            this.lblRealNameClaimType.Location = new System.Drawing.Point(13, 102);
            this.lblRealNameClaimType.Name = "lblRealNameClaimType";
            this.lblRealNameClaimType.Size = new System.Drawing.Size(115, 13);
            this.lblRealNameClaimType.TabIndex = 24;
            this.lblRealNameClaimType.Text = "Real Name Claim Type";
            // 
            // lblSAMLDescription
            // 
            this.lblSAMLDescription.AutoSize = true;
            this.lblSAMLDescription.Location = new System.Drawing.Point(13, 21);
            this.lblSAMLDescription.MaximumSize = new System.Drawing.Size(500, 0);
            this.lblSAMLDescription.Name = "lblSAMLDescription";
            this.lblSAMLDescription.Size = new System.Drawing.Size(354, 13);
            this.lblSAMLDescription.TabIndex = 23;
            this.lblSAMLDescription.Text = "These settings only apply when using a SAML or WS Federation provider.";
            // 
            // lblNameClaimType
            // 
            this.lblNameClaimType.AutoSize = true;
            this.lblNameClaimType.Location = new System.Drawing.Point(13, 54);
            this.lblNameClaimType.Name = "lblNameClaimType";
            this.lblNameClaimType.Size = new System.Drawing.Size(115, 13);
            this.lblNameClaimType.TabIndex = 0;
            this.lblNameClaimType.Text = "User Name Claim Type";
            // 
            // txtNameClaimType
            // 
            this.txtNameClaimType.Enabled = false;
            this.txtNameClaimType.Location = new System.Drawing.Point(12, 70);
            this.txtNameClaimType.Name = "txtNameClaimType";
            this.txtNameClaimType.Size = new System.Drawing.Size(499, 20);
            this.txtNameClaimType.TabIndex = 9;
            this.txtNameClaimType.TextChanged += new System.EventHandler(this.txtNameClaimType_TextChanged);
            // 
            // txtMetadata
            // 
            this.txtMetadata.Enabled = false;
            this.txtMetadata.Location = new System.Drawing.Point(12, 282);
            this.txtMetadata.Name = "txtMetadata";
            this.txtMetadata.Size = new System.Drawing.Size(499, 20);
            this.txtMetadata.TabIndex = 13;
            this.txtMetadata.TextChanged += new System.EventHandler(this.txtMetadata_TextChanged);
            // 
            // lblMetadata
            // 
            this.lblMetadata.AutoSize = true;
            this.lblMetadata.Location = new System.Drawing.Point(13, 265);
            this.lblMetadata.Name = "lblMetadata";
            this.lblMetadata.Size = new System.Drawing.Size(77, 13);
            this.lblMetadata.TabIndex = 3;
            this.lblMetadata.Text = "Metadata URL";
            // 
            // popTabCert
            // 
            this.popTabCert.Controls.Add(this.groupEncryptCert);
            this.popTabCert.Controls.Add(this.groupSignCert);
            this.popTabCert.Controls.Add(this.lblCertDescription);
            this.popTabCert.Controls.Add(this.cbRevocation);
            this.popTabCert.Controls.Add(this.cbValidation);
            this.popTabCert.Controls.Add(this.lblRevocation);
            this.popTabCert.Controls.Add(this.lblValidation);
            this.popTabCert.Location = new System.Drawing.Point(4, 22);
            this.popTabCert.Name = "popTabCert";
            this.popTabCert.Size = new System.Drawing.Size(527, 326);
            this.popTabCert.TabIndex = 5;
            this.popTabCert.Text = "Certificates";
            this.popTabCert.UseVisualStyleBackColor = true;
            // 
            // groupEncryptCert
            // 
            this.groupEncryptCert.Controls.Add(this.cbStoreNameEncrypt);
            this.groupEncryptCert.Controls.Add(this.cbStoreLocEncrypt);
            this.groupEncryptCert.Controls.Add(this.lblStoreNameEncrypt);
            this.groupEncryptCert.Controls.Add(this.lblStoreLocEncrypt);
            this.groupEncryptCert.Controls.Add(this.lblThumbprintEncrypt);
            this.groupEncryptCert.Controls.Add(this.txtThumbprintEncrypt);
            this.groupEncryptCert.Location = new System.Drawing.Point(278, 120);
            this.groupEncryptCert.Name = "groupEncryptCert";
            this.groupEncryptCert.Size = new System.Drawing.Size(236, 189);
            this.groupEncryptCert.TabIndex = 0;
            this.groupEncryptCert.TabStop = false;
            this.groupEncryptCert.Text = "Encryption Certificate";
            // 
            // cbStoreNameEncrypt
            // 
            this.cbStoreNameEncrypt.DisplayMember = "Name";
            this.cbStoreNameEncrypt.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbStoreNameEncrypt.Enabled = false;
            this.cbStoreNameEncrypt.FormattingEnabled = true;
            this.cbStoreNameEncrypt.Location = new System.Drawing.Point(9, 92);
            this.cbStoreNameEncrypt.Name = "cbStoreNameEncrypt";
            this.cbStoreNameEncrypt.Size = new System.Drawing.Size(207, 21);
            this.cbStoreNameEncrypt.TabIndex = 37;
            this.cbStoreNameEncrypt.ValueMember = "Value";
            this.cbStoreNameEncrypt.SelectedIndexChanged += new System.EventHandler(this.cbStoreNameEncrypt_SelectedIndexChanged);
            // 
            // cbStoreLocEncrypt
            // 
            this.cbStoreLocEncrypt.DisplayMember = "Name";
            this.cbStoreLocEncrypt.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbStoreLocEncrypt.Enabled = false;
            this.cbStoreLocEncrypt.FormattingEnabled = true;
            this.cbStoreLocEncrypt.Location = new System.Drawing.Point(9, 41);
            this.cbStoreLocEncrypt.Name = "cbStoreLocEncrypt";
            this.cbStoreLocEncrypt.Size = new System.Drawing.Size(207, 21);
            this.cbStoreLocEncrypt.TabIndex = 36;
            this.cbStoreLocEncrypt.ValueMember = "Value";
            this.cbStoreLocEncrypt.SelectedIndexChanged += new System.EventHandler(this.cbStoreLocEncrypt_SelectedIndexChanged);
            // 
            // lblStoreNameEncrypt
            // 
            this.lblStoreNameEncrypt.AutoSize = true;
            this.lblStoreNameEncrypt.Location = new System.Drawing.Point(6, 76);
            this.lblStoreNameEncrypt.Name = "lblStoreNameEncrypt";
            this.lblStoreNameEncrypt.Size = new System.Drawing.Size(63, 13);
            this.lblStoreNameEncrypt.TabIndex = 36;
            this.lblStoreNameEncrypt.Text = "Store Name";
            // 
            // lblStoreLocEncrypt
            // 
            this.lblStoreLocEncrypt.AutoSize = true;
            this.lblStoreLocEncrypt.Location = new System.Drawing.Point(6, 25);
            this.lblStoreLocEncrypt.Name = "lblStoreLocEncrypt";
            this.lblStoreLocEncrypt.Size = new System.Drawing.Size(76, 13);
            this.lblStoreLocEncrypt.TabIndex = 35;
            this.lblStoreLocEncrypt.Text = "Store Location";
            // 
            // lblThumbprintEncrypt
            // 
            this.lblThumbprintEncrypt.AutoSize = true;
            this.lblThumbprintEncrypt.Location = new System.Drawing.Point(6, 129);
            this.lblThumbprintEncrypt.Name = "lblThumbprintEncrypt";
            this.lblThumbprintEncrypt.Size = new System.Drawing.Size(60, 13);
            this.lblThumbprintEncrypt.TabIndex = 30;
            this.lblThumbprintEncrypt.Text = "Thumbprint";
            // 
            // txtThumbprintEncrypt
            // 
            this.txtThumbprintEncrypt.Enabled = false;
            this.txtThumbprintEncrypt.Location = new System.Drawing.Point(9, 146);
            this.txtThumbprintEncrypt.Name = "txtThumbprintEncrypt";
            this.txtThumbprintEncrypt.Size = new System.Drawing.Size(207, 20);
            this.txtThumbprintEncrypt.TabIndex = 38;
            this.txtThumbprintEncrypt.TextChanged += new System.EventHandler(this.txtThumbprintEncrypt_TextChanged);
            // 
            // groupSignCert
            // 
            this.groupSignCert.Controls.Add(this.cbStoreNameSign);
            this.groupSignCert.Controls.Add(this.cbStoreLocSign);
            this.groupSignCert.Controls.Add(this.lblStoreNameSign);
            this.groupSignCert.Controls.Add(this.lblStoreLocSign);
            this.groupSignCert.Controls.Add(this.lblThumbprintSign);
            this.groupSignCert.Controls.Add(this.txtThumbprintSign);
            this.groupSignCert.Location = new System.Drawing.Point(15, 120);
            this.groupSignCert.Name = "groupSignCert";
            this.groupSignCert.Size = new System.Drawing.Size(236, 189);
            this.groupSignCert.TabIndex = 38;
            this.groupSignCert.TabStop = false;
            this.groupSignCert.Text = "Signing Certificate";
            // 
            // cbStoreNameSign
            // 
            this.cbStoreNameSign.DisplayMember = "Name";
            this.cbStoreNameSign.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbStoreNameSign.Enabled = false;
            this.cbStoreNameSign.FormattingEnabled = true;
            this.cbStoreNameSign.Location = new System.Drawing.Point(9, 92);
            this.cbStoreNameSign.Name = "cbStoreNameSign";
            this.cbStoreNameSign.Size = new System.Drawing.Size(207, 21);
            this.cbStoreNameSign.TabIndex = 34;
            this.cbStoreNameSign.ValueMember = "Value";
            this.cbStoreNameSign.SelectedIndexChanged += new System.EventHandler(this.cbStoreNameSign_SelectedIndexChanged);
            // 
            // cbStoreLocSign
            // 
            this.cbStoreLocSign.DisplayMember = "Name";
            this.cbStoreLocSign.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbStoreLocSign.Enabled = false;
            this.cbStoreLocSign.FormattingEnabled = true;
            this.cbStoreLocSign.Location = new System.Drawing.Point(9, 41);
            this.cbStoreLocSign.Name = "cbStoreLocSign";
            this.cbStoreLocSign.Size = new System.Drawing.Size(207, 21);
            this.cbStoreLocSign.TabIndex = 33;
            this.cbStoreLocSign.ValueMember = "Value";
            this.cbStoreLocSign.SelectedIndexChanged += new System.EventHandler(this.cbStoreLocSign_SelectedIndexChanged);
            // 
            // lblStoreNameSign
            // 
            this.lblStoreNameSign.AutoSize = true;
            this.lblStoreNameSign.Location = new System.Drawing.Point(6, 76);
            this.lblStoreNameSign.Name = "lblStoreNameSign";
            this.lblStoreNameSign.Size = new System.Drawing.Size(63, 13);
            this.lblStoreNameSign.TabIndex = 40;
            this.lblStoreNameSign.Text = "Store Name";
            // 
            // lblStoreLocSign
            // 
            this.lblStoreLocSign.AutoSize = true;
            this.lblStoreLocSign.Location = new System.Drawing.Point(6, 25);
            this.lblStoreLocSign.Name = "lblStoreLocSign";
            this.lblStoreLocSign.Size = new System.Drawing.Size(76, 13);
            this.lblStoreLocSign.TabIndex = 39;
            this.lblStoreLocSign.Text = "Store Location";
            // 
            // lblThumbprintSign
            // 
            this.lblThumbprintSign.AutoSize = true;
            this.lblThumbprintSign.Location = new System.Drawing.Point(9, 129);
            this.lblThumbprintSign.Name = "lblThumbprintSign";
            this.lblThumbprintSign.Size = new System.Drawing.Size(60, 13);
            this.lblThumbprintSign.TabIndex = 29;
            this.lblThumbprintSign.Text = "Thumbprint";
            // 
            // txtThumbprintSign
            // 
            this.txtThumbprintSign.Enabled = false;
            this.txtThumbprintSign.Location = new System.Drawing.Point(9, 145);
            this.txtThumbprintSign.Name = "txtThumbprintSign";
            this.txtThumbprintSign.Size = new System.Drawing.Size(207, 20);
            this.txtThumbprintSign.TabIndex = 35;
            this.txtThumbprintSign.TextChanged += new System.EventHandler(this.txtThumbprintSign_TextChanged);
            // 
            // lblCertDescription
            // 
            this.lblCertDescription.AutoSize = true;
            this.lblCertDescription.Location = new System.Drawing.Point(12, 20);
            this.lblCertDescription.MaximumSize = new System.Drawing.Size(500, 0);
            this.lblCertDescription.Name = "lblCertDescription";
            this.lblCertDescription.Size = new System.Drawing.Size(332, 13);
            this.lblCertDescription.TabIndex = 37;
            this.lblCertDescription.Text = "Certificates only need to be configured if using a SAML provider type.";
            // 
            // cbRevocation
            // 
            this.cbRevocation.DisplayMember = "Name";
            this.cbRevocation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbRevocation.Enabled = false;
            this.cbRevocation.FormattingEnabled = true;
            this.cbRevocation.Location = new System.Drawing.Point(279, 70);
            this.cbRevocation.Name = "cbRevocation";
            this.cbRevocation.Size = new System.Drawing.Size(235, 21);
            this.cbRevocation.TabIndex = 32;
            this.cbRevocation.ValueMember = "Value";
            this.cbRevocation.SelectedIndexChanged += new System.EventHandler(this.cbRevocation_SelectedIndexChanged);
            // 
            // cbValidation
            // 
            this.cbValidation.DisplayMember = "Name";
            this.cbValidation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbValidation.Enabled = false;
            this.cbValidation.FormattingEnabled = true;
            this.cbValidation.Location = new System.Drawing.Point(15, 70);
            this.cbValidation.Name = "cbValidation";
            this.cbValidation.Size = new System.Drawing.Size(236, 21);
            this.cbValidation.TabIndex = 31;
            this.cbValidation.ValueMember = "Value";
            this.cbValidation.SelectedIndexChanged += new System.EventHandler(this.cbValidation_SelectedIndexChanged);
            // 
            // lblRevocation
            // 
            this.lblRevocation.AutoSize = true;
            this.lblRevocation.Location = new System.Drawing.Point(275, 54);
            this.lblRevocation.Name = "lblRevocation";
            this.lblRevocation.Size = new System.Drawing.Size(92, 13);
            this.lblRevocation.TabIndex = 36;
            this.lblRevocation.Text = "Revocation Mode";
            // 
            // lblValidation
            // 
            this.lblValidation.AutoSize = true;
            this.lblValidation.Location = new System.Drawing.Point(12, 54);
            this.lblValidation.Name = "lblValidation";
            this.lblValidation.Size = new System.Drawing.Size(83, 13);
            this.lblValidation.TabIndex = 35;
            this.lblValidation.Text = "Validation Mode";
            // 
            // popTabCallback
            // 
            this.popTabCallback.Controls.Add(this.btnRemoveUrl);
            this.popTabCallback.Controls.Add(this.btnAddUrl);
            this.popTabCallback.Controls.Add(this.urlList);
            this.popTabCallback.Controls.Add(this.lblUrlList);
            this.popTabCallback.Controls.Add(this.cbCallbackFilterMode);
            this.popTabCallback.Controls.Add(this.lblCallbackFilterMode);
            this.popTabCallback.Controls.Add(this.lblCallbackDescription);
            this.popTabCallback.Location = new System.Drawing.Point(4, 22);
            this.popTabCallback.Name = "popTabCallback";
            this.popTabCallback.Size = new System.Drawing.Size(527, 326);
            this.popTabCallback.TabIndex = 6;
            this.popTabCallback.Text = "Callback Filter";
            this.popTabCallback.UseVisualStyleBackColor = true;
            // 
            // btnRemoveUrl
            // 
            this.btnRemoveUrl.Enabled = false;
            this.btnRemoveUrl.Location = new System.Drawing.Point(116, 288);
            this.btnRemoveUrl.Name = "btnRemoveUrl";
            this.btnRemoveUrl.Size = new System.Drawing.Size(75, 23);
            this.btnRemoveUrl.TabIndex = 4;
            this.btnRemoveUrl.Text = "Remove";
            this.btnRemoveUrl.UseVisualStyleBackColor = true;
            this.btnRemoveUrl.Click += new System.EventHandler(this.btnRemoveUrl_Click);
            // 
            // btnAddUrl
            // 
            this.btnAddUrl.Enabled = false;
            this.btnAddUrl.Location = new System.Drawing.Point(17, 288);
            this.btnAddUrl.Name = "btnAddUrl";
            this.btnAddUrl.Size = new System.Drawing.Size(75, 23);
            this.btnAddUrl.TabIndex = 3;
            this.btnAddUrl.Text = "Add";
            this.btnAddUrl.UseVisualStyleBackColor = true;
            this.btnAddUrl.Click += new System.EventHandler(this.btnAddUrl_Click);
            // 
            // urlList
            // 
            this.urlList.FormattingEnabled = true;
            this.urlList.Location = new System.Drawing.Point(17, 148);
            this.urlList.Name = "urlList";
            this.urlList.Size = new System.Drawing.Size(493, 134);
            this.urlList.TabIndex = 4;
            this.urlList.SelectedIndexChanged += new System.EventHandler(this.urlList_SelectedIndexChanged);
            // 
            // lblUrlList
            // 
            this.lblUrlList.AutoSize = true;
            this.lblUrlList.Location = new System.Drawing.Point(14, 132);
            this.lblUrlList.Name = "lblUrlList";
            this.lblUrlList.Size = new System.Drawing.Size(48, 13);
            this.lblUrlList.TabIndex = 3;
            this.lblUrlList.Text = "URL List";
            // 
            // cbCallbackFilterMode
            // 
            this.cbCallbackFilterMode.DisplayMember = "Name";
            this.cbCallbackFilterMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCallbackFilterMode.Enabled = false;
            this.cbCallbackFilterMode.FormattingEnabled = true;
            this.cbCallbackFilterMode.Location = new System.Drawing.Point(17, 91);
            this.cbCallbackFilterMode.Name = "cbCallbackFilterMode";
            this.cbCallbackFilterMode.Size = new System.Drawing.Size(196, 21);
            this.cbCallbackFilterMode.TabIndex = 2;
            this.cbCallbackFilterMode.ValueMember = "Value";
            this.cbCallbackFilterMode.SelectedIndexChanged += new System.EventHandler(this.cbCallbackFilterMode_SelectedIndexChanged);
            // 
            // lblCallbackFilterMode
            // 
            this.lblCallbackFilterMode.AutoSize = true;
            this.lblCallbackFilterMode.Location = new System.Drawing.Point(14, 75);
            this.lblCallbackFilterMode.Name = "lblCallbackFilterMode";
            this.lblCallbackFilterMode.Size = new System.Drawing.Size(103, 13);
            this.lblCallbackFilterMode.TabIndex = 1;
            this.lblCallbackFilterMode.Text = "Callback Filter Mode";
            // 
            // lblCallbackDescription
            // 
            this.lblCallbackDescription.AutoSize = true;
            this.lblCallbackDescription.Location = new System.Drawing.Point(14, 18);
            this.lblCallbackDescription.MaximumSize = new System.Drawing.Size(500, 0);
            this.lblCallbackDescription.Name = "lblCallbackDescription";
            this.lblCallbackDescription.Size = new System.Drawing.Size(486, 26);
            this.lblCallbackDescription.TabIndex = 0;
            this.lblCallbackDescription.Text = "Unless whitelisting is turned off, only the callback URLs listed below will be al" +
    "lowed. All other callback values will present HTTP 400 errors. URLs are case sen" +
    "sitive.";
            // 
            // popTabSplash
            // 
            this.popTabSplash.Controls.Add(this.lblSplashDescription);
            this.popTabSplash.Controls.Add(this.chkDisplaySplash);
            this.popTabSplash.Controls.Add(this.numExpire);
            this.popTabSplash.Controls.Add(this.lblExpire);
            this.popTabSplash.Controls.Add(this.txtLocation);
            this.popTabSplash.Controls.Add(this.chkCache);
            this.popTabSplash.Controls.Add(this.lblLocation);
            this.popTabSplash.Location = new System.Drawing.Point(4, 22);
            this.popTabSplash.Name = "popTabSplash";
            this.popTabSplash.Size = new System.Drawing.Size(527, 326);
            this.popTabSplash.TabIndex = 4;
            this.popTabSplash.Text = "Splash Screen";
            this.popTabSplash.UseVisualStyleBackColor = true;
            // 
            // lblSplashDescription
            // 
            this.lblSplashDescription.AutoSize = true;
            this.lblSplashDescription.Location = new System.Drawing.Point(20, 16);
            this.lblSplashDescription.MaximumSize = new System.Drawing.Size(500, 0);
            this.lblSplashDescription.Name = "lblSplashDescription";
            this.lblSplashDescription.Size = new System.Drawing.Size(348, 13);
            this.lblSplashDescription.TabIndex = 27;
            this.lblSplashDescription.Text = "Optional settings to display a splash screen or terms of use page on login";
            // 
            // ConfigureIDPTentants
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(1067, 461);
            this.Controls.Add(this.userPopGroup);
            this.Controls.Add(this.tenantGroup);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnRemoveTenant);
            this.Controls.Add(this.btnAddTenant);
            this.Controls.Add(this.lblTenants);
            this.Controls.Add(this.tenantsList);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConfigureIDPTentants";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Configure Tentants";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ConfigureIDPTentants_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ConfigureTentants_Unload);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.grpProvider.ResumeLayout(false);
            this.grpProvider.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numExpire)).EndInit();
            this.tenantGroup.ResumeLayout(false);
            this.tenantGroup.PerformLayout();
            this.userPopGroup.ResumeLayout(false);
            this.userPopTabControl.ResumeLayout(false);
            this.popTabBasic.ResumeLayout(false);
            this.popTabBasic.PerformLayout();
            this.popTabCAC.ResumeLayout(false);
            this.popTabCAC.PerformLayout();
            this.popTabCAS.ResumeLayout(false);
            this.popTabCAS.PerformLayout();
            this.popTabSAML.ResumeLayout(false);
            this.popTabSAML.PerformLayout();
            this.popTabCert.ResumeLayout(false);
            this.popTabCert.PerformLayout();
            this.groupEncryptCert.ResumeLayout(false);
            this.groupEncryptCert.PerformLayout();
            this.groupSignCert.ResumeLayout(false);
            this.groupSignCert.PerformLayout();
            this.popTabCallback.ResumeLayout(false);
            this.popTabCallback.PerformLayout();
            this.popTabSplash.ResumeLayout(false);
            this.popTabSplash.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.ToolTip nameTooltip;
        private System.Windows.Forms.ToolTip rootTooltip;
        private System.Windows.Forms.ToolTip popNameTooltip;
        private System.Windows.Forms.ToolTip appServerTooltip;
        private System.Windows.Forms.ToolTip datasourceLabelTooltip;
        private System.Windows.Forms.ToolTip providerNameTooltip;
        private System.Windows.Forms.ToolTip onbaseAuthTooltip;
        private System.Windows.Forms.ToolTip autoLoginTooltip;
        private System.Windows.Forms.ToolTip cacTooltip;
        private System.Windows.Forms.ToolTip pivTooltip;
        private System.Windows.Forms.ToolTip casTooltip;
        private System.Windows.Forms.ToolTip samlTooltip;
        private System.Windows.Forms.ToolTip wsfedTooltip;
        private System.Windows.Forms.ToolTip casURLTooltip;
        private System.Windows.Forms.ToolTip nameClaimTooltip;
        private System.Windows.Forms.ToolTip realNameClaimTooltip;
        private System.Windows.Forms.ToolTip roleClaimTooltip;
        private System.Windows.Forms.ToolTip emailClaimTooltip;
        private System.Windows.Forms.ToolTip metadataTooltip;
        private System.Windows.Forms.ToolTip displaySplashTooltip;
        private System.Windows.Forms.ToolTip locationTooltip;
        private System.Windows.Forms.ToolTip cacheTooltip;
        private System.Windows.Forms.ToolTip expireLabelTooltip;
        private System.Windows.Forms.ToolTip numExpireTooltip;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ListBox tenantsList;
        private System.Windows.Forms.Label lblTenants;
        private System.Windows.Forms.Button btnAddTenant;
        private System.Windows.Forms.Button btnRemoveTenant;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.Label lblRoot;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.TextBox txtRoot;
        private System.Windows.Forms.Label lblUserPopulations;
        private System.Windows.Forms.ListBox populationList;
        private System.Windows.Forms.Button btnRemovePop;
        private System.Windows.Forms.Button btnAddPop;
        private System.Windows.Forms.Label lblPopName;
        private System.Windows.Forms.Label lblAppServer;
        private System.Windows.Forms.Label lblDatasource;
        private System.Windows.Forms.TextBox txtPopName;
        private System.Windows.Forms.TextBox txtAppServer;
        private System.Windows.Forms.TextBox txtDatasource;
        private System.Windows.Forms.Label lblLocation;
        private System.Windows.Forms.TextBox txtLocation;
        private System.Windows.Forms.GroupBox grpProvider;
        private System.Windows.Forms.RadioButton radioSAML;
        private System.Windows.Forms.RadioButton radioAutoLogin;
        private System.Windows.Forms.RadioButton radioCAS;
        private System.Windows.Forms.RadioButton radioOnBase;
        private System.Windows.Forms.RadioButton radioCAC;
        private System.Windows.Forms.CheckBox chkCache;
        private System.Windows.Forms.NumericUpDown numExpire;
        private System.Windows.Forms.Label lblExpire;
        private System.Windows.Forms.CheckBox chkDisplaySplash;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.GroupBox tenantGroup;
        private System.Windows.Forms.GroupBox userPopGroup;
        private System.Windows.Forms.Label lblProviderName;
        private System.Windows.Forms.TextBox txtProviderName;
        private System.Windows.Forms.ToolStripMenuItem tenantsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addTenantToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem userPopulationsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addUserPopulationToolStripMenuItem;
        private System.Windows.Forms.TextBox txtCASURL;
        private System.Windows.Forms.Label lblCASURL;
        private System.Windows.Forms.TextBox txtNameClaimType;
        private System.Windows.Forms.TextBox txtMetadata;
        private System.Windows.Forms.Label lblMetadata;
        private System.Windows.Forms.Label lblNameClaimType;
        private System.Windows.Forms.TabControl userPopTabControl;
        private System.Windows.Forms.TabPage popTabBasic;
        private System.Windows.Forms.TabPage popTabCAC;
        private System.Windows.Forms.TabPage popTabCAS;
        private System.Windows.Forms.TabPage popTabSAML;
        private System.Windows.Forms.TabPage popTabSplash;
        private System.Windows.Forms.Label lblCASDescription;
        private System.Windows.Forms.Label lblSplashDescription;
        private System.Windows.Forms.CheckBox chkStripDomain;
        private System.Windows.Forms.Label lblCACDescription;
        private System.Windows.Forms.Label lblSAMLDescription;
        private System.Windows.Forms.ComboBox cbDirectoryService;
        private System.Windows.Forms.ComboBox cbUserGroupSync;
        private System.Windows.Forms.Label lblDirectoryService;
        private System.Windows.Forms.Label lblUserGroupSync;
        private System.Windows.Forms.TextBox txtEmailClaimType;
        private System.Windows.Forms.TextBox txtRoleClaimType;
        private System.Windows.Forms.TextBox txtRealNameClaimType;
        private System.Windows.Forms.Label lblEmailClaimType;
        private System.Windows.Forms.Label lblRoleClaimType;
        private System.Windows.Forms.Label lblRealNameClaimType;
        private System.Windows.Forms.RadioButton radioWSFed;
        private System.Windows.Forms.RadioButton radioPIV;
        private System.Windows.Forms.TabPage popTabCert;
        private System.Windows.Forms.ComboBox cbRevocation;
        private System.Windows.Forms.ComboBox cbValidation;
        private System.Windows.Forms.Label lblRevocation;
        private System.Windows.Forms.Label lblValidation;
        private System.Windows.Forms.TextBox txtThumbprintEncrypt;
        private System.Windows.Forms.TextBox txtThumbprintSign;
        private System.Windows.Forms.Label lblThumbprintSign;
        private System.Windows.Forms.Label lblThumbprintEncrypt;
        private System.Windows.Forms.Label lblCertDescription;
        private System.Windows.Forms.GroupBox groupEncryptCert;
        private System.Windows.Forms.GroupBox groupSignCert;
        private System.Windows.Forms.Label lblStoreNameEncrypt;
        private System.Windows.Forms.Label lblStoreLocEncrypt;
        private System.Windows.Forms.Label lblStoreNameSign;
        private System.Windows.Forms.Label lblStoreLocSign;
        private System.Windows.Forms.ComboBox cbStoreNameEncrypt;
        private System.Windows.Forms.ComboBox cbStoreLocEncrypt;
        private System.Windows.Forms.ComboBox cbStoreNameSign;
        private System.Windows.Forms.ComboBox cbStoreLocSign;
        private System.Windows.Forms.TabPage popTabCallback;
        private System.Windows.Forms.Label lblCallbackDescription;
        private System.Windows.Forms.ComboBox cbCallbackFilterMode;
        private System.Windows.Forms.Label lblCallbackFilterMode;
        private System.Windows.Forms.ListBox urlList;
        private System.Windows.Forms.Label lblUrlList;
        private System.Windows.Forms.Button btnRemoveUrl;
        private System.Windows.Forms.Button btnAddUrl;
    }
}
