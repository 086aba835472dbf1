namespace Meldanix.Web.ManagementConsole.Logging
{
    partial class LoggingFrameRoutes
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( LoggingFrameRoutes ) );
            this.gbRouteDefinitions = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.bRemove = new System.Windows.Forms.Button();
            this.bAdd = new System.Windows.Forms.Button();
            this.Routes = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.gbRouteDefinition = new System.Windows.Forms.GroupBox();
            this.scrollPanel = new System.Windows.Forms.Panel();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.gbGlobal = new System.Windows.Forms.GroupBox();
            this.bufferedTableLayout2 = new BufferedTableLayout();
            this.truncateLogValuesNup = new System.Windows.Forms.NumericUpDown();
            this.sourceNameTxb = new System.Windows.Forms.TextBox();
            this.sourceNameLbl = new System.Windows.Forms.Label();
            this.truncateLogValuesLbl = new System.Windows.Forms.Label();
            this.selfDebugChk = new System.Windows.Forms.CheckBox();
            this.layoutMain = new BufferedTableLayout();
            this.gbDestination = new System.Windows.Forms.GroupBox();
            this.layoutDestination = new BufferedTableLayout();
            this.lOutputFormat = new System.Windows.Forms.Label();
            this.lType = new System.Windows.Forms.Label();
            this.flowLayoutPanel3 = new System.Windows.Forms.FlowLayoutPanel();
            this.textFileSize = new System.Windows.Forms.TextBox();
            this.cbFileRollAtLimit = new System.Windows.Forms.CheckBox();
            this.textSplunkToken = new System.Windows.Forms.TextBox();
            this.textServerUrl = new System.Windows.Forms.TextBox();
            this.lSplunkToken = new System.Windows.Forms.Label();
            this.cbSinkType = new System.Windows.Forms.ComboBox();
            this.lServerUrl = new System.Windows.Forms.Label();
            this.lFilename = new System.Windows.Forms.Label();
            this.textFilename = new System.Windows.Forms.TextBox();
            this.lFileSize = new System.Windows.Forms.Label();
            this.lFileRetainedCount = new System.Windows.Forms.Label();
            this.nFileRetainedCount = new System.Windows.Forms.NumericUpDown();
            this.textSource = new System.Windows.Forms.TextBox();
            this.lSource = new System.Windows.Forms.Label();
            this.lSplunkHost = new System.Windows.Forms.Label();
            this.lSplunkIndex = new System.Windows.Forms.Label();
            this.lSplunkSourceType = new System.Windows.Forms.Label();
            this.lSplunkSource = new System.Windows.Forms.Label();
            this.textSplunkHost = new System.Windows.Forms.TextBox();
            this.textSplunkIndex = new System.Windows.Forms.TextBox();
            this.textSplunkSourceType = new System.Windows.Forms.TextBox();
            this.textSplunkSource = new System.Windows.Forms.TextBox();
            this.cbOutputFormat = new System.Windows.Forms.ComboBox();
            this.lRollInterval = new System.Windows.Forms.Label();
            this.cbRollInterval = new System.Windows.Forms.ComboBox();
            this.gbFilteringOptions = new System.Windows.Forms.GroupBox();
            this.layoutFiltering = new BufferedTableLayout();
            this.lMinError = new System.Windows.Forms.Label();
            this.cbMinError = new System.Windows.Forms.ComboBox();
            this.lMaxError = new System.Windows.Forms.Label();
            this.cbMaxError = new System.Windows.Forms.ComboBox();
            this.textExcludeProfiles = new System.Windows.Forms.TextBox();
            this.textIncludeProfiles = new System.Windows.Forms.TextBox();
            this.tagExcludedProfiles = new TagEditBox();
            this.tagIncludeProfiles = new TagEditBox();
            this.lIncProfiles = new System.Windows.Forms.Label();
            this.lExcProfiles = new System.Windows.Forms.Label();
            this.lRouteDescription = new System.Windows.Forms.Label();
            this.gbSourceDetails = new System.Windows.Forms.GroupBox();
            this.layoutSource = new BufferedTableLayout();
            this.lSourceType = new System.Windows.Forms.Label();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.rbDiagEvent = new System.Windows.Forms.RadioButton();
            this.rbAuditEvent = new System.Windows.Forms.RadioButton();
            this.cbEnableIPMasking = new System.Windows.Forms.CheckBox();
            this.lName = new System.Windows.Forms.Label();
            this.cbEnabled = new System.Windows.Forms.CheckBox();
            this.pErrorBox = new System.Windows.Forms.Panel();
            this.textName = new System.Windows.Forms.TextBox();
            this.gbRouteDefinitions.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.gbRouteDefinition.SuspendLayout();
            this.scrollPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.gbGlobal.SuspendLayout();
            this.bufferedTableLayout2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.truncateLogValuesNup)).BeginInit();
            this.layoutMain.SuspendLayout();
            this.gbDestination.SuspendLayout();
            this.layoutDestination.SuspendLayout();
            this.flowLayoutPanel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nFileRetainedCount)).BeginInit();
            this.gbFilteringOptions.SuspendLayout();
            this.layoutFiltering.SuspendLayout();
            this.gbSourceDetails.SuspendLayout();
            this.layoutSource.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.pErrorBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbRouteDefinitions
            // 
            this.gbRouteDefinitions.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.gbRouteDefinitions.BackColor = System.Drawing.SystemColors.Control;
            this.gbRouteDefinitions.Controls.Add( this.tableLayoutPanel1 );
            this.gbRouteDefinitions.Controls.Add( this.Routes );
            this.gbRouteDefinitions.Location = new System.Drawing.Point( 8, 7 );
            this.gbRouteDefinitions.Margin = new System.Windows.Forms.Padding( 7, 6, 7, 6 );
            this.gbRouteDefinitions.Name = "gbRouteDefinitions";
            this.gbRouteDefinitions.Padding = new System.Windows.Forms.Padding( 13, 12, 13, 12 );
            this.gbRouteDefinitions.Size = new System.Drawing.Size( 324, 868 );
            this.gbRouteDefinitions.TabIndex = 0;
            this.gbRouteDefinitions.TabStop = false;
            this.gbRouteDefinitions.Text = "Route Definitions";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tableLayoutPanel1.BackColor = System.Drawing.SystemColors.Control;
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle( System.Windows.Forms.SizeType.Percent, 15F ) );
            this.tableLayoutPanel1.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle( System.Windows.Forms.SizeType.Percent, 70F ) );
            this.tableLayoutPanel1.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle( System.Windows.Forms.SizeType.Percent, 15F ) );
            this.tableLayoutPanel1.Controls.Add( this.panel3, 1, 0 );
            this.tableLayoutPanel1.Location = new System.Drawing.Point( 13, 812 );
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding( 3, 2, 3, 2 );
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add( new System.Windows.Forms.RowStyle( System.Windows.Forms.SizeType.Percent, 100F ) );
            this.tableLayoutPanel1.Size = new System.Drawing.Size( 295, 34 );
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // panel3
            // 
            this.panel3.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.panel3.AutoSize = true;
            this.panel3.BackColor = System.Drawing.SystemColors.Control;
            this.panel3.Controls.Add( this.bRemove );
            this.panel3.Controls.Add( this.bAdd );
            this.panel3.Location = new System.Drawing.Point( 44, 0 );
            this.panel3.Margin = new System.Windows.Forms.Padding( 0 );
            this.panel3.MaximumSize = new System.Drawing.Size( 400, 34 );
            this.panel3.MinimumSize = new System.Drawing.Size( 180, 30 );
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size( 206, 34 );
            this.panel3.TabIndex = 0;
            // 
            // bRemove
            // 
            this.bRemove.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.bRemove.AutoSize = true;
            this.bRemove.Location = new System.Drawing.Point( 108, 4 );
            this.bRemove.Margin = new System.Windows.Forms.Padding( 3, 2, 3, 2 );
            this.bRemove.MaximumSize = new System.Drawing.Size( 0, 30 );
            this.bRemove.Name = "bRemove";
            this.bRemove.Size = new System.Drawing.Size( 70, 30 );
            this.bRemove.TabIndex = 1;
            this.bRemove.Text = "Remove";
            this.bRemove.UseVisualStyleBackColor = true;
            this.bRemove.Click += new System.EventHandler( this.bRemove_Click );
            // 
            // bAdd
            // 
            this.bAdd.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.bAdd.AutoSize = true;
            this.bAdd.Location = new System.Drawing.Point( 22, 4 );
            this.bAdd.Margin = new System.Windows.Forms.Padding( 3, 2, 3, 2 );
            this.bAdd.MaximumSize = new System.Drawing.Size( 0, 30 );
            this.bAdd.Name = "bAdd";
            this.bAdd.Size = new System.Drawing.Size( 43, 30 );
            this.bAdd.TabIndex = 0;
            this.bAdd.Text = "Add";
            this.bAdd.UseVisualStyleBackColor = true;
            this.bAdd.Click += new System.EventHandler( this.bAdd_Click );
            // 
            // Routes
            // 
            this.Routes.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.Routes.Columns.AddRange( new System.Windows.Forms.ColumnHeader[] { this.columnHeader1 } );
            this.Routes.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.Routes.HideSelection = false;
            this.Routes.Location = new System.Drawing.Point( 13, 34 );
            this.Routes.Margin = new System.Windows.Forms.Padding( 0 );
            this.Routes.Name = "Routes";
            this.Routes.Size = new System.Drawing.Size( 295, 774 );
            this.Routes.TabIndex = 0;
            this.Routes.UseCompatibleStateImageBehavior = false;
            this.Routes.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Route Name";
            this.columnHeader1.Width = 213;
            // 
            // gbRouteDefinition
            // 
            this.gbRouteDefinition.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.gbRouteDefinition.BackColor = System.Drawing.SystemColors.Control;
            this.gbRouteDefinition.Controls.Add( this.scrollPanel );
            this.gbRouteDefinition.Location = new System.Drawing.Point( 8, 172 );
            this.gbRouteDefinition.Margin = new System.Windows.Forms.Padding( 0 );
            this.gbRouteDefinition.Name = "gbRouteDefinition";
            this.gbRouteDefinition.Padding = new System.Windows.Forms.Padding( 0 );
            this.gbRouteDefinition.Size = new System.Drawing.Size( 796, 698 );
            this.gbRouteDefinition.TabIndex = 0;
            this.gbRouteDefinition.TabStop = false;
            this.gbRouteDefinition.Text = "Route Definition";
            // 
            // scrollPanel
            // 
            this.scrollPanel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.scrollPanel.AutoScroll = true;
            this.scrollPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.scrollPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.scrollPanel.Controls.Add( this.layoutMain );
            this.scrollPanel.Location = new System.Drawing.Point( 12, 34 );
            this.scrollPanel.Margin = new System.Windows.Forms.Padding( 0 );
            this.scrollPanel.Name = "scrollPanel";
            this.scrollPanel.Size = new System.Drawing.Size( 775, 646 );
            this.scrollPanel.TabIndex = 0;
            // 
            // splitContainer
            // 
            this.splitContainer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.Location = new System.Drawing.Point( 0, 0 );
            this.splitContainer.Margin = new System.Windows.Forms.Padding( 4, 4, 4, 4 );
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add( this.panel1 );
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add( this.panel2 );
            this.splitContainer.Size = new System.Drawing.Size( 1169, 886 );
            this.splitContainer.SplitterDistance = 345;
            this.splitContainer.SplitterWidth = 5;
            this.splitContainer.TabIndex = 0;
            this.splitContainer.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.Control;
            this.panel1.Controls.Add( this.gbRouteDefinitions );
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point( 0, 0 );
            this.panel1.Margin = new System.Windows.Forms.Padding( 3, 2, 3, 2 );
            this.panel1.MinimumSize = new System.Drawing.Size( 200, 0 );
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size( 343, 884 );
            this.panel1.TabIndex = 0;
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.SystemColors.Control;
            this.panel2.Controls.Add( this.gbGlobal );
            this.panel2.Controls.Add( this.gbRouteDefinition );
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point( 0, 0 );
            this.panel2.Margin = new System.Windows.Forms.Padding( 0 );
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size( 817, 884 );
            this.panel2.TabIndex = 1;
            // 
            // gbGlobal
            // 
            this.gbGlobal.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.gbGlobal.Controls.Add( this.bufferedTableLayout2 );
            this.gbGlobal.Location = new System.Drawing.Point( 8, 7 );
            this.gbGlobal.Margin = new System.Windows.Forms.Padding( 0 );
            this.gbGlobal.Name = "gbGlobal";
            this.gbGlobal.Padding = new System.Windows.Forms.Padding( 0 );
            this.gbGlobal.Size = new System.Drawing.Size( 792, 149 );
            this.gbGlobal.TabIndex = 2;
            this.gbGlobal.TabStop = false;
            // 
            // bufferedTableLayout2
            // 
            this.bufferedTableLayout2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.bufferedTableLayout2.AutoSize = true;
            this.bufferedTableLayout2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.bufferedTableLayout2.ColumnCount = 2;
            this.bufferedTableLayout2.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle( System.Windows.Forms.SizeType.Percent, 30F ) );
            this.bufferedTableLayout2.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle( System.Windows.Forms.SizeType.Percent, 70F ) );
            this.bufferedTableLayout2.Controls.Add( this.truncateLogValuesNup, 1, 4 );
            this.bufferedTableLayout2.Controls.Add( this.sourceNameTxb, 1, 0 );
            this.bufferedTableLayout2.Controls.Add( this.sourceNameLbl, 0, 0 );
            this.bufferedTableLayout2.Controls.Add( this.truncateLogValuesLbl, 0, 4 );
            this.bufferedTableLayout2.Controls.Add( this.selfDebugChk, 1, 2 );
            this.bufferedTableLayout2.Location = new System.Drawing.Point( 13, 34 );
            this.bufferedTableLayout2.Margin = new System.Windows.Forms.Padding( 4 );
            this.bufferedTableLayout2.Name = "bufferedTableLayout2";
            this.bufferedTableLayout2.RowCount = 3;
            this.bufferedTableLayout2.RowStyles.Add( new System.Windows.Forms.RowStyle() );
            this.bufferedTableLayout2.RowStyles.Add( new System.Windows.Forms.RowStyle() );
            this.bufferedTableLayout2.RowStyles.Add( new System.Windows.Forms.RowStyle() );
            this.bufferedTableLayout2.RowStyles.Add( new System.Windows.Forms.RowStyle() );
            this.bufferedTableLayout2.RowStyles.Add( new System.Windows.Forms.RowStyle() );
            this.bufferedTableLayout2.RowStyles.Add( new System.Windows.Forms.RowStyle( System.Windows.Forms.SizeType.Absolute, 25F ) );
            this.bufferedTableLayout2.Size = new System.Drawing.Size( 770, 90 );
            this.bufferedTableLayout2.TabIndex = 2;
            // 
            // truncateLogValuesNup
            // 
            this.truncateLogValuesNup.Location = new System.Drawing.Point( 235, 64 );
            this.truncateLogValuesNup.Margin = new System.Windows.Forms.Padding( 4 );
            this.truncateLogValuesNup.Maximum = new decimal( new int[] { 2147483647, 0, 0, 0 } );
            this.truncateLogValuesNup.Name = "truncateLogValuesNup";
            this.truncateLogValuesNup.Size = new System.Drawing.Size( 156, 22 );
            this.truncateLogValuesNup.TabIndex = 22;
            this.truncateLogValuesNup.Value = new decimal( new int[] { 1, 0, 0, 0 } );
            // 
            // sourceNameTxb
            // 
            this.sourceNameTxb.Cursor = System.Windows.Forms.Cursors.Default;
            this.sourceNameTxb.Location = new System.Drawing.Point( 235, 4 );
            this.sourceNameTxb.Margin = new System.Windows.Forms.Padding( 4 );
            this.sourceNameTxb.Name = "sourceNameTxb";
            this.sourceNameTxb.Size = new System.Drawing.Size( 531, 22 );
            this.sourceNameTxb.TabIndex = 0;
            // 
            // sourceNameLbl
            // 
            this.sourceNameLbl.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.sourceNameLbl.AutoSize = true;
            this.sourceNameLbl.Location = new System.Drawing.Point( 73, 9 );
            this.sourceNameLbl.Margin = new System.Windows.Forms.Padding( 4, 9, 4, 0 );
            this.sourceNameLbl.Name = "sourceNameLbl";
            this.sourceNameLbl.Size = new System.Drawing.Size( 154, 16 );
            this.sourceNameLbl.TabIndex = 0;
            this.sourceNameLbl.Text = "Event Log Source Name";
            // 
            // truncateLogValuesLbl
            // 
            this.truncateLogValuesLbl.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.truncateLogValuesLbl.AutoSize = true;
            this.truncateLogValuesLbl.Location = new System.Drawing.Point( 59, 69 );
            this.truncateLogValuesLbl.Margin = new System.Windows.Forms.Padding( 4, 9, 4, 0 );
            this.truncateLogValuesLbl.Name = "truncateLogValuesLbl";
            this.truncateLogValuesLbl.Size = new System.Drawing.Size( 168, 16 );
            this.truncateLogValuesLbl.TabIndex = 2;
            this.truncateLogValuesLbl.Text = "Maximum Message Length";
            // 
            // selfDebugChk
            // 
            this.selfDebugChk.AutoSize = true;
            this.selfDebugChk.Location = new System.Drawing.Point( 235, 36 );
            this.selfDebugChk.Margin = new System.Windows.Forms.Padding( 4, 6, 4, 4 );
            this.selfDebugChk.Name = "selfDebugChk";
            this.selfDebugChk.Size = new System.Drawing.Size( 94, 20 );
            this.selfDebugChk.TabIndex = 4;
            this.selfDebugChk.Text = "Self Debug";
            this.selfDebugChk.UseVisualStyleBackColor = true;
            // 
            // layoutMain
            // 
            this.layoutMain.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.layoutMain.AutoSize = true;
            this.layoutMain.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.layoutMain.BackColor = System.Drawing.SystemColors.Control;
            this.layoutMain.ColumnCount = 1;
            this.layoutMain.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle( System.Windows.Forms.SizeType.Percent, 100F ) );
            this.layoutMain.Controls.Add( this.gbDestination, 0, 4 );
            this.layoutMain.Controls.Add( this.gbFilteringOptions, 0, 3 );
            this.layoutMain.Controls.Add( this.lRouteDescription, 0, 0 );
            this.layoutMain.Controls.Add( this.gbSourceDetails, 0, 2 );
            this.layoutMain.Location = new System.Drawing.Point( 0, 0 );
            this.layoutMain.Margin = new System.Windows.Forms.Padding( 0 );
            this.layoutMain.Name = "layoutMain";
            this.layoutMain.RowCount = 5;
            this.layoutMain.RowStyles.Add( new System.Windows.Forms.RowStyle() );
            this.layoutMain.RowStyles.Add( new System.Windows.Forms.RowStyle() );
            this.layoutMain.RowStyles.Add( new System.Windows.Forms.RowStyle() );
            this.layoutMain.RowStyles.Add( new System.Windows.Forms.RowStyle() );
            this.layoutMain.RowStyles.Add( new System.Windows.Forms.RowStyle() );
            this.layoutMain.Size = new System.Drawing.Size( 786, 967 );
            this.layoutMain.TabIndex = 0;
            // 
            // gbDestination
            // 
            this.gbDestination.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.gbDestination.AutoSize = true;
            this.gbDestination.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.gbDestination.Controls.Add( this.layoutDestination );
            this.gbDestination.Location = new System.Drawing.Point( 4, 519 );
            this.gbDestination.Margin = new System.Windows.Forms.Padding( 4 );
            this.gbDestination.Name = "gbDestination";
            this.gbDestination.Padding = new System.Windows.Forms.Padding( 4 );
            this.gbDestination.Size = new System.Drawing.Size( 778, 444 );
            this.gbDestination.TabIndex = 3;
            this.gbDestination.TabStop = false;
            this.gbDestination.Text = "Destination";
            // 
            // layoutDestination
            // 
            this.layoutDestination.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.layoutDestination.AutoSize = true;
            this.layoutDestination.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.layoutDestination.ColumnCount = 2;
            this.layoutDestination.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle( System.Windows.Forms.SizeType.Percent, 30F ) );
            this.layoutDestination.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle( System.Windows.Forms.SizeType.Percent, 70F ) );
            this.layoutDestination.Controls.Add( this.lOutputFormat, 0, 13 );
            this.layoutDestination.Controls.Add( this.lType, 0, 0 );
            this.layoutDestination.Controls.Add( this.flowLayoutPanel3, 1, 8 );
            this.layoutDestination.Controls.Add( this.textSplunkToken, 1, 2 );
            this.layoutDestination.Controls.Add( this.textServerUrl, 1, 1 );
            this.layoutDestination.Controls.Add( this.lSplunkToken, 0, 2 );
            this.layoutDestination.Controls.Add( this.cbSinkType, 1, 0 );
            this.layoutDestination.Controls.Add( this.lServerUrl, 0, 1 );
            this.layoutDestination.Controls.Add( this.lFilename, 0, 7 );
            this.layoutDestination.Controls.Add( this.textFilename, 1, 7 );
            this.layoutDestination.Controls.Add( this.lFileSize, 0, 8 );
            this.layoutDestination.Controls.Add( this.lFileRetainedCount, 0, 10 );
            this.layoutDestination.Controls.Add( this.nFileRetainedCount, 1, 10 );
            this.layoutDestination.Controls.Add( this.textSource, 1, 11 );
            this.layoutDestination.Controls.Add( this.lSource, 0, 11 );
            this.layoutDestination.Controls.Add( this.lSplunkHost, 0, 6 );
            this.layoutDestination.Controls.Add( this.lSplunkIndex, 0, 3 );
            this.layoutDestination.Controls.Add( this.lSplunkSourceType, 0, 5 );
            this.layoutDestination.Controls.Add( this.lSplunkSource, 0, 4 );
            this.layoutDestination.Controls.Add( this.textSplunkHost, 1, 6 );
            this.layoutDestination.Controls.Add( this.textSplunkIndex, 1, 3 );
            this.layoutDestination.Controls.Add( this.textSplunkSourceType, 1, 5 );
            this.layoutDestination.Controls.Add( this.textSplunkSource, 1, 4 );
            this.layoutDestination.Controls.Add( this.cbOutputFormat, 1, 13 );
            this.layoutDestination.Controls.Add( this.lRollInterval, 0, 9 );
            this.layoutDestination.Controls.Add( this.cbRollInterval, 1, 9 );
            this.layoutDestination.Location = new System.Drawing.Point( 8, 25 );
            this.layoutDestination.Margin = new System.Windows.Forms.Padding( 4 );
            this.layoutDestination.Name = "layoutDestination";
            this.layoutDestination.RowCount = 14;
            this.layoutDestination.RowStyles.Add( new System.Windows.Forms.RowStyle() );
            this.layoutDestination.RowStyles.Add( new System.Windows.Forms.RowStyle() );
            this.layoutDestination.RowStyles.Add( new System.Windows.Forms.RowStyle() );
            this.layoutDestination.RowStyles.Add( new System.Windows.Forms.RowStyle() );
            this.layoutDestination.RowStyles.Add( new System.Windows.Forms.RowStyle() );
            this.layoutDestination.RowStyles.Add( new System.Windows.Forms.RowStyle() );
            this.layoutDestination.RowStyles.Add( new System.Windows.Forms.RowStyle() );
            this.layoutDestination.RowStyles.Add( new System.Windows.Forms.RowStyle() );
            this.layoutDestination.RowStyles.Add( new System.Windows.Forms.RowStyle() );
            this.layoutDestination.RowStyles.Add( new System.Windows.Forms.RowStyle() );
            this.layoutDestination.RowStyles.Add( new System.Windows.Forms.RowStyle() );
            this.layoutDestination.RowStyles.Add( new System.Windows.Forms.RowStyle() );
            this.layoutDestination.RowStyles.Add( new System.Windows.Forms.RowStyle() );
            this.layoutDestination.RowStyles.Add( new System.Windows.Forms.RowStyle() );
            this.layoutDestination.RowStyles.Add( new System.Windows.Forms.RowStyle() );
            this.layoutDestination.Size = new System.Drawing.Size( 680, 396 );
            this.layoutDestination.TabIndex = 0;
            // 
            // lOutputFormat
            // 
            this.lOutputFormat.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lOutputFormat.AutoSize = true;
            this.lOutputFormat.Location = new System.Drawing.Point( 109, 373 );
            this.lOutputFormat.Margin = new System.Windows.Forms.Padding( 4, 9, 4, 0 );
            this.lOutputFormat.Name = "lOutputFormat";
            this.lOutputFormat.Size = new System.Drawing.Size( 91, 16 );
            this.lOutputFormat.TabIndex = 24;
            this.lOutputFormat.Text = "Output Format";
            // 
            // lType
            // 
            this.lType.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lType.AutoSize = true;
            this.lType.Location = new System.Drawing.Point( 160, 9 );
            this.lType.Margin = new System.Windows.Forms.Padding( 4, 9, 4, 0 );
            this.lType.Name = "lType";
            this.lType.Size = new System.Drawing.Size( 40, 16 );
            this.lType.TabIndex = 0;
            this.lType.Text = "Type";
            // 
            // flowLayoutPanel3
            // 
            this.flowLayoutPanel3.AutoSize = true;
            this.flowLayoutPanel3.Controls.Add( this.textFileSize );
            this.flowLayoutPanel3.Controls.Add( this.cbFileRollAtLimit );
            this.flowLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel3.Location = new System.Drawing.Point( 204, 242 );
            this.flowLayoutPanel3.Margin = new System.Windows.Forms.Padding( 0 );
            this.flowLayoutPanel3.Name = "flowLayoutPanel3";
            this.flowLayoutPanel3.Size = new System.Drawing.Size( 476, 30 );
            this.flowLayoutPanel3.TabIndex = 17;
            // 
            // textFileSize
            // 
            this.textFileSize.Location = new System.Drawing.Point( 4, 4 );
            this.textFileSize.Margin = new System.Windows.Forms.Padding( 4 );
            this.textFileSize.Name = "textFileSize";
            this.textFileSize.Size = new System.Drawing.Size( 157, 22 );
            this.textFileSize.TabIndex = 0;
            // 
            // cbFileRollAtLimit
            // 
            this.cbFileRollAtLimit.AutoSize = true;
            this.cbFileRollAtLimit.Location = new System.Drawing.Point( 169, 6 );
            this.cbFileRollAtLimit.Margin = new System.Windows.Forms.Padding( 4, 6, 4, 4 );
            this.cbFileRollAtLimit.Name = "cbFileRollAtLimit";
            this.cbFileRollAtLimit.Size = new System.Drawing.Size( 178, 20 );
            this.cbFileRollAtLimit.TabIndex = 1;
            this.cbFileRollAtLimit.Text = "Roll When Limit Reached";
            this.cbFileRollAtLimit.UseVisualStyleBackColor = true;
            // 
            // textSplunkToken
            // 
            this.textSplunkToken.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.textSplunkToken.Location = new System.Drawing.Point( 208, 66 );
            this.textSplunkToken.Margin = new System.Windows.Forms.Padding( 4 );
            this.textSplunkToken.Name = "textSplunkToken";
            this.textSplunkToken.Size = new System.Drawing.Size( 468, 22 );
            this.textSplunkToken.TabIndex = 5;
            // 
            // textServerUrl
            // 
            this.textServerUrl.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.textServerUrl.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.textServerUrl.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.AllUrl;
            this.textServerUrl.Location = new System.Drawing.Point( 208, 36 );
            this.textServerUrl.Margin = new System.Windows.Forms.Padding( 4 );
            this.textServerUrl.Name = "textServerUrl";
            this.textServerUrl.Size = new System.Drawing.Size( 468, 22 );
            this.textServerUrl.TabIndex = 3;
            // 
            // lSplunkToken
            // 
            this.lSplunkToken.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lSplunkToken.AutoSize = true;
            this.lSplunkToken.Location = new System.Drawing.Point( 109, 71 );
            this.lSplunkToken.Margin = new System.Windows.Forms.Padding( 4, 9, 4, 0 );
            this.lSplunkToken.Name = "lSplunkToken";
            this.lSplunkToken.Size = new System.Drawing.Size( 91, 16 );
            this.lSplunkToken.TabIndex = 4;
            this.lSplunkToken.Text = "Splunk Token";
            // 
            // cbSinkType
            // 
            this.cbSinkType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSinkType.FormattingEnabled = true;
            this.cbSinkType.Location = new System.Drawing.Point( 208, 4 );
            this.cbSinkType.Margin = new System.Windows.Forms.Padding( 4 );
            this.cbSinkType.Name = "cbSinkType";
            this.cbSinkType.Size = new System.Drawing.Size( 160, 24 );
            this.cbSinkType.TabIndex = 1;
            // 
            // lServerUrl
            // 
            this.lServerUrl.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lServerUrl.AutoSize = true;
            this.lServerUrl.Location = new System.Drawing.Point( 122, 41 );
            this.lServerUrl.Margin = new System.Windows.Forms.Padding( 4, 9, 4, 0 );
            this.lServerUrl.Name = "lServerUrl";
            this.lServerUrl.Size = new System.Drawing.Size( 78, 16 );
            this.lServerUrl.TabIndex = 2;
            this.lServerUrl.Text = "Server URL";
            // 
            // lFilename
            // 
            this.lFilename.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lFilename.AutoSize = true;
            this.lFilename.Location = new System.Drawing.Point( 140, 221 );
            this.lFilename.Margin = new System.Windows.Forms.Padding( 4, 9, 4, 0 );
            this.lFilename.Name = "lFilename";
            this.lFilename.Size = new System.Drawing.Size( 60, 16 );
            this.lFilename.TabIndex = 14;
            this.lFilename.Text = "File Path";
            // 
            // textFilename
            // 
            this.textFilename.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.textFilename.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.textFilename.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystem;
            this.textFilename.Location = new System.Drawing.Point( 208, 216 );
            this.textFilename.Margin = new System.Windows.Forms.Padding( 4 );
            this.textFilename.Name = "textFilename";
            this.textFilename.Size = new System.Drawing.Size( 468, 22 );
            this.textFilename.TabIndex = 15;
            // 
            // lFileSize
            // 
            this.lFileSize.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lFileSize.AutoSize = true;
            this.lFileSize.Location = new System.Drawing.Point( 66, 251 );
            this.lFileSize.Margin = new System.Windows.Forms.Padding( 4, 9, 4, 0 );
            this.lFileSize.Name = "lFileSize";
            this.lFileSize.Size = new System.Drawing.Size( 134, 16 );
            this.lFileSize.TabIndex = 16;
            this.lFileSize.Text = "File Size Limit (Bytes)";
            // 
            // lFileRetainedCount
            // 
            this.lFileRetainedCount.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lFileRetainedCount.AutoSize = true;
            this.lFileRetainedCount.Location = new System.Drawing.Point( 68, 313 );
            this.lFileRetainedCount.Margin = new System.Windows.Forms.Padding( 4, 9, 4, 0 );
            this.lFileRetainedCount.Name = "lFileRetainedCount";
            this.lFileRetainedCount.Size = new System.Drawing.Size( 132, 16 );
            this.lFileRetainedCount.TabIndex = 20;
            this.lFileRetainedCount.Text = "Retained Files Count";
            // 
            // nFileRetainedCount
            // 
            this.nFileRetainedCount.Location = new System.Drawing.Point( 208, 308 );
            this.nFileRetainedCount.Margin = new System.Windows.Forms.Padding( 4 );
            this.nFileRetainedCount.Minimum = new decimal( new int[] { 1, 0, 0, 0 } );
            this.nFileRetainedCount.Name = "nFileRetainedCount";
            this.nFileRetainedCount.Size = new System.Drawing.Size( 67, 22 );
            this.nFileRetainedCount.TabIndex = 21;
            this.nFileRetainedCount.Value = new decimal( new int[] { 1, 0, 0, 0 } );
            // 
            // textSource
            // 
            this.textSource.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.textSource.Location = new System.Drawing.Point( 208, 338 );
            this.textSource.Margin = new System.Windows.Forms.Padding( 4 );
            this.textSource.Name = "textSource";
            this.textSource.Size = new System.Drawing.Size( 468, 22 );
            this.textSource.TabIndex = 23;
            // 
            // lSource
            // 
            this.lSource.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lSource.AutoSize = true;
            this.lSource.Location = new System.Drawing.Point( 149, 343 );
            this.lSource.Margin = new System.Windows.Forms.Padding( 4, 9, 4, 0 );
            this.lSource.Name = "lSource";
            this.lSource.Size = new System.Drawing.Size( 51, 16 );
            this.lSource.TabIndex = 22;
            this.lSource.Text = "Source";
            // 
            // lSplunkHost
            // 
            this.lSplunkHost.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lSplunkHost.AutoSize = true;
            this.lSplunkHost.Location = new System.Drawing.Point( 120, 191 );
            this.lSplunkHost.Margin = new System.Windows.Forms.Padding( 4, 9, 4, 0 );
            this.lSplunkHost.Name = "lSplunkHost";
            this.lSplunkHost.Size = new System.Drawing.Size( 80, 16 );
            this.lSplunkHost.TabIndex = 12;
            this.lSplunkHost.Text = "Splunk Host";
            // 
            // lSplunkIndex
            // 
            this.lSplunkIndex.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lSplunkIndex.AutoSize = true;
            this.lSplunkIndex.Location = new System.Drawing.Point( 116, 101 );
            this.lSplunkIndex.Margin = new System.Windows.Forms.Padding( 4, 9, 4, 0 );
            this.lSplunkIndex.Name = "lSplunkIndex";
            this.lSplunkIndex.Size = new System.Drawing.Size( 84, 16 );
            this.lSplunkIndex.TabIndex = 6;
            this.lSplunkIndex.Text = "Splunk Index";
            // 
            // lSplunkSourceType
            // 
            this.lSplunkSourceType.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lSplunkSourceType.AutoSize = true;
            this.lSplunkSourceType.Location = new System.Drawing.Point( 70, 161 );
            this.lSplunkSourceType.Margin = new System.Windows.Forms.Padding( 4, 9, 4, 0 );
            this.lSplunkSourceType.Name = "lSplunkSourceType";
            this.lSplunkSourceType.Size = new System.Drawing.Size( 130, 16 );
            this.lSplunkSourceType.TabIndex = 10;
            this.lSplunkSourceType.Text = "Splunk Source Type";
            // 
            // lSplunkSource
            // 
            this.lSplunkSource.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lSplunkSource.AutoSize = true;
            this.lSplunkSource.Location = new System.Drawing.Point( 105, 131 );
            this.lSplunkSource.Margin = new System.Windows.Forms.Padding( 4, 9, 4, 0 );
            this.lSplunkSource.Name = "lSplunkSource";
            this.lSplunkSource.Size = new System.Drawing.Size( 95, 16 );
            this.lSplunkSource.TabIndex = 8;
            this.lSplunkSource.Text = "Splunk Source";
            // 
            // textSplunkHost
            // 
            this.textSplunkHost.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.textSplunkHost.Location = new System.Drawing.Point( 208, 186 );
            this.textSplunkHost.Margin = new System.Windows.Forms.Padding( 4 );
            this.textSplunkHost.Name = "textSplunkHost";
            this.textSplunkHost.Size = new System.Drawing.Size( 468, 22 );
            this.textSplunkHost.TabIndex = 13;
            // 
            // textSplunkIndex
            // 
            this.textSplunkIndex.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.textSplunkIndex.Location = new System.Drawing.Point( 208, 96 );
            this.textSplunkIndex.Margin = new System.Windows.Forms.Padding( 4 );
            this.textSplunkIndex.Name = "textSplunkIndex";
            this.textSplunkIndex.Size = new System.Drawing.Size( 468, 22 );
            this.textSplunkIndex.TabIndex = 7;
            // 
            // textSplunkSourceType
            // 
            this.textSplunkSourceType.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.textSplunkSourceType.Location = new System.Drawing.Point( 208, 156 );
            this.textSplunkSourceType.Margin = new System.Windows.Forms.Padding( 4 );
            this.textSplunkSourceType.Name = "textSplunkSourceType";
            this.textSplunkSourceType.Size = new System.Drawing.Size( 468, 22 );
            this.textSplunkSourceType.TabIndex = 11;
            // 
            // textSplunkSource
            // 
            this.textSplunkSource.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.textSplunkSource.Location = new System.Drawing.Point( 208, 126 );
            this.textSplunkSource.Margin = new System.Windows.Forms.Padding( 4 );
            this.textSplunkSource.Name = "textSplunkSource";
            this.textSplunkSource.Size = new System.Drawing.Size( 468, 22 );
            this.textSplunkSource.TabIndex = 9;
            // 
            // cbOutputFormat
            // 
            this.cbOutputFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbOutputFormat.FormattingEnabled = true;
            this.cbOutputFormat.Location = new System.Drawing.Point( 208, 368 );
            this.cbOutputFormat.Margin = new System.Windows.Forms.Padding( 4 );
            this.cbOutputFormat.Name = "cbOutputFormat";
            this.cbOutputFormat.Size = new System.Drawing.Size( 160, 24 );
            this.cbOutputFormat.TabIndex = 25;
            // 
            // lRollInterval
            // 
            this.lRollInterval.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lRollInterval.AutoSize = true;
            this.lRollInterval.Location = new System.Drawing.Point( 122, 281 );
            this.lRollInterval.Margin = new System.Windows.Forms.Padding( 4, 9, 4, 0 );
            this.lRollInterval.Name = "lRollInterval";
            this.lRollInterval.Size = new System.Drawing.Size( 78, 16 );
            this.lRollInterval.TabIndex = 18;
            this.lRollInterval.Text = "Roll Interval";
            // 
            // cbRollInterval
            // 
            this.cbRollInterval.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbRollInterval.FormattingEnabled = true;
            this.cbRollInterval.Location = new System.Drawing.Point( 208, 276 );
            this.cbRollInterval.Margin = new System.Windows.Forms.Padding( 4 );
            this.cbRollInterval.Name = "cbRollInterval";
            this.cbRollInterval.Size = new System.Drawing.Size( 160, 24 );
            this.cbRollInterval.TabIndex = 19;
            // 
            // gbFilteringOptions
            // 
            this.gbFilteringOptions.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.gbFilteringOptions.AutoSize = true;
            this.gbFilteringOptions.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.gbFilteringOptions.Controls.Add( this.layoutFiltering );
            this.gbFilteringOptions.Location = new System.Drawing.Point( 4, 259 );
            this.gbFilteringOptions.Margin = new System.Windows.Forms.Padding( 4 );
            this.gbFilteringOptions.Name = "gbFilteringOptions";
            this.gbFilteringOptions.Padding = new System.Windows.Forms.Padding( 4 );
            this.gbFilteringOptions.Size = new System.Drawing.Size( 778, 252 );
            this.gbFilteringOptions.TabIndex = 1;
            this.gbFilteringOptions.TabStop = false;
            this.gbFilteringOptions.Text = "Filtering Options";
            // 
            // layoutFiltering
            // 
            this.layoutFiltering.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.layoutFiltering.AutoSize = true;
            this.layoutFiltering.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.layoutFiltering.ColumnCount = 2;
            this.layoutFiltering.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle( System.Windows.Forms.SizeType.Percent, 30F ) );
            this.layoutFiltering.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle( System.Windows.Forms.SizeType.Percent, 70F ) );
            this.layoutFiltering.Controls.Add( this.lMinError, 0, 0 );
            this.layoutFiltering.Controls.Add( this.cbMinError, 1, 0 );
            this.layoutFiltering.Controls.Add( this.lMaxError, 0, 1 );
            this.layoutFiltering.Controls.Add( this.cbMaxError, 1, 1 );
            this.layoutFiltering.Controls.Add( this.textExcludeProfiles, 1, 4 );
            this.layoutFiltering.Controls.Add( this.textIncludeProfiles, 1, 2 );
            this.layoutFiltering.Controls.Add( this.tagExcludedProfiles, 1, 5 );
            this.layoutFiltering.Controls.Add( this.tagIncludeProfiles, 1, 3 );
            this.layoutFiltering.Controls.Add( this.lIncProfiles, 0, 3 );
            this.layoutFiltering.Controls.Add( this.lExcProfiles, 0, 5 );
            this.layoutFiltering.Location = new System.Drawing.Point( 8, 25 );
            this.layoutFiltering.Margin = new System.Windows.Forms.Padding( 4 );
            this.layoutFiltering.Name = "layoutFiltering";
            this.layoutFiltering.RowCount = 6;
            this.layoutFiltering.RowStyles.Add( new System.Windows.Forms.RowStyle() );
            this.layoutFiltering.RowStyles.Add( new System.Windows.Forms.RowStyle() );
            this.layoutFiltering.RowStyles.Add( new System.Windows.Forms.RowStyle() );
            this.layoutFiltering.RowStyles.Add( new System.Windows.Forms.RowStyle() );
            this.layoutFiltering.RowStyles.Add( new System.Windows.Forms.RowStyle() );
            this.layoutFiltering.RowStyles.Add( new System.Windows.Forms.RowStyle() );
            this.layoutFiltering.Size = new System.Drawing.Size( 680, 204 );
            this.layoutFiltering.TabIndex = 0;
            // 
            // lMinError
            // 
            this.lMinError.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lMinError.AutoSize = true;
            this.lMinError.Location = new System.Drawing.Point( 71, 9 );
            this.lMinError.Margin = new System.Windows.Forms.Padding( 4, 9, 4, 0 );
            this.lMinError.Name = "lMinError";
            this.lMinError.Size = new System.Drawing.Size( 129, 16 );
            this.lMinError.TabIndex = 0;
            this.lMinError.Text = "Minimum Error Level";
            // 
            // cbMinError
            // 
            this.cbMinError.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbMinError.FormattingEnabled = true;
            this.cbMinError.Location = new System.Drawing.Point( 208, 4 );
            this.cbMinError.Margin = new System.Windows.Forms.Padding( 4 );
            this.cbMinError.Name = "cbMinError";
            this.cbMinError.Size = new System.Drawing.Size( 160, 24 );
            this.cbMinError.TabIndex = 1;
            // 
            // lMaxError
            // 
            this.lMaxError.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lMaxError.AutoSize = true;
            this.lMaxError.Location = new System.Drawing.Point( 67, 41 );
            this.lMaxError.Margin = new System.Windows.Forms.Padding( 4, 9, 4, 0 );
            this.lMaxError.Name = "lMaxError";
            this.lMaxError.Size = new System.Drawing.Size( 133, 16 );
            this.lMaxError.TabIndex = 2;
            this.lMaxError.Text = "Maximum Error Level";
            this.lMaxError.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cbMaxError
            // 
            this.cbMaxError.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbMaxError.FormattingEnabled = true;
            this.cbMaxError.Location = new System.Drawing.Point( 208, 36 );
            this.cbMaxError.Margin = new System.Windows.Forms.Padding( 4 );
            this.cbMaxError.Name = "cbMaxError";
            this.cbMaxError.Size = new System.Drawing.Size( 160, 24 );
            this.cbMaxError.TabIndex = 3;
            // 
            // textExcludeProfiles
            // 
            this.textExcludeProfiles.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.textExcludeProfiles.Location = new System.Drawing.Point( 208, 138 );
            this.textExcludeProfiles.Margin = new System.Windows.Forms.Padding( 4 );
            this.textExcludeProfiles.Name = "textExcludeProfiles";
            this.textExcludeProfiles.Size = new System.Drawing.Size( 468, 22 );
            this.textExcludeProfiles.TabIndex = 7;
            // 
            // textIncludeProfiles
            // 
            this.textIncludeProfiles.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.textIncludeProfiles.Location = new System.Drawing.Point( 208, 68 );
            this.textIncludeProfiles.Margin = new System.Windows.Forms.Padding( 4 );
            this.textIncludeProfiles.Name = "textIncludeProfiles";
            this.textIncludeProfiles.Size = new System.Drawing.Size( 468, 22 );
            this.textIncludeProfiles.TabIndex = 4;
            // 
            // tagExcludedProfiles
            // 
            this.tagExcludedProfiles.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tagExcludedProfiles.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tagExcludedProfiles.Location = new System.Drawing.Point( 209, 169 );
            this.tagExcludedProfiles.Margin = new System.Windows.Forms.Padding( 5 );
            this.tagExcludedProfiles.MaximumSize = new System.Drawing.Size( 9999, 91 );
            this.tagExcludedProfiles.MinimumSize = new System.Drawing.Size( 101, 30 );
            this.tagExcludedProfiles.Name = "tagExcludedProfiles";
            this.tagExcludedProfiles.Size = new System.Drawing.Size( 466, 30 );
            this.tagExcludedProfiles.TabIndex = 9;
            this.tagExcludedProfiles.TagBackgroundColor = System.Drawing.Color.Empty;
            // 
            // tagIncludeProfiles
            // 
            this.tagIncludeProfiles.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tagIncludeProfiles.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tagIncludeProfiles.Location = new System.Drawing.Point( 209, 99 );
            this.tagIncludeProfiles.Margin = new System.Windows.Forms.Padding( 5 );
            this.tagIncludeProfiles.MaximumSize = new System.Drawing.Size( 9999, 91 );
            this.tagIncludeProfiles.MinimumSize = new System.Drawing.Size( 101, 30 );
            this.tagIncludeProfiles.Name = "tagIncludeProfiles";
            this.tagIncludeProfiles.Size = new System.Drawing.Size( 466, 30 );
            this.tagIncludeProfiles.TabIndex = 6;
            this.tagIncludeProfiles.TagBackgroundColor = System.Drawing.Color.Empty;
            // 
            // lIncProfiles
            // 
            this.lIncProfiles.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lIncProfiles.AutoSize = true;
            this.lIncProfiles.Location = new System.Drawing.Point( 93, 103 );
            this.lIncProfiles.Margin = new System.Windows.Forms.Padding( 4, 9, 4, 0 );
            this.lIncProfiles.Name = "lIncProfiles";
            this.lIncProfiles.Size = new System.Drawing.Size( 107, 16 );
            this.lIncProfiles.TabIndex = 5;
            this.lIncProfiles.Text = "Included Profiles";
            // 
            // lExcProfiles
            // 
            this.lExcProfiles.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lExcProfiles.AutoSize = true;
            this.lExcProfiles.Location = new System.Drawing.Point( 88, 173 );
            this.lExcProfiles.Margin = new System.Windows.Forms.Padding( 4, 9, 4, 0 );
            this.lExcProfiles.Name = "lExcProfiles";
            this.lExcProfiles.Size = new System.Drawing.Size( 112, 16 );
            this.lExcProfiles.TabIndex = 8;
            this.lExcProfiles.Text = "Excluded Profiles";
            // 
            // lRouteDescription
            // 
            this.lRouteDescription.Location = new System.Drawing.Point( 4, 4 );
            this.lRouteDescription.Margin = new System.Windows.Forms.Padding( 4, 4, 4, 25 );
            this.lRouteDescription.Name = "lRouteDescription";
            this.lRouteDescription.Size = new System.Drawing.Size( 657, 48 );
            this.lRouteDescription.TabIndex = 0;
            this.lRouteDescription.Text = resources.GetString( "lRouteDescription.Text" );
            // 
            // gbSourceDetails
            // 
            this.gbSourceDetails.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.gbSourceDetails.AutoSize = true;
            this.gbSourceDetails.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.gbSourceDetails.Controls.Add( this.layoutSource );
            this.gbSourceDetails.Location = new System.Drawing.Point( 4, 81 );
            this.gbSourceDetails.Margin = new System.Windows.Forms.Padding( 4 );
            this.gbSourceDetails.Name = "gbSourceDetails";
            this.gbSourceDetails.Padding = new System.Windows.Forms.Padding( 4 );
            this.gbSourceDetails.Size = new System.Drawing.Size( 778, 170 );
            this.gbSourceDetails.TabIndex = 1;
            this.gbSourceDetails.TabStop = false;
            this.gbSourceDetails.Text = "Source Details";
            // 
            // layoutSource
            // 
            this.layoutSource.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.layoutSource.AutoSize = true;
            this.layoutSource.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.layoutSource.ColumnCount = 2;
            this.layoutSource.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle( System.Windows.Forms.SizeType.Percent, 30F ) );
            this.layoutSource.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle( System.Windows.Forms.SizeType.Percent, 70F ) );
            this.layoutSource.Controls.Add( this.lSourceType, 0, 2 );
            this.layoutSource.Controls.Add( this.flowLayoutPanel1, 1, 2 );
            this.layoutSource.Controls.Add( this.cbEnableIPMasking, 1, 3 );
            this.layoutSource.Controls.Add( this.lName, 0, 0 );
            this.layoutSource.Controls.Add( this.cbEnabled, 1, 4 );
            this.layoutSource.Controls.Add( this.pErrorBox, 1, 0 );
            this.layoutSource.Location = new System.Drawing.Point( 8, 25 );
            this.layoutSource.Margin = new System.Windows.Forms.Padding( 4 );
            this.layoutSource.Name = "layoutSource";
            this.layoutSource.RowCount = 5;
            this.layoutSource.RowStyles.Add( new System.Windows.Forms.RowStyle() );
            this.layoutSource.RowStyles.Add( new System.Windows.Forms.RowStyle() );
            this.layoutSource.RowStyles.Add( new System.Windows.Forms.RowStyle() );
            this.layoutSource.RowStyles.Add( new System.Windows.Forms.RowStyle() );
            this.layoutSource.RowStyles.Add( new System.Windows.Forms.RowStyle() );
            this.layoutSource.Size = new System.Drawing.Size( 680, 122 );
            this.layoutSource.TabIndex = 0;
            // 
            // lSourceType
            // 
            this.lSourceType.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lSourceType.AutoSize = true;
            this.lSourceType.Location = new System.Drawing.Point( 149, 43 );
            this.lSourceType.Margin = new System.Windows.Forms.Padding( 4, 9, 4, 0 );
            this.lSourceType.Name = "lSourceType";
            this.lSourceType.Size = new System.Drawing.Size( 51, 16 );
            this.lSourceType.TabIndex = 2;
            this.lSourceType.Text = "Source";
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.flowLayoutPanel1.Controls.Add( this.rbDiagEvent );
            this.flowLayoutPanel1.Controls.Add( this.rbAuditEvent );
            this.flowLayoutPanel1.Location = new System.Drawing.Point( 204, 34 );
            this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding( 0 );
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size( 476, 28 );
            this.flowLayoutPanel1.TabIndex = 3;
            // 
            // rbDiagEvent
            // 
            this.rbDiagEvent.AutoSize = true;
            this.rbDiagEvent.Checked = true;
            this.rbDiagEvent.Location = new System.Drawing.Point( 4, 4 );
            this.rbDiagEvent.Margin = new System.Windows.Forms.Padding( 4 );
            this.rbDiagEvent.Name = "rbDiagEvent";
            this.rbDiagEvent.Size = new System.Drawing.Size( 141, 20 );
            this.rbDiagEvent.TabIndex = 0;
            this.rbDiagEvent.TabStop = true;
            this.rbDiagEvent.Text = "Diagnostics Events";
            this.rbDiagEvent.UseVisualStyleBackColor = true;
            // 
            // rbAuditEvent
            // 
            this.rbAuditEvent.AutoSize = true;
            this.rbAuditEvent.Location = new System.Drawing.Point( 153, 4 );
            this.rbAuditEvent.Margin = new System.Windows.Forms.Padding( 4 );
            this.rbAuditEvent.Name = "rbAuditEvent";
            this.rbAuditEvent.Size = new System.Drawing.Size( 100, 20 );
            this.rbAuditEvent.TabIndex = 1;
            this.rbAuditEvent.Text = "Audit Events";
            this.rbAuditEvent.UseVisualStyleBackColor = true;
            // 
            // cbEnableIPMasking
            // 
            this.cbEnableIPMasking.AutoSize = true;
            this.cbEnableIPMasking.Location = new System.Drawing.Point( 208, 68 );
            this.cbEnableIPMasking.Margin = new System.Windows.Forms.Padding( 4, 6, 4, 4 );
            this.cbEnableIPMasking.Name = "cbEnableIPMasking";
            this.cbEnableIPMasking.Size = new System.Drawing.Size( 193, 20 );
            this.cbEnableIPMasking.TabIndex = 4;
            this.cbEnableIPMasking.Text = "Enable IP Address Masking";
            this.cbEnableIPMasking.UseVisualStyleBackColor = true;
            // 
            // lName
            // 
            this.lName.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lName.AutoSize = true;
            this.lName.Location = new System.Drawing.Point( 155, 9 );
            this.lName.Margin = new System.Windows.Forms.Padding( 4, 9, 4, 0 );
            this.lName.Name = "lName";
            this.lName.Size = new System.Drawing.Size( 45, 16 );
            this.lName.TabIndex = 0;
            this.lName.Text = "Name";
            // 
            // cbEnabled
            // 
            this.cbEnabled.AutoSize = true;
            this.cbEnabled.Location = new System.Drawing.Point( 208, 98 );
            this.cbEnabled.Margin = new System.Windows.Forms.Padding( 4, 6, 4, 4 );
            this.cbEnabled.Name = "cbEnabled";
            this.cbEnabled.Size = new System.Drawing.Size( 109, 20 );
            this.cbEnabled.TabIndex = 5;
            this.cbEnabled.Text = "Enable Route";
            this.cbEnabled.UseVisualStyleBackColor = true;
            this.cbEnabled.Visible = false;
            // 
            // pErrorBox
            // 
            this.pErrorBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.pErrorBox.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pErrorBox.BackColor = System.Drawing.SystemColors.Control;
            this.pErrorBox.Controls.Add( this.textName );
            this.pErrorBox.Location = new System.Drawing.Point( 208, 4 );
            this.pErrorBox.Margin = new System.Windows.Forms.Padding( 4 );
            this.pErrorBox.MinimumSize = new System.Drawing.Size( 0, 26 );
            this.pErrorBox.Name = "pErrorBox";
            this.pErrorBox.Padding = new System.Windows.Forms.Padding( 1, 1, 0, 0 );
            this.pErrorBox.Size = new System.Drawing.Size( 468, 26 );
            this.pErrorBox.TabIndex = 1;
            // 
            // textName
            // 
            this.textName.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.textName.Location = new System.Drawing.Point( 1, 2 );
            this.textName.Margin = new System.Windows.Forms.Padding( 1, 1, 1, 0 );
            this.textName.Name = "textName";
            this.textName.Size = new System.Drawing.Size( 468, 22 );
            this.textName.TabIndex = 0;
            // 
            // LoggingFrameRoutes
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 8F, 16F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add( this.splitContainer );
            this.Margin = new System.Windows.Forms.Padding( 0 );
            this.Name = "LoggingFrameRoutes";
            this.Size = new System.Drawing.Size( 1169, 886 );
            this.gbRouteDefinitions.ResumeLayout( false );
            this.tableLayoutPanel1.ResumeLayout( false );
            this.tableLayoutPanel1.PerformLayout();
            this.panel3.ResumeLayout( false );
            this.panel3.PerformLayout();
            this.gbRouteDefinition.ResumeLayout( false );
            this.scrollPanel.ResumeLayout( false );
            this.scrollPanel.PerformLayout();
            this.splitContainer.Panel1.ResumeLayout( false );
            this.splitContainer.Panel2.ResumeLayout( false );
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout( false );
            this.panel1.ResumeLayout( false );
            this.panel2.ResumeLayout( false );
            this.gbGlobal.ResumeLayout( false );
            this.gbGlobal.PerformLayout();
            this.bufferedTableLayout2.ResumeLayout( false );
            this.bufferedTableLayout2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.truncateLogValuesNup)).EndInit();
            this.layoutMain.ResumeLayout( false );
            this.layoutMain.PerformLayout();
            this.gbDestination.ResumeLayout( false );
            this.gbDestination.PerformLayout();
            this.layoutDestination.ResumeLayout( false );
            this.layoutDestination.PerformLayout();
            this.flowLayoutPanel3.ResumeLayout( false );
            this.flowLayoutPanel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nFileRetainedCount)).EndInit();
            this.gbFilteringOptions.ResumeLayout( false );
            this.gbFilteringOptions.PerformLayout();
            this.layoutFiltering.ResumeLayout( false );
            this.layoutFiltering.PerformLayout();
            this.gbSourceDetails.ResumeLayout( false );
            this.gbSourceDetails.PerformLayout();
            this.layoutSource.ResumeLayout( false );
            this.layoutSource.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout( false );
            this.flowLayoutPanel1.PerformLayout();
            this.pErrorBox.ResumeLayout( false );
            this.pErrorBox.PerformLayout();
            this.ResumeLayout( false );
        }

        #endregion

        private System.Windows.Forms.GroupBox gbRouteDefinitions;
        private System.Windows.Forms.ListView Routes;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.GroupBox gbRouteDefinition;
        private System.Windows.Forms.GroupBox gbSourceDetails;
        private System.Windows.Forms.Label lSourceType;
        private System.Windows.Forms.GroupBox gbFilteringOptions;
        private System.Windows.Forms.TextBox textIncludeProfiles;
        private System.Windows.Forms.Label lExcProfiles;
        private System.Windows.Forms.Label lIncProfiles;
        private System.Windows.Forms.GroupBox gbDestination;
        private System.Windows.Forms.TextBox textSplunkToken;
        private System.Windows.Forms.Label lSplunkToken;
        private System.Windows.Forms.Label lType;
        private System.Windows.Forms.ComboBox cbSinkType;
        private System.Windows.Forms.TextBox textServerUrl;
        private System.Windows.Forms.Label lServerUrl;
        private System.Windows.Forms.RadioButton rbAuditEvent;
        private System.Windows.Forms.RadioButton rbDiagEvent;
        private System.Windows.Forms.Label lMaxError;
        private System.Windows.Forms.ComboBox cbMaxError;
        private System.Windows.Forms.ComboBox cbMinError;
        private System.Windows.Forms.Label lRouteDescription;
        private BufferedTableLayout layoutSource;
        private BufferedTableLayout layoutFiltering;
        private System.Windows.Forms.Label lMinError;
        private BufferedTableLayout layoutDestination;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.CheckBox cbEnableIPMasking;
        private BufferedTableLayout layoutMain;
        private System.Windows.Forms.Panel scrollPanel;
        private System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.CheckBox cbEnabled;
        private System.Windows.Forms.Label lName;
        private System.Windows.Forms.Label lFilename;
        private System.Windows.Forms.TextBox textFilename;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel3;
        private System.Windows.Forms.TextBox textFileSize;
        private System.Windows.Forms.CheckBox cbFileRollAtLimit;
        private System.Windows.Forms.Label lFileSize;
        private System.Windows.Forms.Label lFileRetainedCount;
        private System.Windows.Forms.NumericUpDown nFileRetainedCount;
        private System.Windows.Forms.Panel pErrorBox;
        private System.Windows.Forms.TextBox textName;
        private System.Windows.Forms.TextBox textSource;
        private System.Windows.Forms.Label lSource;
        private TagEditBox tagExcludedProfiles;
        private TagEditBox tagIncludeProfiles;
        private System.Windows.Forms.Button bAdd;
        private System.Windows.Forms.Button bRemove;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label lSplunkHost;
        private System.Windows.Forms.TextBox textSplunkHost;
        private System.Windows.Forms.Label lSplunkSourceType;
        private System.Windows.Forms.TextBox textSplunkSourceType;
        private System.Windows.Forms.Label lSplunkIndex;
        private System.Windows.Forms.TextBox textSplunkIndex;
        private System.Windows.Forms.TextBox textSplunkSource;
        private System.Windows.Forms.Label lSplunkSource;
        private System.Windows.Forms.Label lOutputFormat;
        private System.Windows.Forms.ComboBox cbOutputFormat;
        private System.Windows.Forms.Label lRollInterval;
        private System.Windows.Forms.ComboBox cbRollInterval;
        private System.Windows.Forms.TextBox textExcludeProfiles;
        private System.Windows.Forms.GroupBox gbGlobal;
        private BufferedTableLayout bufferedTableLayout2;
        private System.Windows.Forms.NumericUpDown truncateLogValuesNup;
        private System.Windows.Forms.TextBox sourceNameTxb;
        private System.Windows.Forms.Label sourceNameLbl;
        private System.Windows.Forms.Label truncateLogValuesLbl;
        private System.Windows.Forms.CheckBox selfDebugChk;
    }
}
