/*
 * Edits the connection strings of one web configuration file in a Windows Forms dialog, together
 * with the credentials of a content composer section stored in the same file. The constructor only
 * creates the connection string manager; the Load handler calls reload, which rebuilds both tab
 * pages in code, so every field, button and list the handlers use exists only after that first
 * rebuild. Selecting a list entry turns it into a builder through OnbaseConnectionStringFactory
 * and fills the fields from it; Create, Update, Remove and Test read the fields back into a
 * builder, hand the result to the manager and then reload. The manager keeps changes in memory
 * until Save or the close prompt writes them to the file. isDirty tracks unsaved work,
 * bEncryptSection chooses encryption for both saves, and selectedProvider records which of the two
 * field layouts the controls are currently positioned for.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Common;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Meldanix.Applications.Web.ConfigSections;
using Meldanix.Applications.Web.ConnectionStrings;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;
using Oracle.ManagedDataAccess.Client;

namespace Meldanix.Web.ManagementConsole
{
    public partial class ConnectionStringContext : Form
    {
        /// <summary>
        /// The Configuration tab; it and every control field below are replaced by new objects on
        /// each reload, so a reference kept across a reload points at a discarded control.
        /// </summary>
        private TabPage newTab;
        private Label lblDataSourceName;
        private ToolTip dataSourceNameTip;
        private TextBox dataSourceNameText;
        private ErrorProvider nameErrorProvider;
        private Label lblDataProvider;
        private ComboBox dataProvider;
        private ErrorProvider dataProviderErrorProvider;
        /// <summary>
        /// Tracks the position offsets already applied to the controls, not the combo box
        /// selection; an empty provider selection gets the SQL Server layout from onProviderChanged
        /// and can leave this value empty.
        /// </summary>
        private string selectedProvider = String.Empty;
        /// <summary>
        /// These two names are both the combo box items and the strings every provider comparison
        /// in this class tests against, so the form recognises exactly these two providers.
        /// </summary>
        private readonly string sqlServerDataProvider = "System.Data.SqlClient";
        private readonly string oracleDataProvider = "Oracle.ManagedDataAccess.Client";
        private CheckBox fullTNSConnectionString;
        private ToolTip fullTNSConnectionTip;
        /// <summary>
        /// Index of the entry last shown in edit mode, or -1 after a rebuild;
        /// dataSourcesList_IndexChanged compares against it to ignore a repeated selection of the
        /// same entry.
        /// </summary>
        private int selectedDataSourceIndex = -1;
        private Label lblDataSource;
        private ToolTip dataSourceTip;
        private TextBox dataSourceText;
        private Label lblDatabase;
        private ToolTip databaseTip;
        private TextBox databaseText;
        private Label lblHost;
        private ToolTip hostTip;
        private TextBox hostText;
        private ErrorProvider hostErrorProvider;
        private Label lblProtocol;
        private ToolTip protocolTip;
        private ComboBox protocolText;
        private ErrorProvider protocolErrorProvider;
        private Label lblPort;
        private ToolTip portTip;
        private TextBox portText;
        private ErrorProvider portErrorProvider;
        private CheckBox integratedSecurityCheck;
        private ToolTip integratedSecurityCheckTip;
        private Label lblUserId;
        private TextBox userIdText;
        private Label lblPassword;
        private TextBox passwordText;
        private Button addButton;
        private Button createButton;
        private Button updateButton;
        private Button testUpdateButton;
        private Button testAddButton;
        private Button cancelUpdateButton;
        private Button cancelAddButton;
        private Button removeButton;
        private Label lblConnStrings;
        private Label lblDataSources;
        private ListBox dataSourcesList;
        private TextBox connStringText;
        private Label lblAdditionalOptions;
        private ToolTip optionsTip;
        private TextBox additionalOptionText;
        private Label toastMessagelabel;
        private PictureBox toastMessagePictureBox;
        private ErrorProvider dataSourceErrorProvider;
        private ErrorProvider databaseErrorProvider;
        private ErrorProvider userIdErrorProvider;
        private ErrorProvider passwordErrorProvider;
        private Label lblReportingDashboards;
        private TabPage cocoTab;
        private Label lblCocoClientId;
        private TextBox cocoClientIdTxt;
        private ToolTip cocoClientIdTip;
        private Label lblCocoClientSecret;
        private TextBox cocoClientSecretTxt;
        private ToolTip cocoClientSecretTip;
        private Label lblCocoUserName;
        private TextBox cocoUserNameTxt;
        private ToolTip cocoUserNameTip;
        private Label lblCocoPassword;
        private TextBox cocoPasswordTxt;
        private ToolTip cocoPasswordTip;
        /// <summary>
        /// Set while the content composer tab is built, from whether the section is present, and
        /// read by saveContentComposerSection to decide whether the section is written at all.
        /// </summary>
        private bool contentComposerSectionExists = false;

        /// <summary>
        /// Holds the connection strings in memory between saves; it is replaced when another file
        /// is opened and again after the content composer section has been saved.
        /// </summary>
        private OnbaseConnectionStringManager manager;
        /// <summary>
        /// Set by changes the manager or the content composer boxes take in and by the encryption
        /// and read-only user menu toggles; cleared after both saves succeed or after another file
        /// has loaded. CloseForm prompts about unsaved changes only while it is true.
        /// </summary>
        private Boolean isDirty;
        /// <summary>
        /// Passed to both SaveToFile and TryUpdateSection on every save; it starts true and is
        /// mirrored by the check mark of the encryption menu item.
        /// </summary>
        private Boolean bEncryptSection;
        /// <summary>
        /// When true, addButton_Click fills the fixed read-only user into a new entry; selecting an
        /// existing entry turns it off again.
        /// </summary>
        private Boolean bPopulateUser;
        /// <summary>
        /// Path of the file being edited; it supplies the window title and is reread by the content
        /// composer section manager on every tab build and save.
        /// </summary>
        private string configPath;

        /// <summary>
        /// After construction only the designer controls and the manager exist; the tab pages and
        /// their fields are created later when On_Load calls reload, so nothing here may touch
        /// them.
        /// </summary>
        public ConnectionStringContext(String webConfigPath)
        {
            InitializeComponent();
            // The manager is built from the same path that configPath records; the two must stay
            // in step, which is why configurationFilePathToolStripMenuItem_Click replaces them
            // together.
            manager = new OnbaseConnectionStringManager(webConfigPath);
            configPath = webConfigPath;
            isDirty = false;
            bPopulateUser = false;
            bEncryptSection = true;
            contentComposerSectionExists = false;
        }

        #region code to generate the control

        /// <summary>
        /// Runs when the form is first shown; reload must come before the Focus call because
        /// addButton is one of the controls the tab build creates.
        /// </summary>
        private void On_Load(object sender, EventArgs e)
        {
            reload();
            addButton.Focus();
        }

        /// <summary>
        /// Reinitialize all the fields.
        /// </summary>
        public void reload()
        {
            // Everything is reread and redrawn, including the list of data sources and the content
            // composer values, which also discards edits still sitting in the fields.
            loadTabs();
        }

        private void loadTabs()
        {
            // Rebuilding both tabs from scratch creates new controls at their original positions,
            // which is what resets the Oracle layout shift; selectedProvider is cleared in
            // createApplicationServerTab so it matches those positions.
            ContextTabControl.TabPages.Clear();
            // Resetting the index lets the next selection of any entry, even the one shown before
            // the rebuild, pass the repeat-selection guard in dataSourcesList_IndexChanged.
            selectedDataSourceIndex = -1;
            // The application server tab is added first, so it is the first tab page after each
            // reload.
            ContextTabControl.TabPages.Add(createApplicationServerTab());
            ContextTabControl.TabPages.Add(createContentComposerTab());
        }

        /// <summary>
        /// Lays the four credential fields out in two columns at x 25 and 305, each label 20 pixels
        /// above its box, all disabled until the section is found in the file.
        /// </summary>
        private TabPage createContentComposerTab()
        {
            cocoTab = new TabPage(Localize.GetString("STR_RC_CCM_CONTENT_COMPOSER"));
            cocoTab.Name = "coco_config";
            cocoTab.BackColor = SystemColors.Window;
            cocoTab.AutoScroll = true;

            lblCocoClientId = new Label();
            lblCocoClientId.Location = new Point(25, 45);
            lblCocoClientId.AutoSize = true;
            lblCocoClientId.Text = Localize.GetString("STR_RC_CCM_CLIENT_ID");
            lblCocoClientId.Enabled = false;
            cocoTab.Controls.Add(lblCocoClientId);
            cocoClientIdTip = new ToolTip();
            cocoClientIdTip.SetToolTip(lblCocoClientId, Localize.GetString("STR_RC_CCM_CLIENT_ID_DESC"));
            cocoClientIdTxt = new TextBox();
            cocoClientIdTxt.Name = "coco_clientId";
            cocoClientIdTxt.Width = 250;
            cocoClientIdTxt.Location = new Point(25, 65);
            cocoClientIdTxt.Enabled = false;
            cocoTab.Controls.Add(cocoClientIdTxt);

            lblCocoClientSecret = new Label();
            lblCocoClientSecret.Location = new Point(305, 45);
            lblCocoClientSecret.AutoSize = true;
            lblCocoClientSecret.Text = Localize.GetString("STR_RC_CCM_CLIENT_SECRET");
            lblCocoClientSecret.Enabled = false;
            cocoTab.Controls.Add(lblCocoClientSecret);
            cocoClientSecretTip = new ToolTip();
            cocoClientSecretTip.SetToolTip(lblCocoClientSecret, Localize.GetString("STR_RC_CCM_CLIENT_SECRET_DESC"));
            cocoClientSecretTxt = new TextBox();
            cocoClientSecretTxt.Name = "coco_clientSecret";
            cocoClientSecretTxt.Width = 250;
            cocoClientSecretTxt.Location = new Point(305, 65);
            cocoClientSecretTxt.Enabled = false;
            cocoTab.Controls.Add(cocoClientSecretTxt);


            lblCocoUserName = new Label();
            lblCocoUserName.Location = new Point(25, 95);
            lblCocoUserName.AutoSize = true;
            lblCocoUserName.Text = Localize.GetString("STR_RC_CCM_USERNAME");
            lblCocoUserName.Enabled = false;
            cocoTab.Controls.Add(lblCocoUserName);
            cocoUserNameTip = new ToolTip();
            cocoUserNameTip.SetToolTip(lblCocoUserName, Localize.GetString("STR_RC_CCM_USERNAME_DESC"));
            cocoUserNameTxt = new TextBox();
            cocoUserNameTxt.Name = "coco_username";
            cocoUserNameTxt.Width = 250;
            cocoUserNameTxt.Location = new Point(25, 115);
            cocoUserNameTxt.Enabled = false;
            cocoTab.Controls.Add(cocoUserNameTxt);

            lblCocoPassword = new Label();
            lblCocoPassword.Location = new Point(305, 95);
            lblCocoPassword.AutoSize = true;
            lblCocoPassword.Text = Localize.GetString("STR_RC_CCM_PASSWORD");
            lblCocoPassword.Enabled = false;
            cocoTab.Controls.Add(lblCocoPassword);
            cocoPasswordTip = new ToolTip();
            cocoPasswordTip.SetToolTip(lblCocoPassword, Localize.GetString("STR_RC_CCM_PASSWORD_DESC"));
            cocoPasswordTxt = new TextBox();
            cocoPasswordTxt.Name = "coco_password";
            cocoPasswordTxt.Width = 250;
            cocoPasswordTxt.Location = new Point(305, 115);
            cocoPasswordTxt.Enabled = false;
            cocoTab.Controls.Add(cocoPasswordTxt);

            // A fresh section manager reads configPath on every build, so after a reload or a file
            // switch the boxes show the values as that manager reads them, not edits typed before
            // the reload.
            ContentComposerConfigSectionManager cocoConfig = new ContentComposerConfigSectionManager(configPath);
            // The credential fields stay disabled and unsaved unless the section is present;
            // contentComposerSectionExists gates saveContentComposerSection.
            if (cocoConfig.IsPresent())
            {
                lblCocoClientId.Enabled = true;
                cocoClientIdTxt.Enabled = true;
                lblCocoClientSecret.Enabled = true;
                cocoClientSecretTxt.Enabled = true;
                lblCocoUserName.Enabled = true;
                cocoUserNameTxt.Enabled = true;
                lblCocoPassword.Enabled = true;
                cocoPasswordTxt.Enabled = true;

                cocoClientIdTxt.Text = cocoConfig.ClientId;
                cocoClientSecretTxt.Text = cocoConfig.ClientSecret;
                cocoUserNameTxt.Text = cocoConfig.Username;
                cocoPasswordTxt.Text = cocoConfig.Password;
                // The flag is recorded here and read at save time, so a section that appears in
                // the file after this build is only written once the tab has been rebuilt.
                contentComposerSectionExists = true;

                // The dirty handlers are attached after the text is loaded, so loading does not
                // mark the form as changed.
                cocoClientIdTxt.TextChanged += (s, e) => isDirty = true;
                cocoClientSecretTxt.TextChanged += (s, e) => isDirty = true;
                cocoUserNameTxt.TextChanged += (s, e) => isDirty = true;
                cocoPasswordTxt.TextChanged += (s, e) => isDirty = true;
            }
            else
            {
                // Resetting the flag matters after a file switch: a section found in the previous
                // file must not be written into a file that lacks it.
                contentComposerSectionExists = false;
            }

            return cocoTab;
        }

        /// <summary>
        /// Besides building the Configuration tab, this resets the window title to the current path
        /// and relabels the menu items, so opening another file updates both. Each control is
        /// created at its SQL Server position, hidden or disabled as the state with nothing
        /// selected needs, and wired to its handler.
        /// </summary>
        private TabPage createApplicationServerTab()
        {
            #region Set Global Text
            this.Text = configPath;
            selectedProvider = String.Empty;


            // The leading ampersand makes the next character the access key of the menu item; most
            // buttons below use the same prefix.
            this.fileToolStripMenuItem.Text = "&" + Localize.GetString("STR_RC_FILE");
            this.saveToolStripMenuItem.Text = Localize.GetString("STR_RC_SAVE");
            this.configurationFilePathToolStripMenuItem.Text = Localize.GetString("STR_CONFIG_PATH");
            this.closeToolStripMenuItem.Text = Localize.GetString("STR_RC_CLOSE");

            this.optionsToolStripMenuItem.Text = Localize.GetString("STR_RC_OPTIONS");
            this.encryptConnectionStringsToolStripMenuItem.Text = Localize.GetString("STR_ENCRYPT_CONNECTION");
            // Reapplying the flag keeps the check mark in line with bEncryptSection after a
            // rebuild, because the flag itself survives reload while the menu text is reset.
            encryptConnectionStringsToolStripMenuItem.Checked = bEncryptSection;

            this.populateUserToolStripMenuItem.Text = Localize.GetString("STR_RC_POPULATE_READONLY_USER");

            #endregion
            #region Create Tab
            newTab = new TabPage(Localize.GetString("STR_RC_CONFIGURATION"));
            newTab.Name = "conn_String_Config";
            newTab.BackColor = SystemColors.Window;
            newTab.AutoScroll = true;

            #region Write
            #region Data Source Name

            lblDataSourceName = new Label();
            lblDataSourceName.Location = new Point(248, 45);
            lblDataSourceName.AutoSize = true;
            lblDataSourceName.Text = Localize.GetString("STR_RS_DATA_SOURCE_NAME");
            newTab.Controls.Add(lblDataSourceName);
            dataSourceNameTip = new ToolTip();
            dataSourceNameTip.SetToolTip(lblDataSourceName, Localize.GetString("STR_DATASOURCENAME_TOOLTIP"));

            dataSourceNameText = new TextBox();
            dataSourceNameText.Name = "dataSourceName";
            dataSourceNameText.Width = 250;
            dataSourceNameText.Location = new Point(248, 65);
            dataSourceNameText.Enabled = false;
            // Typing in an input field calls displayToastMessage, which shows the add or update
            // message below the fields; the other text boxes, the protocol list and later the
            // integrated security check box share this handler.
            dataSourceNameText.KeyPress += new KeyPressEventHandler(displayToastMessage);
            newTab.Controls.Add(dataSourceNameText);

            nameErrorProvider = new ErrorProvider();
            nameErrorProvider.SetIconAlignment(dataSourceNameText, ErrorIconAlignment.MiddleRight);
            nameErrorProvider.SetIconPadding(dataSourceNameText, 2);
            nameErrorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;

            #endregion
            #region Data Provider

            lblDataProvider = new Label();
            lblDataProvider.Location = new Point(528, 45);
            lblDataProvider.AutoSize = true;
            lblDataProvider.Text = Localize.GetString("STR_RS_DATAPROVIDER");
            newTab.Controls.Add(lblDataProvider);

            dataProvider = new ComboBox();
            dataProvider.Name = "dataProvider";
            // DropDownList limits the choice to the two provider names added next, so
            // dataProvider.Text is one of them or empty; each selection change raises
            // onProviderChanged.
            dataProvider.DropDownStyle = ComboBoxStyle.DropDownList;
            dataProvider.Location = new Point(528, 65);
            dataProvider.Items.Add(sqlServerDataProvider);
            dataProvider.Items.Add(oracleDataProvider);
            dataProvider.Width = 225;
            dataProvider.SelectedIndexChanged += new EventHandler(onProviderChanged);
            dataProvider.Enabled = false;
            newTab.Controls.Add(dataProvider);

            dataProviderErrorProvider = new ErrorProvider();
            dataProviderErrorProvider.SetIconAlignment(dataProvider, ErrorIconAlignment.MiddleRight);
            dataProviderErrorProvider.SetIconPadding(dataProvider, 2);
            dataProviderErrorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            #endregion
            #region Full TNS Connection

            fullTNSConnectionString = new CheckBox();
            // The check box shares the 248,95 slot with the data source label; choosing Oracle
            // hides that label and moves it down 20 pixels, leaving the slot to this box.
            fullTNSConnectionString.Location = new Point(248, 95);
            fullTNSConnectionString.AutoSize = true;
            fullTNSConnectionString.Name = "fullTNS";
            // Checked starts true, but the checkbox is shown only when Oracle is chosen, and
            // onProviderChanged sets it again.
            fullTNSConnectionString.Checked = true;
            fullTNSConnectionString.Text = Localize.GetString("STR_TNS_CONNECTION");
            fullTNSConnectionString.Enabled = false;
            fullTNSConnectionString.Visible = false;
            fullTNSConnectionString.CheckStateChanged += new EventHandler(onFullTNSConnectionStringChange);
            newTab.Controls.Add(fullTNSConnectionString);

            fullTNSConnectionTip = new ToolTip();
            fullTNSConnectionTip.SetToolTip(fullTNSConnectionString, Localize.GetString("STR_TNS_CONNECTION_TOOLTIP"));

            #endregion
            #region Data Source (SQL Server Provider only)

            lblDataSource = new Label();
            // In the SQL Server layout the data source sits at 95 and 115; the Oracle layout moves
            // it to 115 and 135, the same place as the host field, and
            // onFullTNSConnectionStringChange shows one or the other there.
            lblDataSource.Location = new Point(248, 95);
            lblDataSource.AutoSize = true;
            lblDataSource.Text = Localize.GetString("STR_RC_DATASOURCE");
            newTab.Controls.Add(lblDataSource);
            dataSourceTip = new ToolTip();
            dataSourceTip.SetToolTip(lblDataSource, Localize.GetString("STR_DATASOURCE_TOOLTIP"));

            dataSourceText = new TextBox();
            dataSourceText.Name = "dataSource";
            dataSourceText.Width = 250;
            dataSourceText.Location = new Point(248, 115);
            dataSourceText.Enabled = false;
            dataSourceText.KeyPress += new KeyPressEventHandler(displayToastMessage);
            newTab.Controls.Add(dataSourceText);

            dataSourceErrorProvider = new ErrorProvider();
            // This provider, and the user id and password providers below, are aligned to the
            // dataProvider combo box, while SetError targets their own text boxes.
            dataSourceErrorProvider.SetIconAlignment(dataProvider, ErrorIconAlignment.MiddleRight);
            dataSourceErrorProvider.SetIconPadding(dataProvider, 2);
            dataSourceErrorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            #endregion
            #region Host (Oracle Provider only)

            lblHost = new Label();
            // Host starts at the shifted Oracle data source position and is never moved by the
            // layout code, so it only has to be shown or hidden.
            lblHost.Location = new Point(248, 115);
            lblHost.AutoSize = true;
            lblHost.Text = Localize.GetString("STR_HOST");
            lblHost.Visible = false;
            newTab.Controls.Add(lblHost);
            hostTip = new ToolTip();
            hostTip.SetToolTip(lblHost, Localize.GetString("STR_HOST_TOOLTIP"));

            hostText = new TextBox();
            hostText.Name = "host";
            hostText.Width = 250;
            hostText.Location = new Point(248, 135);
            hostText.Visible = false;
            hostText.KeyPress += new KeyPressEventHandler(displayToastMessage);
            newTab.Controls.Add(hostText);

            hostErrorProvider = new ErrorProvider();
            hostErrorProvider.SetIconAlignment(hostText, ErrorIconAlignment.MiddleRight);
            hostErrorProvider.SetIconPadding(hostText, 2);
            hostErrorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            #endregion
            #region Database

            lblDatabase = new Label();
            // Database starts at 95 and 115 beside the data source and moves 20 pixels down with
            // it for Oracle, lining up with the host row.
            lblDatabase.Location = new Point(528, 95);
            lblDatabase.AutoSize = true;
            lblDatabase.Text = Localize.GetString("STR_RC_DATABASE");
            lblDatabase.Enabled = false;
            newTab.Controls.Add(lblDatabase);
            databaseTip = new ToolTip();
            databaseTip.SetToolTip(lblDatabase, Localize.GetString("STR_RC_WVC_ENTER_DATABASE_NAME"));

            databaseText = new TextBox();
            databaseText.Name = "database";
            databaseText.Width = 250;
            databaseText.Location = new Point(528, 115);
            databaseText.Enabled = false;
            databaseText.KeyPress += new KeyPressEventHandler(displayToastMessage);
            newTab.Controls.Add(databaseText);

            databaseErrorProvider = new ErrorProvider();
            databaseErrorProvider.SetIconAlignment(databaseText, ErrorIconAlignment.MiddleRight);
            databaseErrorProvider.SetIconPadding(databaseText, 2);
            databaseErrorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            #endregion
            #region Protocol (Oracle Provider only)

            lblProtocol = new Label();
            // Protocol and port occupy the row at 155 and 175, which exists only in the Oracle
            // layout; the 60-pixel shift of the rows below makes room for it.
            lblProtocol.Location = new Point(248, 155);
            lblProtocol.AutoSize = true;
            lblProtocol.Text = Localize.GetString("STR_PROTOCOL");
            lblProtocol.Enabled = false;
            lblProtocol.Visible = false;
            newTab.Controls.Add(lblProtocol);
            protocolTip = new ToolTip();
            protocolTip.SetToolTip(lblProtocol, Localize.GetString("STR_PROTOCOL_TOOLTIP"));

            protocolText = new ComboBox();
            protocolText.Name = "protocol";
            protocolText.Width = 250;
            protocolText.DropDownStyle = ComboBoxStyle.DropDownList;
            // Only TCP and TCPS can be chosen. SelectionChangeCommitted is raised by a user
            // selection, not by code assigning Text or SelectedIndex, so populateFields and
            // clearFields do not trigger the toast through this list.
            protocolText.Items.Add("TCP");
            protocolText.Items.Add("TCPS");
            protocolText.Location = new Point(248, 175);
            protocolText.Visible = false;
            protocolText.SelectionChangeCommitted += new EventHandler(displayToastMessage);
            newTab.Controls.Add(protocolText);

            protocolErrorProvider = new ErrorProvider();
            protocolErrorProvider.SetIconAlignment(protocolText, ErrorIconAlignment.MiddleRight);
            protocolErrorProvider.SetIconPadding(protocolText, 2);
            protocolErrorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            #endregion
            #region Port (Oracle Provider only)

            lblPort = new Label();
            lblPort.Location = new Point(528, 155);
            lblPort.AutoSize = true;
            lblPort.Text = Localize.GetString("STR_PORT");
            lblPort.Enabled = false;
            lblPort.Visible = false;
            newTab.Controls.Add(lblPort);
            portTip = new ToolTip();
            portTip.SetToolTip(lblPort, Localize.GetString("STR_PORT_TOOLTIP"));

            portText = new TextBox();
            portText.Name = "port";
            portText.Width = 250;
            portText.Location = new Point(528, 175);
            portText.Visible = false;
            portText.KeyPress += new KeyPressEventHandler(displayToastMessage);
            newTab.Controls.Add(portText);

            portErrorProvider = new ErrorProvider();
            portErrorProvider.SetIconAlignment(portText, ErrorIconAlignment.MiddleRight);
            portErrorProvider.SetIconPadding(portText, 2);
            portErrorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            #endregion
            #region Integrated Security

            integratedSecurityCheck = new CheckBox();
            // The security block starts at 145 for SQL Server and moves 60 pixels down for Oracle.
            // Trace: the check box goes from 145 to 205, the user id and password labels from 165
            // to 225 and their boxes from 185 to 245.
            integratedSecurityCheck.Location = new Point(248, 145);
            integratedSecurityCheck.AutoSize = true;
            integratedSecurityCheck.Name = "integratedSecurity";
            // Checked is set before the state handler is attached two lines later, so this initial
            // value does not run integratedSecurity_StateChanged.
            integratedSecurityCheck.Checked = true;
            integratedSecurityCheck.Text = Localize.GetString("STR_INTEGRATED_SECURITY");
            integratedSecurityCheck.CheckStateChanged += new EventHandler(integratedSecurity_StateChanged);
            integratedSecurityCheck.Enabled = false;
            newTab.Controls.Add(integratedSecurityCheck);

            integratedSecurityCheckTip = new ToolTip();
            integratedSecurityCheckTip.SetToolTip(integratedSecurityCheck, Localize.GetString("STR_USE_WINDOWSAUTH"));

            lblUserId = new Label();
            // User id and password are indented 20 pixels from the check box at 248 and start
            // disabled, matching the checked default.
            lblUserId.Location = new Point(268, 165);
            lblUserId.AutoSize = true;
            lblUserId.Text = Localize.GetString("STR_USERID");
            lblUserId.Enabled = false;
            newTab.Controls.Add(lblUserId);

            userIdText = new TextBox();
            userIdText.Name = "userId";
            userIdText.Width = 250;
            userIdText.Location = new Point(268, 185);
            userIdText.Enabled = false;
            userIdText.KeyPress += new KeyPressEventHandler(displayToastMessage);
            newTab.Controls.Add(userIdText);

            userIdErrorProvider = new ErrorProvider();
            userIdErrorProvider.SetIconAlignment(dataProvider, ErrorIconAlignment.MiddleRight);
            userIdErrorProvider.SetIconPadding(dataProvider, 2);
            userIdErrorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;

            lblPassword = new Label();
            lblPassword.Location = new Point(548, 165);
            lblPassword.AutoSize = true;
            lblPassword.Text = Localize.GetString("STR_RC_PASSWORD");
            lblPassword.Enabled = false;
            newTab.Controls.Add(lblPassword);

            passwordText = new TextBox();
            passwordText.Name = "password";
            // The asterisk only masks the display; Text still returns the typed password, which
            // setOnbaseConnectionStringBuilder copies as it is.
            passwordText.PasswordChar = '*';
            passwordText.Width = 250;
            passwordText.Location = new Point(548, 185);
            passwordText.Enabled = false;
            passwordText.KeyPress += new KeyPressEventHandler(displayToastMessage);
            newTab.Controls.Add(passwordText);

            passwordErrorProvider = new ErrorProvider();
            passwordErrorProvider.SetIconAlignment(dataProvider, ErrorIconAlignment.MiddleRight);
            passwordErrorProvider.SetIconPadding(dataProvider, 2);
            passwordErrorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;

            #endregion
            #region Additional Options

            lblAdditionalOptions = new Label();
            lblAdditionalOptions.Location = new Point(248, 215);
            lblAdditionalOptions.AutoSize = true;
            lblAdditionalOptions.Text = Localize.GetString("STR_ADDITIONAL_OPTIONS");
            lblAdditionalOptions.Enabled = false;
            newTab.Controls.Add(lblAdditionalOptions);

            optionsTip = new ToolTip();
            optionsTip.SetToolTip(lblAdditionalOptions, Localize.GetString("STR_CONNSTRING_OPTIONS"));

            additionalOptionText = new TextBox();
            additionalOptionText.Name = "additionalOptions";
            // The options box is wider than the others at 420 pixels; its text is handed to the
            // builder unchanged, and checking it is left to CreateConnectionString.
            additionalOptionText.Width = 420;
            additionalOptionText.Enabled = false;
            additionalOptionText.Location = new Point(248, 235);
            additionalOptionText.KeyPress += new KeyPressEventHandler(displayToastMessage);
            newTab.Controls.Add(additionalOptionText);
            #endregion

            #region Buttons

            addButton = new Button();
            // Add and Remove share the bottom row at 525 with the edit-mode Update, Test and
            // Cancel, while the add-mode Create, Test and Cancel sit at 315 and move to 375 in the
            // Oracle layout; enableAddFields and populateFields each show one set and hide the
            // other.
            addButton.Location = new Point(28, 525);
            addButton.AutoSize = true;
            addButton.Text = "&" + Localize.GetString("STR_RC_ADD");
            addButton.Click += new EventHandler(addButton_Click);
            newTab.Controls.Add(addButton);

            createButton = new Button();
            createButton.Location = new Point(505, 315);
            createButton.AutoSize = true;
            createButton.Text = "&" + Localize.GetString("STR_RC_CREATE");
            createButton.Click += new EventHandler(createButton_Click);
            createButton.Enabled = false;
            newTab.Controls.Add(createButton);

            // The toast label gets no location here; enableToastMessage places it each time it is
            // shown, and MaximumSize makes long text wrap within 600 pixels.
            toastMessagelabel = new Label();
            toastMessagelabel.AutoSize = true;
            toastMessagelabel.MaximumSize = new Size(600, 200);
            toastMessagelabel.Enabled = true;
            toastMessagelabel.Visible = false;
            newTab.Controls.Add(toastMessagelabel);

            // A 20 by 20 stretched copy of the system warning icon sits beside the toast text;
            // clearFields hides the icon and empties the text.
            Bitmap image = SystemIcons.Warning.ToBitmap();
            toastMessagePictureBox = new PictureBox();
            toastMessagePictureBox.Location = new Point(248, 385);
            toastMessagePictureBox.Image = image;
            toastMessagePictureBox.Size = new Size(20, 20);
            toastMessagePictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
            toastMessagePictureBox.Visible = false;
            newTab.Controls.Add(toastMessagePictureBox);

            updateButton = new Button();
            updateButton.Location = new Point(505, 525);
            updateButton.AutoSize = true;
            updateButton.Text = "&" + Localize.GetString("STR_UPDATE");
            updateButton.Click += new EventHandler(updateButton_Click);
            updateButton.Visible = false;
            updateButton.Enabled = false;
            newTab.Controls.Add(updateButton);

            testUpdateButton = new Button();
            testUpdateButton.Location = new Point(600, 525);
            testUpdateButton.AutoSize = true;
            testUpdateButton.Text = "&" + Localize.GetString("STR_RC_TEST_CONNECTION");
            testUpdateButton.Click += new EventHandler(testUpdateButton_Click);
            testUpdateButton.Visible = false;
            testUpdateButton.Enabled = false;
            newTab.Controls.Add(testUpdateButton);

            testAddButton = new Button();
            testAddButton.Location = new Point(600, 315);
            testAddButton.AutoSize = true;
            testAddButton.Text = "&" + Localize.GetString("STR_RC_TEST_CONNECTION");
            testAddButton.Click += new EventHandler(testAddButton_Click);
            testAddButton.Enabled = false;
            newTab.Controls.Add(testAddButton);

            cancelUpdateButton = new Button();
            cancelUpdateButton.Location = new Point(723, 525);
            cancelUpdateButton.AutoSize = true;
            cancelUpdateButton.Text = "&" + Localize.GetString("STR_RC_CANCEL");
            // Both Cancel buttons share clearButton_Click, which reloads the tabs rather than only
            // clearing fields, so it also leaves add or edit mode.
            cancelUpdateButton.Click += new EventHandler(clearButton_Click);
            cancelUpdateButton.Enabled = false;
            cancelUpdateButton.Visible = false;
            newTab.Controls.Add(cancelUpdateButton);

            cancelAddButton = new Button();
            cancelAddButton.Location = new Point(723, 315);
            cancelAddButton.AutoSize = true;
            cancelAddButton.Text = Localize.GetString("STR_RC_CANCEL");
            cancelAddButton.Click += new EventHandler(clearButton_Click);
            cancelAddButton.Enabled = false;
            newTab.Controls.Add(cancelAddButton);

            removeButton = new Button();
            removeButton.Location = new Point(123, 525);
            removeButton.AutoSize = true;
            removeButton.Text = "&" + Localize.GetString("STR_RC_REMOVE");
            removeButton.Click += new EventHandler(removeButton_Click);
            // Remove stays disabled until dataSourcesList_IndexChanged shows an entry, and each
            // reload recreates it disabled.
            removeButton.Enabled = false;
            newTab.Controls.Add(removeButton);


            #endregion
            #region Data Sources
            lblDataSources = new Label();
            lblDataSources.Location = new Point(8, 45);
            lblDataSources.AutoSize = true;
            lblDataSources.Text = "&" + Localize.GetString("STR_RC_DATASOURCES");
            newTab.Controls.Add(lblDataSources);

            dataSourcesList = new ListBox();
            dataSourcesList.Name = "dataSources";
            dataSourcesList.Width = 210;
            dataSourcesList.Height = 450;
            dataSourcesList.Location = new Point(8, 65);
            dataSourcesList.HorizontalScrollbar = true;
            // The list is filled before its SelectedIndexChanged handler is attached, so filling
            // it cannot open an entry for editing.
            getDataSources();
            dataSourcesList.SelectedIndexChanged += new EventHandler(dataSourcesList_IndexChanged);

            newTab.Controls.Add(dataSourcesList);
            #endregion
            #region Connection Strings

            lblConnStrings = new Label();
            lblConnStrings.Location = new Point(248, 315);
            lblConnStrings.AutoSize = true;
            lblConnStrings.Text = Localize.GetString("STR_CONNECTIONINFO_CONNECTIONSTRING_EDITTITLE");
            lblConnStrings.Visible = false;
            newTab.Controls.Add(lblConnStrings);

            connStringText = new TextBox();
            connStringText.Name = "connStrings";
            // This disabled multiline box shows the entry's DisplayString in edit mode and is
            // hidden again in add mode.
            connStringText.Multiline = true;
            connStringText.Width = 480;
            connStringText.Height = 125;
            connStringText.Location = new Point(248, 335);
            connStringText.Enabled = false;
            connStringText.BackColor = Color.White;
            connStringText.Visible = false;
            newTab.Controls.Add(connStringText);
            #endregion
            #region Additional Config Details

            lblReportingDashboards = new Label();
            // This note is not hidden by either mode, so it stays on the tab at all times.
            lblReportingDashboards.Location = new Point(248, 430);
            lblReportingDashboards.AutoSize = true;
            lblReportingDashboards.MaximumSize = new Size(400, 400);
            lblReportingDashboards.Text = Localize.GetString("STR_RC_REPORTING_DASHBOARDS_SECONDARY_CONNECTION_STRING");
            newTab.Controls.Add(lblReportingDashboards);


            #endregion
            #endregion
            #endregion
            return newTab;
        }

        /// <summary>
        /// Clears and refills the list from the manager, sorted by name. The items are the
        /// connection string objects themselves, so the ListBox shows each one's ToString text and
        /// SelectedItem hands back the object for editing or removal. It runs on each tab build and
        /// again after update, remove and save.
        /// </summary>
        private void getDataSources()
        {
            List<OnbaseConnectionString> connectionStrings;
            Boolean success = manager.TryGetConnectionStrings(out connectionStrings);
            dataSourcesList.Items.Clear();
            // The list is sorted by name. If TryGetConnectionStrings fails, whatever list it
            // returned is still shown before the error message.
            List<OnbaseConnectionString> sortedDataSources = connectionStrings.OrderBy(n => n.Settings.Name).ToList();
            foreach (OnbaseConnectionString connectionString in sortedDataSources)
            {
                dataSourcesList.Items.Add(connectionString);
            }

            if (!success)
            {
                MessageBox.Show(Localize.GetString("STR_INCORRECT_CONNECTION_STRINGS"), Localize.GetString("STR_RC_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void dataSourcesList_IndexChanged(object sender, EventArgs e)
        {
            // Reselecting the same index is ignored so that edits in progress are not wiped by
            // clearFields. Setting SelectedIndex to -1 in addButton_Click also lands here and
            // returns without touching the fields.
            if (dataSourcesList.SelectedIndex == -1 || dataSourcesList.SelectedIndex == selectedDataSourceIndex)
            {
                return;
            }
            // clearFields resets the provider selection to none, which runs onProviderChanged and
            // returns the controls to the SQL Server layout; populateFields then selects the
            // entry's provider and, for Oracle, shifts them down again.
            clearFields();
            populateFields();
            removeButton.Enabled = true;
            bPopulateUser = false;
            // The menu check mark is cleared together with the flag so the two stay in step.
            populateUserToolStripMenuItem.Checked = false;
            // The index is recorded last, after populateFields, so the guard above compares
            // against the previously shown item.
            selectedDataSourceIndex = dataSourcesList.SelectedIndex;
        }

        /// <summary>
        /// One handler serves KeyPress, SelectionChangeCommitted and Click events; it reads only
        /// form state, so the different event argument types do not matter.
        /// </summary>
        private void displayToastMessage(object sender, EventArgs e)
        {
            // lblDataSources is disabled only while adding (enableAddFields), so its Enabled state
            // tells add mode from edit mode.
            if (!lblDataSources.Enabled)
            {
                enableToastMessage("Add");
            }
            else
            {
                enableToastMessage("Update");
            }
        }

        /// <summary>
        /// Accepts "Add" or "Update"; any other value only moves the hidden controls back to their
        /// base position. For a SQL Server add nothing more is added, so the text sits at 275,
        /// between the options box at 235 and the Create row at 315.
        /// </summary>
        private void enableToastMessage(String type)
        {
            // Positions are reset on every call because both branches add an offset to Top;
            // without the reset, each keystroke would push the message further down. Example: an
            // Oracle add puts the label at 275 + 60 = 335, and an update puts it at 275 + 210 =
            // 485.
            toastMessagelabel.Location = new Point(273, 275);
            toastMessagePictureBox.Location = new Point(248, 270);


            if (type.Equals("Add"))
            {
                if (dataProvider.Text.Equals(oracleDataProvider))
                {
                    // The 60-pixel offset matches the shift applied to the Oracle layout in
                    // onProviderChanged, keeping the message below the moved fields.
                    toastMessagelabel.Top += 60;
                    toastMessagePictureBox.Top += 60;
                }

                toastMessagelabel.Text = Localize.GetString("STR_RC_TOASTMESSAGE_CREATE");
                toastMessagelabel.Visible = true;
                toastMessagePictureBox.Visible = true;
            }
            else if (type.Equals("Update"))
            {
                toastMessagelabel.Text = Localize.GetString("STR_RC_TOASTMESSAGE_UPDATE");
                toastMessagelabel.Top += 210;
                toastMessagePictureBox.Top += 210;
                toastMessagelabel.Visible = true;
                toastMessagePictureBox.Visible = true;
            }
        }

        /// <summary>
        /// Expects a selected OnbaseConnectionString in the list; the factory turns it into a
        /// builder whose properties supply each field, and the method ends by switching the buttons
        /// to edit mode.
        /// </summary>
        private void populateFields()
        {
            OnbaseConnectionString connectionString = dataSourcesList.SelectedItem as OnbaseConnectionString;
            // Setting SelectedItem below raises onProviderChanged, which rearranges the layout
            // before the fields are filled.
            OnbaseConnectionStringBuilder builder = OnbaseConnectionStringFactory.GetConnectionString(connectionString);
            dataSourceNameText.Enabled = true;
            dataSourceNameText.Text = connectionString.Settings.Name;
            dataProvider.SelectedItem = connectionString.Settings.ProviderName;
            // For Oracle, the builder type decides the layout: a TNS builder fills host, database,
            // protocol and port, while any other builder fills only the data source. The TNS
            // checkbox is then locked, because the builder type of an existing entry is fixed when
            // it is created.
            if (dataProvider.Text.CompareTo(oracleDataProvider) == 0)
            {
                if (builder is OnbaseOracleTNSConnectionStringBuilder)
                {
                    fullTNSConnectionString.Checked = true;
                    hostText.Text = builder.Host;
                    databaseText.Text = builder.Database;
                    protocolText.Text = builder.Protocol;
                    // The port is held as a number and shown as text, so validatePort and
                    // setOnbaseConnectionStringBuilder parse it back when the entry is saved.
                    portText.Text = builder.Port.ToString();
                }
                else
                {
                    dataSourceText.Text = builder.DataSource;
                    fullTNSConnectionString.Checked = false;
                }
                fullTNSConnectionString.Enabled = false;
            }
            else
            {
                dataSourceText.Text = builder.DataSource;
                databaseText.Text = builder.Database;
            }

            dataSourceText.Enabled = true;
            databaseText.Enabled = true;
            // A user id of "/" is treated like integrated security, so the user id and password
            // fields stay empty for such entries.
            if (builder.IntegratedSecurity || builder.UserId.CompareTo("/") == 0)
            {
                integratedSecurityCheck.Checked = true;
            }
            else
            {
                integratedSecurityCheck.Checked = false;
                userIdText.Text = builder.UserId;
                passwordText.Text = builder.Password;
            }
            // Enabled after Checked has been set, so the user can switch the security mode of an
            // existing entry.
            integratedSecurityCheck.Enabled = true;

            // The stored display form of the entry is shown, not a string rebuilt from the fields.
            connStringText.Text = connectionString.DisplayString;
            lblConnStrings.Visible = true;
            connStringText.Visible = true;

            lblAdditionalOptions.Enabled = true;
            additionalOptionText.Enabled = true;
            additionalOptionText.Text = connectionString.AdditionalOptions;

            // Hiding the add-mode buttons and showing Update, Test and Cancel enabled completes
            // the switch to edit mode.
            createButton.Visible = false;
            cancelAddButton.Visible = false;
            testAddButton.Visible = false;

            updateButton.Visible = true;
            updateButton.Enabled = true;
            testUpdateButton.Visible = true;
            testUpdateButton.Enabled = true;
            cancelUpdateButton.Visible = true;
            cancelUpdateButton.Enabled = true;
        }

        /// <summary>
        /// Leaves edit mode for add mode: the selection is dropped, the fields emptied, and
        /// enableAddFields unlocks input and disables the list until Create or Cancel reloads the
        /// tab.
        /// </summary>
        private void addButton_Click(object sender, EventArgs e)
        {
            dataSourcesList.SelectedIndex = -1;
            clearFields();
            enableAddFields();

            if (bPopulateUser)
            {
                // The read-only user is applied after enableAddFields, so the integrated security
                // change it makes enables the user fields it fills.
                populateReadOnlyUser();
            }
        }

        /// <summary>
        /// Disabling lblDataSources is the add-mode marker read by displayToastMessage and
        /// onProviderChanged; it stays disabled until a reload creates a new label.
        /// </summary>
        private void enableAddFields()
        {
            lblDataSourceName.Enabled = true;
            dataSourceNameText.Enabled = true;
            dataSourceNameText.Focus();
            lblDataProvider.Enabled = true;
            dataProvider.Enabled = true;
            lblDataSource.Enabled = true;
            dataSourceText.Enabled = true;
            lblDatabase.Enabled = true;
            databaseText.Enabled = true;
            integratedSecurityCheck.Enabled = true;
            // Checking integrated security runs integratedSecurity_StateChanged when the value
            // changes, which empties and disables user id and password; the explicit disables
            // below cover the case where it was already checked.
            integratedSecurityCheck.Checked = true;
            lblUserId.Enabled = false;
            userIdText.Enabled = false;
            lblPassword.Enabled = false;
            passwordText.Enabled = false;
            lblAdditionalOptions.Enabled = true;
            additionalOptionText.Enabled = true;
            lblDataSources.Enabled = false;
            dataSourcesList.Enabled = false;
            addButton.Enabled = false;
            removeButton.Enabled = false;
            connStringText.Visible = false;
            lblConnStrings.Visible = false;
            createButton.Visible = true;
            createButton.Enabled = true;
            testAddButton.Visible = true;
            testAddButton.Enabled = true;
            cancelAddButton.Visible = true;
            cancelAddButton.Enabled = true;
            updateButton.Visible = false;
            cancelUpdateButton.Visible = false;
            testUpdateButton.Visible = false;
        }

        /// <summary>
        /// Empties field contents and the toast but leaves Enabled and Visible states alone, so the
        /// caller decides the mode. Setting the provider index to -1 runs onProviderChanged with
        /// empty text, which takes the SQL Server branch.
        /// </summary>
        private void clearFields()
        {
            dataSourceNameText.Text = String.Empty;
            dataProvider.SelectedIndex = -1;
            hostText.Text = String.Empty;
            protocolText.SelectedIndex = -1;
            portText.Text = String.Empty;
            dataSourceText.Text = String.Empty;
            databaseText.Text = String.Empty;
            // Back to the checked default; if it was unchecked, the state handler also empties
            // user id and password.
            integratedSecurityCheck.Checked = true;
            userIdText.Text = String.Empty;
            passwordText.Text = String.Empty;
            additionalOptionText.Text = String.Empty;
            connStringText.Text = String.Empty;
            toastMessagelabel.Text = String.Empty;
            toastMessagePictureBox.Visible = false;
        }

        /// <summary>
        /// Create runs only when every field required for the chosen provider passes; failed checks
        /// leave their error icons beside the fields.
        /// </summary>
        private void createButton_Click(object sender, EventArgs e)
        {
            if (validate())
            {
                create();
            }
        }

        /// <summary>
        /// Builds a new entry from the fields and adds it to the manager, not yet to the file;
        /// success marks the form dirty and reopens the entry in edit mode.
        /// </summary>
        private void create()
        {
            // The builder kind is chosen from the provider text and the TNS checkbox, so those two
            // controls must be current before create runs.
            OnbaseConnectionStringBuilder builder = OnbaseConnectionStringFactory.GetConnectionString(dataSourceNameText.Text, dataProvider.Text, fullTNSConnectionString.Checked);
            setOnbaseConnectionStringBuilder(builder);

            OnbaseConnectionString connectionString;
            try
            {
                // CreateConnectionString signals bad additional options with an ArgumentException;
                // in that case nothing is added and the form keeps its input.
                connectionString = builder.CreateConnectionString();
            }
            catch (ArgumentException)
            {
                MessageBox.Show(Localize.GetString("STR_INVALID_OPTIONS"), Localize.GetString("STR_RC_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // A false result is reported as a duplicate data source name.
            if (manager.AddConnectionString(connectionString))
            {
                isDirty = true;
                // reload rebuilds the list from the manager; the new entry is selected afterwards
                // so that it is shown in edit mode.
                reload();
                // Assigning SelectedItem raises dataSourcesList_IndexChanged, which passes its
                // guard because reload set selectedDataSourceIndex to -1.
                dataSourcesList.SelectedItem = connectionString;
            }
            else
            {
                MessageBox.Show(Localize.GetString("STR_DUPLICATE_DATA_SOURCE"), Localize.GetString("STR_RC_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Copies every field into the builder, including those hidden for the current provider, so
        /// create, update and the connection test all hand it the same values; no field is skipped
        /// by provider or mode.
        /// </summary>
        private void setOnbaseConnectionStringBuilder(OnbaseConnectionStringBuilder builder)
        {
            builder.Name = dataSourceNameText.Text;
            builder.AdditionalOptions = additionalOptionText.Text;
            builder.Database = databaseText.Text;
            builder.DataSource = dataSourceText.Text;
            builder.Host = hostText.Text;
            builder.IntegratedSecurity = integratedSecurityCheck.Checked;
            builder.Password = passwordText.Text;
            int port;
            // A port that does not parse becomes 0. validate checks the port only for Oracle TNS
            // entries, so other entries always get port 0.
            int.TryParse(portText.Text, out port);
            builder.Port = port;
            builder.Protocol = protocolText.Text;
            builder.UserId = userIdText.Text;
        }

        /// <summary>
        /// The test works on the fields as typed, without validate, and adds nothing to the
        /// manager.
        /// </summary>
        private void testAddButton_Click(object sender, EventArgs e)
        {
            // The buttons are disabled only for the length of the synchronous test; the UI thread
            // is blocked until the connection attempt ends.
            Cursor.Current = Cursors.WaitCursor;
            createButton.Enabled = false;
            testAddButton.Enabled = false;
            cancelAddButton.Enabled = false;
            testConnectionString();
            createButton.Enabled = true;
            testAddButton.Enabled = true;
            cancelAddButton.Enabled = true;
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Edit-mode counterpart of testAddButton_Click; it tests the fields as edited, not the
        /// entry held by the manager.
        /// </summary>
        private void testUpdateButton_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            updateButton.Enabled = false;
            testUpdateButton.Enabled = false;
            cancelUpdateButton.Enabled = false;
            testConnectionString();
            updateButton.Enabled = true;
            testUpdateButton.Enabled = true;
            cancelUpdateButton.Enabled = true;
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Builds a throwaway connection string from the fields the same way create does, opens and
        /// closes a real connection with it, and reports the outcome in a message box; the manager
        /// is not touched.
        /// </summary>
        private void testConnectionString()
        {
            // A test needs a name and a provider because the factory chooses the builder from
            // them; the other fields are not validated before the test.
            if (dataSourceNameText.Text.Length > 0 && dataProvider.Text.Length > 0)
            {
                try
                {
                    OnbaseConnectionStringBuilder builder = OnbaseConnectionStringFactory.GetConnectionString(dataSourceNameText.Text, dataProvider.Text, fullTNSConnectionString.Checked);
                    setOnbaseConnectionStringBuilder(builder);
                    OnbaseConnectionString connectionString = builder.CreateConnectionString();
                    string connString = connectionString.Settings.ConnectionString;
                    // Only the two known providers are opened. Any failure, including bad options,
                    // is logged and shown as a generic failure rather than escaping the click
                    // handler.
                    if (String.Equals(connectionString.Settings.ProviderName, sqlServerDataProvider, StringComparison.OrdinalIgnoreCase))
                    {
                        // The using block disposes the connection right after Open returns, so the
                        // success message means only that a connection could be opened.
                        using (SqlConnection conn = new SqlConnection(connString))
                        {
                            conn.Open();
                        }
                        MessageBox.Show(Localize.GetString("STR_RC_SUCCESSFULLYCONNECTED"), Localize.GetString("STR_RC_CONNSTRINGVALIDATION"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else if (String.Equals(connectionString.Settings.ProviderName, oracleDataProvider, StringComparison.OrdinalIgnoreCase))
                    {
                        using (OracleConnection conn = new OracleConnection(connString))
                        {
                            conn.Open();
                        }
                        MessageBox.Show(Localize.GetString("STR_RC_SUCCESSFULLYCONNECTED"), Localize.GetString("STR_RC_CONNSTRINGVALIDATION"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        MessageBox.Show(Localize.GetString("STR_RC_UNABLETOCONNECT"), Localize.GetString("STR_RC_VALIDATIONERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                catch (Exception exception)
                {
                    ErrorViewerWriter.Write(exception, null, LogLevel.Error);
                    MessageBox.Show(Localize.GetString("STR_RC_UNABLETOCONNECT"), Localize.GetString("STR_RC_VALIDATIONERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                MessageBox.Show(Localize.GetString("STR_RC_UNABLETOCONNECT"), Localize.GetString("STR_RC_VALIDATIONERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Cancel in either mode rebuilds both tabs, dropping field edits and content composer
        /// edits not yet saved; entries already added, updated or removed stay in the manager.
        /// </summary>
        private void clearButton_Click(object sender, EventArgs e)
        {
            reload();
        }

        /// <summary>
        /// Removal changes only the manager's copy; the file changes at the next save. The list is
        /// refilled here and again by reload, which also leaves edit mode.
        /// </summary>
        private void removeButton_Click(object sender, EventArgs e)
        {
            // The selected item is what gets removed; Remove is enabled only after an item has
            // been selected.
            manager.RemoveConnectionString(dataSourcesList.SelectedItem as OnbaseConnectionString);
            getDataSources();
            isDirty = true;
            reload();
        }

        private void updateButton_Click(object sender, EventArgs e)
        {
            if (validate())
            {
                update();
            }
        }

        /// <summary>
        /// Rebuilds the selected entry from the current fields and asks the manager to replace the
        /// old entry with it; on success the tabs are rebuilt, leaving edit mode with nothing
        /// selected.
        /// </summary>
        private void update()
        {
            // The existing entry supplies the builder kind, so a provider change made while
            // editing does not change the builder type.
            OnbaseConnectionString connectionString = dataSourcesList.SelectedItem as OnbaseConnectionString;
            OnbaseConnectionStringBuilder builder = OnbaseConnectionStringFactory.GetConnectionString(connectionString);
            setOnbaseConnectionStringBuilder(builder);
            try
            {
                OnbaseConnectionString updatedConnStr = builder.CreateConnectionString();
                // A false result is shown as a duplicate name, as in create.
                if (manager.UpdateConnectionString(connectionString, updatedConnStr))
                {
                    // The list is refilled here and rebuilt again by reload; unlike create, the
                    // updated entry is not reselected afterwards.
                    getDataSources();
                    isDirty = true;
                    reload();
                }
                else
                {
                    MessageBox.Show(Localize.GetString("STR_DUPLICATE_DATA_SOURCE"), Localize.GetString("STR_RC_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (ArgumentException)
            {
                MessageBox.Show(Localize.GetString("STR_INVALID_OPTIONS"), Localize.GetString("STR_RC_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Runs on a user selection and whenever code changes the selection, such as clearFields
        /// setting -1 or populateFields choosing an entry's provider. Any text other than the
        /// Oracle name, empty included, gets the SQL Server layout.
        /// </summary>
        private void onProviderChanged(object sender, EventArgs e)
        {
            // In add mode the toast is redrawn for the new provider, because its position depends
            // on which provider is chosen.
            if (!lblDataSources.Enabled)
            {
                enableToastMessage("Add");
            }

            if (dataProvider.Text.CompareTo(oracleDataProvider) == 0)
            {
                fullTNSConnectionString.Visible = true;
                fullTNSConnectionString.Enabled = true;
                // Forcing TNS on raises onFullTNSConnectionStringChange if the box was unchecked,
                // which enables protocol, port and database while Oracle is selected.
                fullTNSConnectionString.Checked = true;
                lblDatabase.Enabled = true;
                databaseText.Enabled = true;
                lblProtocol.Visible = true;
                lblProtocol.Enabled = true;
                protocolText.Visible = true;
                lblPort.Enabled = true;
                lblPort.Visible = true;
                portText.Visible = true;
                lblHost.Visible = true;
                hostText.Visible = true;
                lblDataSource.Visible = false;
                dataSourceText.Visible = false;
                // Layout shifts run only when the provider actually changes family;
                // selectedProvider records which layout is applied, so picking Oracle twice does
                // not push the controls down twice. Oracle rows sit 20 and 60 pixels lower than
                // the SQL Server rows to make room for the host, protocol and port fields.
                if (selectedProvider.CompareTo(oracleDataProvider) != 0)
                {
                    // Trace for a switch from SQL Server: the database row goes from 95 and 115 to
                    // 115 and 135, the options box from 235 to 295 and the Create row from 315 to
                    // 375.
                    lblDataSource.Top += 20;
                    dataSourceText.Top += 20;
                    lblDatabase.Top += 20;
                    databaseText.Top += 20;
                    integratedSecurityCheck.Top += 60;
                    lblUserId.Top += 60;
                    userIdText.Top += 60;
                    lblPassword.Top += 60;
                    passwordText.Top += 60;
                    lblAdditionalOptions.Top += 60;
                    additionalOptionText.Top += 60;
                    createButton.Top += 60;
                    testAddButton.Top += 60;
                    cancelAddButton.Top += 60;
                    selectedProvider = oracleDataProvider;
                }
            }
            else
            {
                // Unchecking TNS here rearranges nothing, because onFullTNSConnectionStringChange
                // acts only while Oracle is selected.
                fullTNSConnectionString.Checked = false;
                lblDatabase.Enabled = true;
                lblDatabase.Visible = true;
                databaseText.Visible = true;
                databaseText.Enabled = true;
                fullTNSConnectionString.Visible = false;
                fullTNSConnectionString.Enabled = false;
                lblProtocol.Visible = false;
                protocolText.Visible = false;
                lblPort.Visible = false;
                portText.Visible = false;
                lblHost.Visible = false;
                hostText.Visible = false;
                lblDataSource.Visible = true;
                dataSourceText.Visible = true;
                // The upward shift is skipped when selectedProvider is empty, because the controls
                // are still at their SQL Server positions after a fresh tab build; shifting them
                // up then would move them 20 or 60 pixels above their designed places.
                if (selectedProvider.CompareTo(sqlServerDataProvider) != 0 && selectedProvider.CompareTo("") != 0)
                {
                    // These subtractions undo exactly the additions of the Oracle branch,
                    // returning each moved control to its built position.
                    lblDataSource.Top -= 20;
                    dataSourceText.Top -= 20;
                    lblDatabase.Top -= 20;
                    databaseText.Top -= 20;
                    integratedSecurityCheck.Top -= 60;
                    lblUserId.Top -= 60;
                    userIdText.Top -= 60;
                    lblPassword.Top -= 60;
                    passwordText.Top -= 60;
                    lblAdditionalOptions.Top -= 60;
                    additionalOptionText.Top -= 60;
                    createButton.Top -= 60;
                    testAddButton.Top -= 60;
                    cancelAddButton.Top -= 60;
                    selectedProvider = sqlServerDataProvider;
                }
            }
        }

        /// <summary>
        /// Handles logic when the FullTnsConnectionString is changed.
        /// </summary>
        private void onFullTNSConnectionStringChange(object sender, EventArgs e)
        {
            // Switches the Oracle fields between the TNS form, with host, protocol, port and
            // database, and the single data source form; both states keep the layout offsets and
            // change only visibility and enabled states.
            if (dataProvider.Text.Equals(oracleDataProvider))
            {
                if (fullTNSConnectionString.Checked)
                {
                    lblHost.Visible = true;
                    lblHost.Enabled = true;
                    hostText.Visible = true;
                    lblDataSource.Visible = false;
                    dataSourceText.Visible = false;
                    lblProtocol.Enabled = true;
                    protocolText.Enabled = true;
                    lblPort.Enabled = true;
                    portText.Enabled = true;
                    lblDatabase.Enabled = true;
                    databaseText.Enabled = true;
                }
                else
                {
                    // Without TNS, database is disabled along with protocol and port, and validate
                    // checks only the data source in this case.
                    lblHost.Visible = false;
                    hostText.Visible = false;
                    lblDataSource.Visible = true;
                    lblDataSource.Enabled = true;
                    dataSourceText.Visible = true;
                    dataSourceText.Enabled = true;
                    lblProtocol.Enabled = false;
                    protocolText.Enabled = false;
                    lblPort.Enabled = false;
                    portText.Enabled = false;
                    lblDatabase.Enabled = false;
                    databaseText.Enabled = false;
                }
            }
        }

        private void integratedSecurity_StateChanged(object sender, EventArgs e)
        {
            // Each state change attaches one more Click handler, so after n toggles a click runs
            // displayToastMessage n times; the repeats recompute the same position, because
            // enableToastMessage resets it first.
            integratedSecurityCheck.Click += new EventHandler(displayToastMessage);
            // Unchecked enables user id and password; checked disables them and, below, empties
            // them, so an integrated entry carries no credentials from the fields.
            lblUserId.Enabled = !integratedSecurityCheck.Checked;
            userIdText.Enabled = !integratedSecurityCheck.Checked;
            lblPassword.Enabled = !integratedSecurityCheck.Checked;
            passwordText.Enabled = !integratedSecurityCheck.Checked;
            if (integratedSecurityCheck.Checked)
            {
                userIdText.Text = String.Empty;
                passwordText.Text = String.Empty;
            }
        }
        #endregion

        /// <summary>
        /// Asks through Utility.ConfirmSave, naming the file, before writing anything; declining
        /// leaves the manager, the fields and isDirty as they were.
        /// </summary>
        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Utility.ConfirmSave(this, Path.GetFileName(configPath)))
            {
                bool bSaveFail = false;
                // The content composer section is saved only if the connection strings saved
                // first. isDirty is cleared only when saving succeeds, so closing after a failure
                // still warns.
                if (!manager.SaveToFile(bEncryptSection))
                {
                    bSaveFail = true;
                }
                else if (!saveContentComposerSection(bEncryptSection))
                {
                    bSaveFail = true;
                }

                if (bSaveFail)
                {
                    MessageBox.Show(Localize.GetString("STR_RC_ERROR_SAVING_WEBCONFIG"), Localize.GetString("STR_RC_ERROR_EDITING_WEBCONFIG"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                // The list is refilled after either outcome; the manager may just have been
                // replaced by saveContentComposerSection.
                getDataSources();
                if (!bSaveFail)
                {
                    isDirty = false;
                }
            }
        }

        /// <summary>
        /// Returns true when the section is absent, so saving never fails on configs without it.
        /// </summary>
        private bool saveContentComposerSection(bool bEncryptSection)
        {
            if (contentComposerSectionExists)
            {
                ContentComposerConfigSectionManager configManager = new ContentComposerConfigSectionManager(configPath);
                // The section manager reads configPath after the connection strings were written
                // and updates the four values with the same encryption choice.
                bool success = configManager.TryUpdateSection(cocoClientIdTxt.Text, cocoClientSecretTxt.Text, cocoUserNameTxt.Text, cocoPasswordTxt.Text, bEncryptSection);

                //Connectionstring was changed to be decrypted - so update the manager
                this.manager = new OnbaseConnectionStringManager(configPath);

                return success;
            }

            return true;
        }

        /// <summary>
        /// Closing goes through FormClosing, so the unsaved-changes prompt in CloseForm runs here
        /// too.
        /// </summary>
        private void closeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void connectionStringContext_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A false result cancels the close, leaving the form open with its state unchanged.
            if (!CloseForm())
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Close the form
        /// </summary>
        private Boolean CloseForm()
        {
            // With no unsaved changes the form closes without a prompt.
            Boolean retValue = true;

            if (this.isDirty)
            {
                // Yes saves and closes only if both saves succeed; No closes without saving;
                // Cancel keeps the form open.
                DialogResult r = Utility.ConfirmUnsavedChanges(this, Localize.GetString("STR_RC_SAVE_CHANGES_BEFORE_CLOSING"));

                if (r == DialogResult.Yes)
                {
                    // The && stops evaluation once the connection strings fail to save, so the
                    // content composer section is not written in that case.
                    if (manager.SaveToFile(this.bEncryptSection) && saveContentComposerSection(bEncryptSection))
                    {
                        this.isDirty = false;
                    }
                    else
                    {
                        MessageBox.Show(
                            Localize.GetString("STR_RC_ERROR_SAVING_WEBCONFIG"),
                            Localize.GetString("STR_RC_ERROR_EDITING_WEBCONFIG"),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                        retValue = false;
                    }
                }
                else if (r == DialogResult.Cancel)
                {
                    retValue = false;
                }
            }

            return retValue;
        }

        /// <summary>
        /// Lets the user switch to another file: after a successful pick, CloseForm offers to save
        /// the current one, then the manager, path and tabs are replaced.
        /// </summary>
        private void configurationFilePathToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = Utility.GenerateDialogFileTypeFilter();
            DialogResult dr = ofd.ShowDialog();

            if (dr == DialogResult.OK)
            {
                string fileName = ofd.FileName;
                if (!String.IsNullOrWhiteSpace(fileName))
                {
                    try
                    {
                        // The manager is replaced before configPath, and only if construction
                        // succeeds, so a config error leaves the current file loaded. Unsaved
                        // changes are offered for saving first, and the flag is reset after loading.
                        if (!CloseForm())
                        {
                            return;
                        }
                        manager = new OnbaseConnectionStringManager(fileName);
                        configPath = fileName;
                        reload();
                        // The flag is cleared after reload because CloseForm leaves it set when
                        // the user chose No.
                        isDirty = false;

                    }
                    catch (ConfigurationErrorsException ex)
                    {
                        ErrorViewerWriter.Write(ex, null, LogLevel.Error);
                        MessageBox.Show(Localize.GetString("STR_RC_LOAD_CONFIG_ERROR"), Localize.GetString("STR_RC_LOADING_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }

        /// <summary>
        /// Runs the checks that fit the chosen provider and security mode and returns whether all
        /// passed. SQL Server checks data source and database; Oracle with TNS checks host,
        /// protocol, port and database; Oracle without TNS, or no provider at all, checks the data
        /// source.
        /// </summary>
        private bool validate()
        {
            // Each check runs even after an earlier one fails (the && puts passed last), so every
            // missing field gets its error icon at once.
            Boolean passed = true;
            passed = validateDataSourceName() && passed;
            passed = validateDataProvider() && passed;
            if (dataProvider.Text.CompareTo(sqlServerDataProvider) == 0)
            {
                passed = validateDataSource() && passed;
                passed = validateDatabase() && passed;
            }
            else if (dataProvider.Text.CompareTo(oracleDataProvider) == 0 && fullTNSConnectionString.Checked)
            {
                passed = validateHost() && passed;
                passed = validateProtocol() && passed;
                passed = validatePort() && passed;
                passed = validateDatabase() && passed;
            }
            else
            {
                passed = validateDataSource() && passed;
            }

            // User id and password are required only when integrated security is off.
            if (!integratedSecurityCheck.Checked)
            {
                passed = validateUserId() && passed;
                passed = validatePassword() && passed;
            }
            return passed;
        }

        /// <summary>
        /// Each validator follows one pattern: empty or whitespace input sets the required message
        /// on its own ErrorProvider, and a pass clears that provider, removing an icon left by an
        /// earlier failed attempt.
        /// </summary>
        private Boolean validateDataSourceName()
        {
            Boolean passed = true;
            if (String.IsNullOrWhiteSpace(dataSourceNameText.Text))
            {
                string errorMessage = Localize.GetString("STR_RC_REQUIRED");
                nameErrorProvider.SetError(dataSourceNameText, errorMessage);
                passed = false;
            }
            else
            {
                nameErrorProvider.Clear();
            }
            return passed;
        }

        /// <summary>
        /// With a DropDownList, having nothing selected shows as index -1, which is the only
        /// failing case.
        /// </summary>
        private Boolean validateDataProvider()
        {
            Boolean passed = true;
            if (dataProvider.SelectedIndex == -1)
            {
                string errorMessage = Localize.GetString("STR_RC_REQUIRED");
                dataProviderErrorProvider.SetError(dataProvider, errorMessage);
                passed = false;
            }
            else
            {
                dataProviderErrorProvider.Clear();
            }
            return passed;
        }

        private Boolean validateDataSource()
        {
            Boolean passed = true;
            if (String.IsNullOrWhiteSpace(dataSourceText.Text))
            {
                string errorMessage = Localize.GetString("STR_RC_REQUIRED");
                dataSourceErrorProvider.SetError(dataSourceText, errorMessage);
                passed = false;
            }
            else
            {
                dataSourceErrorProvider.Clear();
            }
            return passed;
        }

        private Boolean validateDatabase()
        {
            Boolean passed = true;
            if (String.IsNullOrWhiteSpace(databaseText.Text))
            {
                string errorMessage = Localize.GetString("STR_RC_REQUIRED");
                databaseErrorProvider.SetError(databaseText, errorMessage);
                passed = false;
            }
            else
            {
                databaseErrorProvider.Clear();
            }
            return passed;
        }

        private Boolean validateUserId()
        {
            Boolean passed = true;
            if (String.IsNullOrWhiteSpace(userIdText.Text))
            {
                string errorMessage = Localize.GetString("STR_RC_REQUIRED");
                userIdErrorProvider.SetError(userIdText, errorMessage);
                passed = false;
            }
            else
            {
                userIdErrorProvider.Clear();
            }
            return passed;
        }

        private Boolean validatePassword()
        {
            Boolean passed = true;
            if (String.IsNullOrWhiteSpace(passwordText.Text))
            {
                string errorMessage = Localize.GetString("STR_RC_REQUIRED");
                passwordErrorProvider.SetError(passwordText, errorMessage);
                passed = false;
            }
            else
            {
                passwordErrorProvider.Clear();
            }
            return passed;
        }

        /// <summary>
        /// Protocol fails only when nothing is picked, since the list holds just TCP and TCPS.
        /// </summary>
        private Boolean validateProtocol()
        {
            Boolean passed = true;
            if (protocolText.SelectedIndex == -1)
            {
                string errorMessage = Localize.GetString("STR_RC_REQUIRED");
                protocolErrorProvider.SetError(protocolText, errorMessage);
                passed = false;
            }
            else
            {
                protocolErrorProvider.Clear();
            }
            return passed;
        }

        private Boolean validateHost()
        {
            Boolean passed = true;
            // Unlike the other checks, this one uses IsNullOrEmpty, so a host of only spaces
            // passes.
            if (String.IsNullOrEmpty(hostText.Text))
            {
                string errorMessage = Localize.GetString("STR_RC_REQUIRED");
                hostErrorProvider.SetError(hostText, errorMessage);
                passed = false;
            }
            else
            {
                hostErrorProvider.Clear();
            }
            return passed;
        }

        /// <summary>
        /// Two failure messages: empty or whitespace input gets the required message, and text that
        /// is not an Int32, such as "abc" or "99999999999", gets the numeric message.
        /// </summary>
        private Boolean validatePort()
        {
            Boolean passed = true;
            if (String.IsNullOrWhiteSpace(portText.Text))
            {
                string errorMessage = Localize.GetString("STR_RC_REQUIRED");
                portErrorProvider.SetError(portText, errorMessage);
                passed = false;
            }
            else
            {
                int port;
                // Any int passes, including zero and negative numbers, despite the message about
                // positive values.
                if (!Int32.TryParse(portText.Text, out port))
                {
                    string errorMessage = Localize.GetString("STR_RC_VALUE_MUST_BE_A_POSITIVE_NUMERIC");
                    portErrorProvider.SetError(portText, errorMessage);
                    passed = false;
                }
                else
                {
                    portErrorProvider.Clear();
                }
            }
            return passed;
        }

        /// <summary>
        /// Toggles the encryption choice used by the next save. Turning it off asks through
        /// removeEncyption first and changes nothing if declined; turning it on happens at once.
        /// </summary>
        private void encryptConnectionStringsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Boolean success = true;
            // Turning encryption off requires confirmation; turning it on does not. The flag takes
            // effect only at the next save.
            if (bEncryptSection)
            {
                success = removeEncyption();
            }
            if (success)
            {
                bEncryptSection = !bEncryptSection;
                encryptConnectionStringsToolStripMenuItem.Checked = bEncryptSection;
                isDirty = true;
            }
        }

        /// <summary>
        /// Returns true only when the user answers Yes to the warning.
        /// </summary>
        private Boolean removeEncyption()
        {
            Boolean success = true;
            DialogResult result = MessageBox.Show(Localize.GetString("STR_DISABLE_ENCRYPT_WARNING"), Localize.GetString("STR_RC_WARNING"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            if (result != DialogResult.Yes)
            {
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Toggles whether the fixed read-only user is filled in; turning it off does not clear
        /// fields already filled.
        /// </summary>
        private void populateUserToolStripMenuItem_Click(object sender, EventArgs e)
        {
            bPopulateUser = !bPopulateUser;
            populateUserToolStripMenuItem.Checked = bPopulateUser;
            // The read-only user is filled in only when a form is open for editing; otherwise the
            // flag applies on the next Add.
            if (bPopulateUser && integratedSecurityCheck.Enabled)
            {
                populateReadOnlyUser();
                // Filling the fields counts as a change, so isDirty is set before any Create or
                // Update.
                isDirty = true;
            }
        }

        /// <summary>
        /// Puts the fixed user id and password into the fields; they reach the manager only through
        /// a later Create or Update.
        /// </summary>
        private void populateReadOnlyUser()
        {
            // Unchecking integrated security first enables the user fields; checking it later
            // clears them again.
            integratedSecurityCheck.Checked = false;
            userIdText.Text = "viewer";
            passwordText.Text = "<READONLY_USER_PASSWORD>";
        }
    }
}
