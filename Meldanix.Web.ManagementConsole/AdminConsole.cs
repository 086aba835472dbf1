/*
 * Builds and runs a WinForms editor for one IIS application's web.config. It picks an application
 * from saved app.config settings or a browser dialog, loads a schema stream from that
 * application's assembly, and turns each schema complex type into a tab and each element into a
 * label and control row named after its key. XmlEditor fills those controls from the file and
 * writes them back on save, while keyValueChanged keeps the shared _modified, undo and Save state.
 * Dependent controls are switched on and off by name lookups through Controls.Find, so control
 * names must equal key names. SetupConfiguration needs configuration set and expects an empty tab
 * control.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Data;
using System.Diagnostics;
using System.DirectoryServices;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;
using Meldanix.Applications.Web.ConfigSections;
using Meldanix.Logging;
using Meldanix.Web.ManagementConsole.Identity_Provider;
using Microsoft.Win32;

namespace Meldanix.Web.ManagementConsole
{
    public partial class AdminConsole : Form
    {
        #region Private Member Variables
        /// <summary>
        /// Set only by the constructor when the developer switch is on the command line. It shows
        /// the Admin menu, makes SetupConfiguration pass the on-disk schema path to XmlEditor, and
        /// turns on the schema-sync prompt in RefreshForm.
        /// </summary>
        private bool _adminMode = false;
        /// <summary>
        /// Path of the schema file on disk, copied from the configuration in SetupConfiguration.
        /// The add-key dialog receives it and the version-number update writes the schema to it.
        /// </summary>
        private string _adminSchemaPath = string.Empty;
        /// <summary>
        /// Wraps the selected application's assembly and supplies the embedded schema stream.
        /// SetupConfiguration replaces it for each application, and it is disposed when the form
        /// closes.
        /// </summary>
        private AssemblyProxy assembly;
        /// <summary>
        /// Starts as an empty editor so handlers that run before an application loads have an
        /// object; SetupConfiguration replaces it once a schema is found.
        /// </summary>
        private XmlEditor _xmleditor = null;
        /// <summary>
        /// Created in Form_Load over the configuration's custom sections; ClearUndoStack and
        /// undoMenu_Click call it directly, so they rely on Form_Load having reached a
        /// configuration.
        /// </summary>
        private Undo _undoClass = null;
        /// <summary>
        /// Raised while undo or export change control values themselves, so keyValueChanged does
        /// not record those programmatic changes as new undo entries.
        /// </summary>
        private bool _updatingValue = false;
        /// <summary>
        /// Every element read from the schema, hidden ones included, even when they get no row;
        /// GenerateGUI fills it and it is passed to LoadFromXML and the schema-sync checks.
        /// </summary>
        private List<WebConfigKey> _schemaKeys = null;
        /// <summary>
        /// Decides whether Save and the windows-authentication and ADFS actions ask for
        /// confirmation first; Form_Load reads it from DisplayConfirmDialog, and it is passed on to
        /// several dialogs.
        /// </summary>
        private bool _showConfirm = true;
        /// <summary>
        /// Unsaved-changes flag: set by keyValueChanged and by imports, cleared after loading,
        /// saving and ClearUndoStack, and checked before closing or switching applications.
        /// </summary>
        private bool _modified = false;
        /// <summary>
        /// Maps raw category names, as they look after underscores become spaces, to the localized
        /// description CreateRow shows at the top of a tab.
        /// </summary>
        private Dictionary<string, string> catDescrip = null;
        /// <summary>
        /// Filled by CreateRow for the DiagnosticsLogs page and shared by reference with the
        /// XmlEditor in SetupConfiguration, so both see the same list.
        /// </summary>
        private List<string> diagnosticsLogNames = null;
        /// <summary>
        /// The application being edited; null until Form_Load or the browser dialog picks one.
        /// </summary>
        private ApplicationConfiguration configuration = null;
        /// <summary>
        /// The fields from here to lblUrlExample are scratch references used while tabs and rows
        /// are built. Each holds only the most recently created control of its kind, and
        /// AdminConsole_Unload disposes whatever they hold at close.
        /// </summary>
        private TabControl parentTabControl;
        private TabPage childTab;
        private TabPage newTab;
        private FlowLayoutPanel groupBoxLayoutPanel;
        private FlowLayoutPanel tabLayoutPanel;
        private Panel panelKey;
        private Label lblCategory;
        private Label lblKey;
        private ToolTip tooltip;
        private TextBox textBox;
        private NumericUpDown spinBox;
        private CheckBox checkBox;
        private ComboBox comboBox;
        private Label lblUrlExample;
        /// <summary>
        /// Set by a command-line switch and passed to the event-log and performance-counter
        /// dialogs.
        /// </summary>
        private bool _advancedMode = false;
        /// <summary>
        /// Every IIS application found on the machine. The browser dialog lists them,
        /// SetDefaultConfiguration matches saved names against them, SetupConfiguration scans their
        /// types, and a copied application is appended.
        /// </summary>
        private List<ApplicationConfiguration> _directories = null;
        /// <summary>
        /// Leading argument given to the registry tool ahead of the user and password arguments
        /// built in impersonationToolStripMenuItem_Click.
        /// </summary>
        private const string ASPNET_SETREG_ARGS = @"-k:SOFTWARE\Meldanix\AppNet\Identity";
        /// <summary>
        /// Modal progress window for an application copy; DuplicationWorkCompleted sets its result
        /// and closes it.
        /// </summary>
        private CopyAppProgress _progressDialog = null;
        /// <summary>
        /// Tracks whether the custom culture is registered, so the culture menu item can offer the
        /// opposite action.
        /// </summary>
        private bool _isCultureInstalled = false;
        /// <summary>
        /// These localized descriptions are field initializers, so they are resolved before the
        /// constructor body runs; the constructor stores them as catDescrip values.
        /// </summary>
        private string WEB_CLIENT = Localize.GetString("STR_RC_WEBCLIENT_DESC");
        private string SERVER_CONFIG = Localize.GetString("STR_RC_SERVER_CONFIGURATION_DESC");
        private string LOGIN = Localize.GetString("STR_RC_DEFAULT_CONTEXT_DESC");
        private string ACTIVEX = Localize.GetString("STR_RC_ACTIVEX_DESC");
        private string DOCPOP = Localize.GetString("STR_RC_INTEGRATIONS_DOCPOP_DESC");
        private string FOLDERPOP = Localize.GetString("STR_RC_INTEGRATIONS_FOLDERPOP_DESC");
        private string PDFPOP = Localize.GetString("STR_RC_INTEGRATIONS_PDFPOP_DESC");
        private string FORMPOP = Localize.GetString("STR_RC_INTEGRATIONS_FORMPOP_DESC");
        private string EFORMS = Localize.GetString("STR_RC_INTEGRATIONS_EFORMS_DESC");
        private string MENUS = Localize.GetString("STR_RC_MENUS_DESC");
        private string VIEWER = Localize.GetString("STR_RC_VIEWER_DESC");
        private string WORKVIEW = Localize.GetString("STR_RC_WORKVIEW_DESC");
        private string WORKFLOW = Localize.GetString("STR_RC_WORKFLOW_DESC");
        private string RETRIEVAL = Localize.GetString("STR_RC_RETRIEVAL_DESC");
        private string FOLDERING = Localize.GetString("STR_RC_FOLDERING_DESC");
        private string DATA_MINING = Localize.GetString("STR_RC_DATAMINE_DESC");
        private string MISC = Localize.GetString("STR_RC_MISCELLANEOUS_DESC");
        private string ADFS_SETTINGS = Localize.GetString("STR_RC_ADFS_SETTINGS_DESC");
        private string APP_SERVER = Localize.GetString("STR_RC_APP_SERVER_DESC");
        private string REPORTING_VIEWER = Localize.GetString("STR_RC_REPORITNG_VIEWER_DESC");
        private string WOPI = Localize.GetString("STR_RC_WOPI_DESC");
        #endregion
        #region Consts
        /// <summary>
        /// One notch of a standard mouse wheel reports a Delta of 120; layoutPanel_MouseWheel
        /// divides by it.
        /// </summary>
        private const int WHEEL_DELTA = 120;
        /// <summary>
        /// Row layout: a label up to LABEL_WIDTH 290 px starts at x 0 and the value control starts
        /// at CONTROL_POS 300, leaving a 10 px gap, and a 300 px text box then fills the 600 px
        /// KEYPANEL_WIDTH.
        /// </summary>
        private const int SPACING = 10;
        private const int CONTROL_HEIGHT = 17;
        private const int KEYPANEL_WIDTH = 600;
        private const int LABEL_WIDTH = 290;
        private const int CONTROL_POS = 300;
        private const int CHECKBOX_VERTICAL_GAP = 3;
        private const int TEXTBOX_WIDTH = 300;
        private const int SPINBOX_WIDTH = 80;
        private const int COMBOBOX_WIDTH = 250;
        /// <summary>
        /// Default spin-box bounds for integer keys, used unless the schema element supplies its
        /// own; the minimum of -1 allows -1 as a value next to the non-negative range.
        /// </summary>
        private const int NUMERIC_MIN = -1;
        private const int NUMERIC_MAX = int.MaxValue;
        #endregion

        /// <summary>
        /// Win32 PostMessage queues a message for a window and returns without waiting for it to be
        /// handled; helpStripButton_Click uses it.
        /// </summary>
        [DllImport("User32.DLL", EntryPoint = "PostMessage")]
        public static extern int PostMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

        /// <summary>
        /// Builds the designer controls, localizes their captions and seeds the category
        /// descriptions, then scans every command-line argument for switches, at any position and
        /// ignoring case.
        /// </summary>
        public AdminConsole()
        {
            InitializeComponent();

            // Runs right after InitializeComponent because it overwrites the captions the designer
            // assigned.
            LocalizeStrings();
            this.diagnosticsLogNames = new List<string> { };
            this._schemaKeys = new List<WebConfigKey>();
            this._xmleditor = new XmlEditor(string.Empty, null, null);
            this.catDescrip = new Dictionary<string, string>();
            // Keys must equal the raw tab or sub-tab names, such as E-Forms - Login Form Proc,
            // because CreateRow looks up the raw page name here; Dictionary.Add throws if a key
            // were added twice.
            this.catDescrip.Add("Web Client", WEB_CLIENT);
            this.catDescrip.Add("Server Configuration", SERVER_CONFIG);
            this.catDescrip.Add("Login", LOGIN);
            this.catDescrip.Add("ActiveX", ACTIVEX);
            this.catDescrip.Add("DocPop", DOCPOP);
            this.catDescrip.Add("FolderPop", FOLDERPOP);
            this.catDescrip.Add("PdfPop", PDFPOP);
            this.catDescrip.Add("FormPop", FORMPOP);
            this.catDescrip.Add("E-Forms - Login Form Proc", EFORMS);
            this.catDescrip.Add("Menus", MENUS);
            this.catDescrip.Add("Viewer", VIEWER);
            this.catDescrip.Add("WorkView", WORKVIEW);
            this.catDescrip.Add("Workflow", WORKFLOW);
            this.catDescrip.Add("Retrieval", RETRIEVAL);
            this.catDescrip.Add("Foldering", FOLDERING);
            this.catDescrip.Add("Data Mining", DATA_MINING);
            this.catDescrip.Add("Misc", MISC);
            this.catDescrip.Add("Application Server", APP_SERVER);
            this.catDescrip.Add("Reporting Viewer", REPORTING_VIEWER);
            this.catDescrip.Add("ADFS Settings", ADFS_SETTINGS);
            this.catDescrip.Add("WOPI", WOPI);
            string[] cla = Environment.GetCommandLineArgs();
            for (int i = 0; i < cla.Length; i++)
            {
                // The developer switch both reveals the Admin menu and makes SetupConfiguration
                // build XmlEditor with the schema file path.
                if (String.Compare(cla[i], "_developer_WAMCon_5", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    this.adminMenu.Visible = true;
                    _adminMode = true;
                }
                // Only _advancedMode changes for this switch; it reaches the installation dialogs.
                if (String.Compare(cla[i], "-ROMANZO", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    this._advancedMode = true;
                }
                // The install and uninstall switches act at once during construction, before the
                // form is shown; failures appear as message boxes.
                if (String.Compare(cla[i], "-pseudo-install", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    installOBHyCulture();
                }
                if (String.Compare(cla[i], "-pseudo-uninstall", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    uninstallOBHyCulture();
                }
                // This switch only reveals the culture menu item. Its caption depends on whether a
                // user custom culture named ob-hy already exists, and _isCultureInstalled is
                // synced so the first click performs the opposite action.
                if (String.Compare(cla[i], "-pseudo", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    this.installMeldanixLocalesToolStripMenuItem.Visible = true;
                    if (cultureExists("ob-hy"))
                    {
                        installMeldanixLocalesToolStripMenuItem.Text = Localize.GetString("STR_RC_UNINSTALL_MELDANIX_CULTURE");
                        _isCultureInstalled = true;
                    }
                    else
                    {
                        installMeldanixLocalesToolStripMenuItem.Text = Localize.GetString("STR_RC_INSTALL_MELDANIX_CULTURE");
                    }
                }
            }
        }

        /// <summary>
        /// Sets the tab text for the form
        /// </summary>
        private string SetTabText(string tabName)
        {
            // Maps a raw schema tab name to its localized caption, and any name without a case
            // passes through unchanged. Callers keep the raw name in TabPage.Name, so lookups by
            // key still work while only Text is localized.
            string friendlyName = string.Empty;
            switch (tabName)
            {
                case "ActiveX":
                    friendlyName = Localize.GetString("STR_RC_ACTIVEX");
                    break;
                case "ADFS Settings":
                    friendlyName = Localize.GetString("STR_RC_ADFS_SETTINGS_HEADING");
                    break;
                case "Application Server":
                    friendlyName = Localize.GetString("STR_RC_APPLICATION_SERVER");
                    break;
                case "ContentComposer":
                    friendlyName = Localize.GetString("STR_RC_CCM_CONTENT_COMPOSER");
                    break;
                case "Data Mining":
                    friendlyName = Localize.GetString("STR_RC_DATAMINE");
                    break;
                case "Document Import":
                    friendlyName = Localize.GetString("STR_RC_DOCUMENT_IMPORT");
                    break;
                case "ExternalAccess":
                    friendlyName = Localize.GetString("STR_RC_EXTERNAL_ACCESS_CLIENT");
                    break;
                case "Foldering":
                    friendlyName = Localize.GetString("STR_RC_FOLDERING");
                    break;
                case "Integrations":
                    friendlyName = Localize.GetString("STR_RC_INTEGRATIONS");
                    break;
                case "Login":
                    friendlyName = Localize.GetString("STR_RC_LOGIN");
                    break;
                case "Media":
                    friendlyName = Localize.GetString("STR_RC_MEDIA");
                    break;
                case "Menus":
                    friendlyName = Localize.GetString("STR_RC_MENUS");
                    break;
                case "Misc":
                    friendlyName = Localize.GetString("STR_RC_MISCELLANEOUS");
                    break;
                case "Plan Review":
                    friendlyName = Localize.GetString("STR_RC_PLANREVIEW");
                    break;
                case "Reporting Viewer":
                    friendlyName = Localize.GetString("STR_RC_REPORTING_VIEWER");
                    break;
                case "Retrieval":
                    friendlyName = Localize.GetString("STR_RC_RETRIEVAL");
                    break;
                case "Server Configuration":
                    friendlyName = Localize.GetString("STR_RC_SERVER_CONFIGURATION");
                    break;
                case "Settings":
                    friendlyName = Localize.GetString("STR_RC_SETTINGS");
                    break;
                case "Single Sign On":
                    friendlyName = Localize.GetString("STR_RC_SINGLE_SIGN_ON");
                    break;
                case "Viewer":
                    friendlyName = Localize.GetString("STR_RC_VIEWER");
                    break;
                case "Web Client":
                    friendlyName = Localize.GetString("STR_RC_WEBCLIENT");
                    break;
                case "Workflow":
                    friendlyName = Localize.GetString("STR_RC_WORKFLOW");
                    break;
                case "WorkView":
                    friendlyName = Localize.GetString("STR_RC_WORKVIEW");
                    break;
                case "HealthcarePopIntegration":
                    friendlyName = Localize.GetString("STR_RC_HEALTHCAREPOPINTEGRATION");
                    break;
                case "AppServerPopIntegration":
                    friendlyName = Localize.GetString("STR_RC_POPINTEGRATION");
                    break;
                default:
                    friendlyName = tabName;
                    break;
            }
            return friendlyName;
        }

        /// <summary>
        /// Occurs prior to the form being first displayed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Form_Load(object sender, System.EventArgs e)
        {
            // Order matters here: the application list is needed before the saved choice can be
            // checked, the configuration must exist before SetupConfiguration, and both the Undo
            // object and the upgrader need its custom sections.
            try
            {
                try
                {
                    // If IIS cannot be read, the error is logged and shown and the form is asked
                    // to close.
                    _directories = IISUtilities.GetVirtualDirs();
                }
                catch (Exception exception)
                {
                    ErrorViewerWriter.Write(exception);
                    MessageBox.Show(
                        Localize.GetString("STR_RC_WEB_APPLICATION_LOAD_ERROR"),
                        Localize.GetString("STR_RC_ERROR"),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);

                    this.Close();
                }

                // UpdateAppConfig stores the last application opened under these two keys; both
                // must be present and the name must match exactly one IIS application to be
                // reused.
                string savedPath = ConfigurationManager.AppSettings["WAMConLocalPath"];
                string savedVDir = ConfigurationManager.AppSettings["VirtualDirectory"];
                this.SetDefaultConfiguration(savedPath, savedVDir);

                // When nothing valid was restored, the user picks an application; cancelling
                // requests close and leaves configuration null, so the setup block below is
                // skipped.
                if (null == this.configuration || !this.configuration.IsValid)
                {
                    using (ConfigFileBrowser browser = new ConfigFileBrowser(_directories))
                    {
                        var result = browser.ShowDialog();
                        if (result == DialogResult.OK)
                        {
                            this.configuration = browser.SelectedConfiguration;
                            // Persisting the choice at once means the next start reopens it
                            // without the browser.
                            this.UpdateAppConfig(this.configuration);
                        }
                        else
                        {
                            this.Close();
                        }
                    }
                }

                if (this.configuration != null)
                {
                    this.SetupConfiguration();
                    this._undoClass = new Undo(this.configuration.CustomSections);

                    // An empty path makes the upgrader look at the live configuration and rewrite
                    // it only when it reports an upgrade is needed; the returned document is not
                    // used here.
                    this.RunUpgrader(string.Empty);

                    // TryParse writes false into _showConfirm when the setting is missing or is
                    // not true or false, so confirmation is switched back on; an absent key or a
                    // value such as yes both give true.
                    string boolString = ConfigurationManager.AppSettings["DisplayConfirmDialog"];
                    if (!Boolean.TryParse(boolString, out _showConfirm))
                    {
                        _showConfirm = true;
                    }
                }
            }
            catch (Exception exeption)
            {
                // Any exception not handled by the steps above is logged and reported with the
                // generic virtual-directory message.
                ErrorViewerWriter.Write(exeption);
                MessageBox.Show(Localize.GetString("STR_RC_UNABLE_TO_FIND_VIRTUAL_DIRECTORY"),
                    Localize.GetString("STR_RC_UNABLE_TO_FIND_VIRTUAL_DIRECTORY"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void SetDefaultConfiguration(string localPath, string virtualDir)
        {
            // Both saved values must be non-empty, and the saved name is compared case-sensitively
            // with every IIS application. Reuse needs a count of exactly 1: with 0 the application
            // is gone, and with 2, such as the same name under two sites, the saved path cannot
            // tell them apart, so configuration is left as it was.
            if (!string.IsNullOrEmpty(localPath) && !string.IsNullOrEmpty(virtualDir))
            {
                long count = 0;
                foreach(ApplicationConfiguration config in this._directories)
                {
                    if (config.Name.Equals(virtualDir))
                    {
                        count++;
                    }
                }

                if (count == 1)
                {
                    // A new ApplicationConfiguration is built from the saved values instead of
                    // reusing the listed entry; Form_Load then checks IsValid.
                    this.configuration = new ApplicationConfiguration(virtualDir, localPath);
                }
            }
        }

        /// <summary>
        /// Calls the XmlEditor function to upgrade the configuration file
        /// </summary>
        /// <param name="importPath">File path to the imported web config</param>
        /// <returns>Xmldocument of the imported XML file</returns>
        private XmlDocument RunUpgrader(string importPath)
        {
            // With an import path the file is loaded first, so the caller gets a document even
            // when no upgrade is needed; with an empty path doc stays null unless the upgrader
            // produces one. Any failure resets doc to null after showing an error, and
            // importMenu_Click stops on null.
            XmlDocument doc = null;
            try
            {
                if (!string.IsNullOrEmpty(importPath))
                {
                    doc = new XmlDocument();
                    using (XmlReader reader = XmlReader.Create(importPath))
                    {
                        doc.Load(reader);
                    }
                }

                // The same upgrader serves the live file and imports; importPath is empty for the
                // live file.
                ConfigUpgrader upgrader = new ConfigUpgrader(this._xmleditor, this.configuration.CustomSections, importPath);
                if (upgrader.IsUpgradeNeeded())
                {
                    // An upgraded document replaces the one loaded above, so an import works with
                    // the upgraded content.
                    doc = upgrader.UpgradeConfiguration(true);
                }
            }
            catch (Exception exception)
            {
                doc = null;
                ErrorViewerWriter.Write(exception);
                MessageBox.Show(Localize.GetString("STR_RC_CONFIG_FAILED_TO_UPDATE"),
                    Localize.GetString("STR_RC_INVALID_CONFIG_IMPORT"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return doc;
        }

        private void EnableImportAndExport(bool enabled)
        {
            // Import and export appear both in the File menu and on the toolbar; their separators
            // hide with them so no separator is left standing alone.
            importToolStripButton.Visible = enabled;
            importToolStripMenuItem.Visible = enabled;
            exportToolStripButton.Visible = enabled;
            exportToolStripMenuItem.Visible = enabled;
            toolStripSeparator1.Visible = enabled;
            toolStripSeparator4.Visible = enabled;
        }

        private void EnableToolbarButtons()
        {
            // Every type-specific item is hidden first because this runs on each application
            // switch; without the reset, items shown for the previous application's type would
            // stay visible.
            this.configureForADFSToolStripMenuItem.Visible = false;
            this.connectionStringsToolStripMenuItem.Visible = false;
            this.viewContextToolStripMenuItem.Visible = false;
            this.ReqKeywordsToolStripButton.Visible = false;
            this.ThemeToolStripButton.Visible = false;
            this.DiagnosticsToolStripButton.Visible = false;
            this.diaToolStripMenuItem.Visible = false;
            this.toolStripSeparator6.Visible = false;
            this.navigationPanelToolStripMenuItem.Visible = false;
            this.ContextToolStripButton.Visible = false;
            this.updateVersionNumbersToolStripMenuItem.Enabled = false;
            this.identityProviderToolStripMenuItem.Visible = false;
            this.ConfigureTenantsToolStripButton.Visible = false;
            this.TrustedCertificatesToolStripButton.Visible = false;
            this.toolStripSeparator7.Visible = false;

            // Import and export default to shown; only the identity-provider branch below hides
            // them again.
            this.EnableImportAndExport(true);

            // Feature flags are checked before the type branches, so the ADFS menu and the
            // diagnostics items can appear for any type.
            if (this.configuration.EnableADFS)
            {
                this.configureForADFSToolStripMenuItem.Visible = true;
            }

            if (this.configuration.EnableDiagnostics)
            {
                this.DiagnosticsToolStripButton.Visible = true;
                this.diaToolStripMenuItem.Visible = true;
                this.toolStripSeparator6.Visible = true;
            }

            if (this.configuration.ConfigType == ConfigurationType.WebServer)
            {
                this.navigationPanelToolStripMenuItem.Visible = true;
                this.ContextToolStripButton.Visible = true;
                this.updateVersionNumbersToolStripMenuItem.Enabled = true;
            }

            if (this.configuration.ConfigType == ConfigurationType.ApplicationServer)
            {
                this.connectionStringsToolStripMenuItem.Visible = true;
                this.viewContextToolStripMenuItem.Visible = true;
                this.TrustedCertificatesToolStripButton.Visible = true;
            }

            if (this.configuration.ConfigType == ConfigurationType.PublicAccessLegacy)
            {
                this.ReqKeywordsToolStripButton.Visible = true;
                this.ThemeToolStripButton.Visible = true;
            }

            if (this.configuration.ConfigType == ConfigurationType.IdentityProvider)
            {
                this.identityProviderToolStripMenuItem.Visible = true;
                this.ConfigureTenantsToolStripButton.Visible = true;
                this.EnableImportAndExport(false);
            }

            if (this.configuration.ConfigType == ConfigurationType.FiServ_PDS1450)
            {
                this.connectionStringsToolStripMenuItem.Visible = true;
                this.viewContextToolStripMenuItem.Visible = true;
            }

            if (this.configuration.ConfigType == ConfigurationType.WebServicePublishing)
            {
                this.connectionStringsToolStripMenuItem.Visible = false;
                this.viewContextToolStripMenuItem.Visible = false;
            }
        }

        private void SetupConfiguration()
        {
            // Loads the chosen application into the form: toolbar state, assembly and schema,
            // editor, tabs, then initial control state. Each failure path shows a message and
            // calls ChangeVirtualDirectories, which reopens the browser and, on OK, calls this
            // method again, so the user can retry until an application loads or the browser is
            // cancelled.
            try
            {
                if (null != this.configuration && this.configuration.IsValid)
                {
                    // Toolbar items are set first so they match this configuration's type even if
                    // loading fails below.
                    this.EnableToolbarButtons();

                    this._adminSchemaPath = this.configuration.SchemaFilePath;
                    // The assembly comes from the configuration's AssemblyPath; a null schema
                    // stream means the assembly has no schema resource and loading goes back to
                    // the browser.
                    this.assembly = new AssemblyProxy(this.configuration.AssemblyPath);
                    Stream schema = this.assembly.GetSchemaStream();
                    if (null != schema)
                    {
                        TraceLogWriter.Write("Loading schema for '{0}' in the GUI.", this.configuration.ConfigType);
                        // Admin mode also gives XmlEditor the schema file path, which the Admin
                        // menu dialogs receive through _xmleditor.SchemaPath.
                        if (this._adminMode)
                        {
                            this._xmleditor = new XmlEditor(this.configuration.WebConfigPath, this._adminSchemaPath, this.assembly, this.configuration.CustomSections);
                        }
                        else
                        {
                            this._xmleditor = new XmlEditor(this.configuration.WebConfigPath, this.assembly, this.configuration.CustomSections);
                        }

                        // A schema version the editor does not accept stops loading before any tab
                        // is built.
                        if (this._xmleditor.IsVersionCompatible())
                        {
                            // RefreshForm builds the tabs and fills the values; its result decides
                            // whether the form is usable.
                            if (this.RefreshForm())
                            {
                                // Only an application that loaded successfully is remembered in
                                // app.config for the next start.
                                this.UpdateAppConfig(this.configuration);

                                // The names gathered while rows were built are shared with the
                                // editor as the same list object.
                                this._xmleditor._diagnosticsLogNames = this.diagnosticsLogNames;
                                // Building the form may raise value events that set _modified and
                                // enable Save; these resets make the application start unmodified
                                // with nothing to undo.
                                this._modified = false;
                                this.undoToolStripMenuItem.Enabled = false;
                                this.UndoToolStripButton.Enabled = false;
                                this.saveToolStripButton.Enabled = false;
                                this.saveMenu.Enabled = false;
                                // Dependency rules are applied once here, since the handlers in
                                // keyValueChanged react only to later edits.
                                this.InitialControlSetup();
                                this.SetDataSourceType();
                                this.Text = this.configuration.Description;
                                // Runs after the tabs exist because it receives the tab control.
                                this._xmleditor.CheckForMissingSections(this.tabControl);
                            }
                            else
                            {
                                MessageBox.Show(
                                         Localize.GetString("STR_RC_ERROR_REFRESHING_FORM_CONTROLS"),
                                         Localize.GetString("STR_RC_LOADING_ERROR"),
                                         MessageBoxButtons.OK, MessageBoxIcon.Error);
                                ChangeVirtualDirectories();
                            }
                        }
                        else
                        {
                            MessageBox.Show(Localize.GetString("STR_RC_VERSION_NOT_SUPPORTED", _xmleditor.GetSchemaVersion()),
                                Localize.GetString("STR_RC_MISMATCHING_VERSIONS"),
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                            ChangeVirtualDirectories();
                        }
                    }
                    else
                    {
                        MessageBox.Show(Localize.GetString("STR_RC_SCHEMA_NOT_FOUND_IN", this.assembly.FullName),
                            Localize.GetString("STR_RC_EMBEDDED_RESOURCE_NOT_FOUND"),
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        ChangeVirtualDirectories();
                    }
                }

                // The Tools menu depends on every application found on the machine, not only the
                // current one: it shows when any application server, web server or gateway exists.
                // Performance counters are enabled only when at least one application server
                // exists.
                bool appServer = false;
                bool webServer = false;
                bool appServerGateway = false;
                foreach (ApplicationConfiguration config in _directories)
                {
                    if (config.ConfigType == ConfigurationType.ApplicationServer)
                    {
                        appServer = true;
                    }
                    else if (config.ConfigType == ConfigurationType.WebServer)
                    {
                        webServer = true;
                    }
                    else if (config.ConfigType == ConfigurationType.ApplicationServerGateway)
                    {
                        appServerGateway = true;
                    }
                }
                if (appServer || webServer || appServerGateway)
                {
                    toolToolStripMenuItem.Visible = true;
                    // The current configuration may be null or invalid at this point;
                    // configureWindowsAuthentication then leaves the menu item untouched.
                    this.configureWindowsAuthentication(this.configuration);
                }
                else
                {
                    toolToolStripMenuItem.Visible = false;
                }

                this.performanceCountersToolStripMenuItem.Enabled = appServer;
            }
            catch (Exception e)
            {
                // Any exception while loading, including ones from RefreshForm or the editor,
                // lands here and sends the user back to the application browser.
                ErrorViewerWriter.Write(e);
                MessageBox.Show(
                    Localize.GetString("STR_RC_ERROR_READING_FROM_SCHEMA"),
                    Localize.GetString("STR_RC_EMBEDDED_XML_SCHEMA_ERROR"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                ChangeVirtualDirectories();
            }
        }

        private void configureWindowsAuthentication(ApplicationConfiguration configuration)
        {
            // The menu item's check mark mirrors whether windows authentication is already
            // optimized for this application; when the helper reports the setting cannot be
            // changed, the item is disabled instead.
            if (null != configuration && configuration.IsValid)
            {
                if (AuthenticationHelper.CanSetWindowsAuthentication(configuration))
                {
                    bool optimized = AuthenticationHelper.IsWindowsAuthenticationOptimized(configuration);
                    this.enableWindowsAuthenticationToolStripMenuItem.Checked = optimized;
                }
                else
                {
                    this.enableWindowsAuthenticationToolStripMenuItem.Enabled = false;
                }
            }
        }

        private void enableWindowsAuthenticationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Toggles the setting: reads the current state, applies the opposite and updates the
            // check mark and auto-login keys to match. Confirmation is asked only while
            // _showConfirm is on, naming the web.config file.
            bool proceed = true;
            if (this._showConfirm)
            {
                proceed = Utility.ConfirmSave(this, Path.GetFileName(this._xmleditor.WebConfigPath));
            }

            if (proceed && null != configuration && configuration.IsValid)
            {
                bool optimized = AuthenticationHelper.IsWindowsAuthenticationOptimized(configuration);
                if (optimized)
                {
                    AuthenticationHelper.DisableWindowsAuthentication(configuration);
                    enableWindowsAuthenticationToolStripMenuItem.Checked = false;
                    // Auto-login follows the new state, so disabling windows authentication offers
                    // to turn auto-login off as well.
                    this.updateAutoLoginSettings(false);
                }
                else
                {
                    AuthenticationHelper.EnableWindowsAuthentication(configuration);
                    enableWindowsAuthenticationToolStripMenuItem.Checked = true;
                    this.updateAutoLoginSettings(true);
                }
            }
        }

        private void updateAutoLoginSettings(bool enableAutoLogin)
        {
            // Auto-login keys exist only on web server forms, so other types return here without
            // saving anything.
            if(this.configuration.ConfigType != ConfigurationType.WebServer)
            {
                return;
            }

            // The dialog lets the user choose which places get the new auto-login value; only the
            // checkboxes for the chosen places change.
            using (AutoLoginSettings settings = new AutoLoginSettings(enableAutoLogin))
            {
                var result = settings.ShowDialog();
                if(result == DialogResult.OK)
                {
                    Control control = null;
                    // The web server key sits on the top-level Login tab, so parent is null; the
                    // pop integration keys below live on sub-tabs under Integrations.
                    if(settings.ModifyWebServer && this.TryGetControl("EnableAutoLogin", "Login", null, out control))
                    {
                        (control as CheckBox).Checked = enableAutoLogin;
                    }

                    if(settings.ModifyDocPop && this.TryGetControl("protectedenableAutoLogin", "DocPop", "Integrations", out control))
                    {
                        (control as CheckBox).Checked = enableAutoLogin;
                    }

                    if (settings.ModifyPdfPop && this.TryGetControl("protectedenableAutoLogin", "PdfPop", "Integrations", out control))
                    {
                        (control as CheckBox).Checked = enableAutoLogin;
                    }

                    if (settings.ModifyFormPop && this.TryGetControl("protectedenableAutoLogin", "FormPop", "Integrations", out control))
                    {
                        (control as CheckBox).Checked = enableAutoLogin;
                    }

                    if (settings.ModifyFolderPop && this.TryGetControl("protectedenableAutoLogin", "FolderPop", "Integrations", out control))
                    {
                        (control as CheckBox).Checked = enableAutoLogin;
                    }
                }
            }

            // The save runs whatever the dialog result was, so any other unsaved edits on the form
            // are written as well when the keys validate.
            this.ValidateAndSaveChanges();
        }

        private void configureForADFSToolStripMenuItem_Click(object sender, EventArgs e)
        {
            bool proceed = true;
            if (this._showConfirm)
            {
                proceed = Utility.ConfirmSave(this, Path.GetFileName(this._xmleditor.WebConfigPath));
            }

            if(proceed && null != configuration && configuration.IsValid)
            {
                // After the helper's changes the tabs are cleared and rebuilt by RefreshForm, then
                // the previously selected tab index is restored.
                ADFSHelper.SetupADFSNodes(configuration);

                int selectedIndex = this.tabControl.SelectedIndex;
                this.tabControl.TabPages.Clear();
                this.RefreshForm();
                this.tabControl.SelectedIndex = selectedIndex;
            }
        }

        /// <summary>
        /// Updates the app.config file with the last directory saved
        /// </summary>
        /// <param name="appConfiguration">The last opened application configuration</param>
        private void UpdateAppConfig(ApplicationConfiguration appConfiguration)
        {
            // Writes LocalPath and Name under the two app.config keys Form_Load reads on the next
            // start; a null configuration writes nothing.
            if(null != appConfiguration)
            {
                this._xmleditor.EditAppConfig("WAMConLocalPath", appConfiguration.LocalPath);
                this._xmleditor.EditAppConfig("VirtualDirectory", appConfiguration.Name);
            }
        }

        /// <summary>
        /// Creates a subTab for tabs that contain subTabs
        /// </summary>
        /// <param name="tabName">tab to create a subtab on</param>
        /// <param name="name">name of the sub tab</param>
        private void CreateSubTab(string tabName,string name)
        {
            // The sub-tab name is the element name up to _Tab, with underscores as spaces:
            // Login_Form_Tab gives Login Form.
            int index = name.IndexOf("_Tab", StringComparison.Ordinal);
            string subTabName=name.Remove(index);
            subTabName = subTabName.Replace("_", " ");

            // The parent is found by its raw name, so its complex type must come before its
            // sub-tab elements in the schema; an unknown parent adds nothing.
            TabPage parent = tabControl.TabPages[tabName];
            if (parent != null)
            {
                this.childTab = new TabPage(subTabName);
                this.childTab.Name = subTabName;
                this.childTab.BackColor = SystemColors.Window;
                // Name keeps the raw text for lookups such as TryGetControl, while Text shows the
                // localized caption.
                this.childTab.Text = this.SetTabText(subTabName);
                this.parentTabControl = null;

                // All sub-tabs of one parent share one TabControl filling the page: the first
                // sub-tab creates it and later ones find and reuse it.
                foreach (Control parentControl in parent.Controls)
                {
                    if (parentControl is TabControl)
                    {
                        this.parentTabControl = (TabControl)parentControl;
                        break;
                    }
                }

                if (this.parentTabControl == null)
                {
                    this.parentTabControl = new TabControl();
                    this.parentTabControl.Dock = DockStyle.Fill;
                    this.parentTabControl.Parent = parent;
                }

                this.parentTabControl.TabPages.Add(childTab);
            }
        }

        /// <summary>
        /// Creates the tabs and subTabs in the Form
        /// </summary>
        /// <returns>True or false value of tab creation</returns>
        private bool RefreshForm()
        {
            // Builds one page per schema tab, then rows from the schema, then enum items, then
            // values from web.config, each step only if the previous one succeeded. The page names
            // here must equal the names GenerateGUI produces, since rows find their page by name.
            DeprecatedKeyManager deprecatedKeyManager = new DeprecatedKeyManager(this.configuration.Version, this.configuration.ConfigType);
            bool tabsCreated = false;
            string[] tabs = this._xmleditor.GetTabsFromXSD();
            int tabsLength = tabs.Length;
            for (int index = 0; index < tabsLength; index++)
            {
                this.newTab = new TabPage(tabs[index]);
                this.newTab.Name = tabs[index];
                this.newTab.BackColor = SystemColors.Window;
                this.newTab.Text = this.SetTabText(tabs[index]);
                this.tabControl.TabPages.Add(newTab);
            }

            // GenerateGUI needs the pages already added, SearchForEnums needs the combo boxes
            // GenerateGUI created, and LoadFromXML runs last so values land in controls that
            // already have their items.
            bool keysLoaded = this.GenerateGUI();
            if (keysLoaded)
            {
                keysLoaded = this.SearchForEnums();
            }
            if (keysLoaded)
            {
                // LoadFromXML's result replaces keysLoaded, so a failed load leaves tabsCreated
                // false and SetupConfiguration shows its refresh error.
                keysLoaded = this._xmleditor.LoadFromXML(this.Controls, null, this._xmleditor.WebConfigPath, this._schemaKeys, deprecatedKeyManager);

                // Keys present in web.config but absent from the schema get generic rows on the
                // Misc tab, except those the deprecated-key manager marks for this version and
                // type.
                foreach (WebConfigKey configKey in this._xmleditor.undefinedKeys)
                {
                    if (!deprecatedKeyManager.isDeprecated(configKey.KeyName))
                    {
                        this.CreateRow(configKey);
                    }
                }

                // Remove any tab that ended up without settings
                foreach (TabPage tab in tabControl.TabPages)
                {
                    // A page has no controls when none of its elements produced a row or sub-tab,
                    // for example when all its keys are hidden; such pages are dropped.
                    if (tab.Controls.Count == 0)
                    {
                        tabControl.TabPages.Remove(tab);
                    }
                }

            }
            if (keysLoaded)
            {
                if (this._adminMode)
                {
                    // Only in admin mode does a mismatch between schema keys and web.config offer
                    // to rewrite the schema; UpdateSchema signals success with the string true.
                    if (this._xmleditor.IsUpdateNeeded(this._schemaKeys))
                    {
                        DialogResult result = MessageBox.Show(
                            Localize.GetString("STR_RC_WAMCON_OUT_OF_SYNC"),
                            Localize.GetString("STR_RC_SCHEMA_DOES_NOT_MATCH_WEBCONFIG"),
                            MessageBoxButtons.YesNo,
                            MessageBoxIcon.Warning);

                        if (DialogResult.Yes == result)
                        {
                            string updated = this._xmleditor.UpdateSchema(this._schemaKeys);
                            if (String.Compare(updated, "true", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                MessageBox.Show(Localize.GetString("STR_RC_SCHEMA_HAS_BEEN_UPDATED"),
                                Localize.GetString("STR_RC_SCHEMA_SUCCESFULLY_UPDATED"),
                                MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                        }
                    }
                }

                // Encryption checkboxes are set from each custom section's actual state in the
                // file, since that state is not stored as a key value.
                this.UpdateEncryptionCheckboxes(this._xmleditor.WebConfigPath);
                tabsCreated = true;
                this._modified = false;
            }
            return tabsCreated;
        }

        private bool TryGetControl(string name, string tab, string parent, out Control control)
        {
            // Looks up a control inside one tab: with no parent the tab is a top-level page, with
            // a parent it is a sub-tab, and the parent's first control must be the TabControl
            // CreateSubTab adds. Returns false when the tab or control is missing, so callers can
            // test before casting.
            bool found = false;
            Control.ControlCollection controls = null;
            control = null;
            if (string.IsNullOrEmpty(parent))
            {
                if (this.tabControl.TabPages.ContainsKey(tab))
                {
                    controls = this.tabControl.TabPages[tab].Controls;
                }
            }
            else if (this.tabControl.TabPages.ContainsKey(parent))
            {
                controls = this.tabControl.TabPages[parent].Controls;
                // Only the first control is checked; when it is not a TabControl the search runs
                // over the parent page itself.
                if(null != controls && controls[0] is TabControl)
                {
                    TabControl subtabControl = controls[0] as TabControl;
                    if (subtabControl.TabPages.ContainsKey(tab))
                    {
                        controls = subtabControl.TabPages[tab].Controls;
                    }
                    else
                    {
                        controls = null;
                    }
                }
            }

            if (null != controls)
            {
                try
                {
                    // Find searches all descendants and the first match wins; scoping to one tab
                    // keeps same-named keys on sibling sub-tabs apart, such as protectedchecksum
                    // on DocPop and PdfPop.
                    Control[] foundControls = controls.Find(name, true);
                    if (null != foundControls && foundControls.Length > 0)
                    {
                        control = foundControls[0];
                        found = true;
                    }
                }
                catch
                {
                    control = null;
                }
            }

            return found;
        }

        private void UpdateEncryptionCheckboxes(string filepath)
        {
            // Each custom section names its checkbox, tab and parent; the checkbox is set from
            // whether that section is encrypted in the given file, the live web.config on load and
            // the imported file on import.
            foreach (CustomConfigSection section in this.configuration.CustomSections)
            {
                Control control = null;
                if (this.TryGetControl(section.CheckboxName, section.TabName, section.Parent, out control))
                {
                    CheckBox cb = control as CheckBox;
                    bool enabled = EncryptionProvider.IsEncrypted(filepath, section.Type);
                    cb.Checked = enabled;
                }
            }
        }

        private void LocalizeStrings()
        {
            // Replaces the designer's captions with localized text; top-level menus get an
            // ampersand prefix so they keep an Alt access key on their first letter.
            this.menuStrip1.Text = string.Empty;
            this.fileMenu.Text = "&" + Localize.GetString("STR_RC_FILE");
            this.saveMenu.Text = Localize.GetString("STR_RC_SAVE");
            this.changeVirtualDirectoriesToolStripMenuItem.Text = Localize.GetString("STR_RC_OPEN_WEB_APPLICATION");
            this.importToolStripMenuItem.Text = Localize.GetString("STR_RC_IMPORT");
            this.exportToolStripMenuItem.Text = Localize.GetString("STR_RC_EXPORT");
            this.exitToolStripMenuItem.Text = Localize.GetString("STR_RC_EXIT");
            this.editToolStripMenuItem.Text = "&" + Localize.GetString("STR_RC_EDIT");
            this.diaToolStripMenuItem.Text = "&" + Localize.GetString("STR_RC_DIAGNOSTICS");
            this.undoToolStripMenuItem.Text = Localize.GetString("STR_RC_UNDO");
            this.viewDiagnosticsSettingsToolStripMenuItem.Text = Localize.GetString("STR_RC_VIEW_DIAGNOSTICS_SETTINGS");
            this.navigationPanelToolStripMenuItem.Text = "&" + Localize.GetString("STR_RC_NAVIGATION_PANEL");
            this.viewContextsToolStripMenuItem.Text = Localize.GetString("STR_RC_VIEW_CONTEXTS");
            this.adminMenu.Text = "&" + Localize.GetString("STR_RC_ADMINISTRATION");
            this.addKeyMenuItem.Text = Localize.GetString("STR_RC_ADD_KEY");
            this.removeKeyMenuItem.Text = Localize.GetString("STR_RC_REMOVE_KEY");
            this.editKeyTypeToolStripMenuItem.Text = Localize.GetString("STR_RC_EDIT_KEY_TYPE");
            this.changeCategoriesMenuItem.Text = Localize.GetString("STR_RC_CHANGE_CATEGORIES");
            this.updateSchemaToolStripMenuItem.Text = Localize.GetString("STR_RC_UPDATE_SCHEMA");
            this.updateVersionNumbersToolStripMenuItem.Text = Localize.GetString("STR_RC_UPDATE_VERSION_NUMBERS");
            this.changeVirtualDirectoriesToolStripButton.Text = Localize.GetString("STR_RC_OPEN_WEB_APPLICATION");
            this.saveToolStripButton.Text = Localize.GetString("STR_RC_SAVE");
            this.importToolStripButton.Text = Localize.GetString("STR_RC_IMPORT");
            this.exportToolStripButton.Text = Localize.GetString("STR_RC_EXPORT");
            this.UndoToolStripButton.Text = Localize.GetString("STR_RC_UNDO");
            this.DiagnosticsToolStripButton.Text = Localize.GetString("STR_RC_VIEW_DIAGNOSTICS_SETTINGS");
            this.ContextToolStripButton.Text = Localize.GetString("STR_RC_VIEW_CONTEXTS");
            this.ReqKeywordsToolStripButton.Text = Localize.GetString("STR_RC_REQUIRED_KEYWORDS");
            this.ThemeToolStripButton.Text = Localize.GetString("STR_RC_PAVTHEME_DESIGNER");
            this.helpToolStripButton.Text = Localize.GetString("STR_RC_HELP");
            this.toolToolStripMenuItem.Text = "&" + Localize.GetString("STR_RC_TOOLS");
            this.toolsInstallToolStripMenuItem.Text = Localize.GetString("STR_RC_INSTALLATION");
            this.impersonationToolStripMenuItem.Text = Localize.GetString("STR_RC_IMPERSONATION");
            this.copyAppToolStripMenuItem.Text = Localize.GetString("STR_RC_COPY_APPLICATION");
            this.eventLogToolStripMenuItem.Text = Localize.GetString("STR_RC_EVENT_LOGS");
            this.performanceCountersToolStripMenuItem.Text = Localize.GetString("STR_RC_PERFORMANCE_COUNTERS");
            this.enableWindowsAuthenticationToolStripMenuItem.Text = Localize.GetString("STR_RC_OPTIMIZE_WIN_AUTH");
            this.configureForADFSToolStripMenuItem.Text = Localize.GetString("STR_RC_ADFS_CONFIGURE");
            this.helpMenu.Text = "&" + Localize.GetString("STR_RC_HELP");
            this.aboutMenu.Text = Localize.GetString("STR_RC_ABOUT");

            this.connectionStringsToolStripMenuItem.Text = Localize.GetString("STR_CONNECTION_STRINGS");
            this.viewContextToolStripMenuItem.Text = Localize.GetString("STR_RC_VIEW_CONTEXTS");
            this.identityProviderToolStripMenuItem.Text = "&" + Localize.GetString("STR_RC_IDENTITYPROVIDER");
            this.configureTenantsToolStripMenuItem.Text = Localize.GetString("STR_RC_CONFIGURE_TENANTS");
            this.ConfigureTenantsToolStripButton.Text = Localize.GetString("STR_RC_CONFIGURE_TENANTS");
            this.TrustedCertificatesToolStripButton.Text = Localize.GetString("STR_RC_TRUSTED_CERTIFICATES");
        }

        private void InitialControlSetup()
        {
            // Applies every dependency rule once after loading, mirroring the cases in
            // keyValueChanged, because those run only on later edits. Each rule is skipped when
            // its control is absent from this application's schema.
            Control[] controls = this.Controls.Find("NotAppSettingsServiceClientType", true);
            if (controls.Length > 0)
            {
                this.ServiceClientTypeChanged((ComboBox)controls[0]);
            }
            controls = this.Controls.Find("EncryptDocId", true);
            if (controls.Length > 0)
            {
                // CheckSumKey is enabled only while EncryptDocId is checked.
                this.CheckBoxKeyChanged((CheckBox)controls[0], "CheckSumKey", null, null);
            }
            if (this.tabControl.TabPages.ContainsKey("Integrations"))
            {
                // The first control of the Integrations page is expected to be the sub-tab
                // TabControl; the as cast yields null otherwise and the checksum rules are
                // skipped.
                TabControl integrations = this.tabControl.TabPages["Integrations"].Controls[0] as TabControl;
                if (null != integrations)
                {
                    this.SetupSubTabChecksum(integrations, "DocPop");
                    this.SetupSubTabChecksum(integrations, "FolderPop");
                    this.SetupSubTabChecksum(integrations, "PdfPop");
                    this.SetupSubTabChecksum(integrations, "FormPop");
                }
            }

            controls = this.Controls.Find("NotAppSettingsADFSEnabled", true);
            if (0 != controls.Length)
            {
                CheckBox adfsEnabledCheckBox = (CheckBox)controls[0];
                // With subTab null, CheckBoxKeyChanged looks the name up across the whole form and
                // does not use the parent argument.
                this.CheckBoxKeyChanged(adfsEnabledCheckBox, "NotAppSettingsADFSEnabled", null, "ADFS Settings");
                this.ToggleADFSDependentControls(adfsEnabledCheckBox);
            }
        }

        private void SetupSubTabChecksum(TabControl integrations, string subtabName)
        {
            // Within one pop sub-tab the checksum value is enabled only while that sub-tab's
            // enable-checksum box is checked; passing the sub-tab keeps the rule from reaching
            // another sub-tab's same-named control.
            if (integrations.TabPages.ContainsKey(subtabName))
            {
                TabPage subtab = integrations.TabPages[subtabName];
                Control.ControlCollection collection = subtab.Controls;
                if (null != collection)
                {
                    Control[] results = collection.Find("protectedenableChecksum", true);
                    if (results.Length > 0)
                    {
                        this.CheckBoxKeyChanged((CheckBox)results[0], "protectedchecksum", subtab, "Integrations");
                    }
                }
            }
        }

        private void ToggleADFSDependentControls(CheckBox checkBox)
        {
            // Each ADFS setting is enabled only while the ADFS checkbox is checked; a new
            // ADFS-dependent key needs its own line here to follow the checkbox.
            this.CheckBoxKeyChanged(checkBox, "NotAppSettingsWebServerURI", null, "ADFS Settings");
            this.CheckBoxKeyChanged(checkBox, "NotAppSettingsTrustedIssuersThumbprint", null, "ADFS Settings");
            this.CheckBoxKeyChanged(checkBox, "NotAppSettingsTrustedIssuersName", null, "ADFS Settings");
            this.CheckBoxKeyChanged(checkBox, "NotAppSettingsCookieHandlerRequireSSL", null, "ADFS Settings");
            this.CheckBoxKeyChanged(checkBox, "NotAppSettingsWSFederationIssuer", null, "ADFS Settings");
            this.CheckBoxKeyChanged(checkBox, "NotAppSettingsWSFederationRealm", null, "ADFS Settings");
            this.CheckBoxKeyChanged(checkBox, "NotAppSettingsWebServerCertificateReference509FindType", null, "ADFS Settings");
            this.CheckBoxKeyChanged(checkBox, "NotAppSettingsWebServerCertificateReferenceFindValue", null, "ADFS Settings");
            this.CheckBoxKeyChanged(checkBox, "NotAppSettingsWebServerCertificateReferenceStoreLocation", null, "ADFS Settings");
            this.CheckBoxKeyChanged(checkBox, "NotAppSettingsWebServerCertificateReferenceStoreName", null, "ADFS Settings");
        }
        #region Methods To Set DataSources

        /// <summary>
        /// Finds sections that may contain different versions of the DataSource combo boxes
        /// </summary>
        /// <param name="tabName">Specific tab to look in for the specific sections DataSource</param>
        /// <returns>The DataSource Combo Box</returns>
        private ComboBox FindProtectedDataSource(string tabName)
        {
            // Returns the first combo box named protecteddatasource whose nearest enclosing
            // TabPage has the given name, compared ignoring case; null when no match is found or
            // the matching control is not a combo box.
            ComboBox dropDown = null;
            Control[] found = this.Controls.Find("protecteddatasource", true);
            for (int i = 0, length = found.Length; i < length; i++)
            {
                Control control = found[i];
                // The same protected datasource name can exist on several sub-tabs. The enclosing
                // tab page's name picks the one for the requested tab.
                Control owner = control.Parent;
                while (null != owner && !(owner is TabPage))
                {
                    owner = owner.Parent;
                }
                if (null != owner && String.Compare(owner.Name, tabName, StringComparison.CurrentCultureIgnoreCase) == 0)
                {
                    if (control is ComboBox)
                    {
                        dropDown = control as ComboBox;
                        break;
                    }
                }
            }
            return dropDown;
        }

        /// <summary>
        /// Gets the list of combo boxes that require a DataSource and adds them to a list
        /// </summary>
        /// <param name="list">List of combo boxes that require a DataSource change</param>
        /// <param name="controlName">Not Protected DataSource Name</param>
        /// <param name="tabName">Parent Tab Name of the DataSource control</param>
        /// <returns>List of combo boxes that are protected</returns>
        private List<ComboBox> GetDataSourceList(List<ComboBox> list, string controlName, string tabName)
        {
            // Adds at most one combo box to the given list and returns that same list: the control
            // named controlName if one exists, otherwise the protecteddatasource combo on tabName.
            // An empty controlName adds nothing.
            List<ComboBox> results = list;
            if (!string.IsNullOrEmpty(controlName))
            {
                Control[] found = this.Controls.Find(controlName, true);
                ComboBox dropDown = null;
                if (found.Length > 0)
                {
                    // A match that is not a combo box becomes null and nothing is added; the tab
                    // fallback runs only when no control carries the name at all.
                    dropDown = found[0] as ComboBox;
                }
                else if (!string.IsNullOrEmpty(tabName))
                {
                    dropDown = this.FindProtectedDataSource(tabName);
                }
                if (null != dropDown)
                {
                    results.Add(dropDown);
                }
            }
            return results;
        }

        /// <summary>
        /// Sets the dropdown-list style of the different combo boxes for DataSource fields
        /// </summary>
        private void SetDataSourceType()
        {
            // Collects the data-source combos of the main client and of each pop and form
            // integration, then sets their style from two keys.
            List<ComboBox> dataSources = new List<ComboBox>();
            dataSources = this.GetDataSourceList(dataSources, "dmsDataSource", null);
            dataSources = this.GetDataSourceList(dataSources, "DPDataSource", "DocPop");
            dataSources = this.GetDataSourceList(dataSources, "FolderPopDataSource", "FolderPop");
            dataSources = this.GetDataSourceList(dataSources, "PdfPopDataSource", "PdfPop");
            dataSources = this.GetDataSourceList(dataSources, "FormPopDataSource", "FormPop");
            dataSources = this.GetDataSourceList(dataSources, "LoginFormProcDataSource", "E-Forms - Login Form Proc");

            // When the appServer box is unchecked and the service client type shows Remoting, the
            // combos become Simple so any name can be typed; any other type, or a checked
            // appServer box, gives fixed DropDownList choices. Without an appServer control
            // nothing changes.
            Control[] controls = this.Controls.Find("appServer", true);
            if(controls.Length > 0)
            {
                CheckBox appServer = (CheckBox)controls[0];
                if (!appServer.Checked)
                {
                    controls = this.Controls.Find("NotAppSettingsServiceClientType", true);
                    if (controls.Length > 0)
                    {
                        ComboBox serviceType = (ComboBox)controls[0];
                        if (null != serviceType.SelectedItem && String.Compare(serviceType.SelectedItem.ToString(), "Remoting", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            foreach (ComboBox dropDown in dataSources)
                            {
                                dropDown.DropDownStyle = ComboBoxStyle.Simple;
                            }
                        }
                        else
                        {
                            foreach (ComboBox dropDown in dataSources)
                            {
                                dropDown.DropDownStyle = ComboBoxStyle.DropDownList;
                            }
                        }
                    }
                }
                else
                {
                    foreach (ComboBox dropDown in dataSources)
                    {
                        dropDown.DropDownStyle = ComboBoxStyle.DropDownList;
                    }
                }
            }
        }

        #endregion
        #region Methods For Scrolling And Making the GUI

        /// <summary>
        /// Scrolling with the mouse wheel
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void layoutPanel_MouseWheel(object sender, MouseEventArgs e)
        {
            // The panel scrolls by Delta divided by 120 only when Delta is above 120: a Delta of
            // 240 adds 2 to the scroll value, while a single notch of 120 or any negative Delta
            // changes nothing here.
            FlowLayoutPanel panel = (FlowLayoutPanel)sender;
            if (e.Delta > WHEEL_DELTA)
            {
                panel.VerticalScroll.Value += Convert.ToInt32(e.Delta / WHEEL_DELTA);
            }
        }

        private void control_MouseClick(object sender, System.EventArgs e, TabPage tab)
        {
            // Clicking anywhere on a tab selects its layout panel, giving it focus so wheel input
            // reaches layoutPanel_MouseWheel.
            FlowLayoutPanel panel = GetLayoutPanel(tab);
            panel.Select();
        }

        private void RegisterMouseClickToScroll(Control control, TabPage tab)
        {
            // The lambda captures the tab, so each control remembers which page's panel to focus.
            control.MouseClick += (sender, e) => control_MouseClick(sender, e, tab);
        }
        #endregion

        /// <summary>
        /// Creates the gui based upon web config and required keywords file
        /// </summary>
        /// <returns>true or false value of the creation of the form</returns>
        private bool GenerateGUI()
        {
            // Streams the schema once: each xs:complexType starts a new tab, and each following
            // xs:element is either a sub-tab marker or a key row on that tab. The tab name is the
            // type name with underscores as spaces, so Server_Configuration becomes Server
            // Configuration. Returns false after showing an error when reading fails.
            bool keysLoaded = false;
            bool deprecatedKeyword = false;
            string tabName = string.Empty;
            // Cleared so a reload after switching applications keeps none of the previous schema's
            // keys.
            this._schemaKeys.Clear();

            try
            {
                // A fresh schema stream is taken from the assembly and disposed when reading ends.
                using (Stream schemaStream = this._xmleditor.Assembly.GetSchemaStream())
                using (XmlReader reader = XmlReader.Create(schemaStream))
                {
                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            if (String.Compare(reader.Name, "xs:complexType", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                tabName = reader.GetAttribute("name");
                                // A type whose name contains _Deprecated suppresses every element
                                // until the next complex type.
                                deprecatedKeyword = tabName.Contains("_Deprecated");
                                tabName = tabName.Replace("_", " ");
                            }
                            else if (String.Compare(reader.Name, "xs:element", StringComparison.OrdinalIgnoreCase) == 0 && !deprecatedKeyword)
                            {
                                string keyName = reader.GetAttribute("name");
                                // Elements with _Tab in their name create sub-tabs instead of key
                                // rows.
                                if (keyName.Contains("_Tab"))
                                {
                                    this.CreateSubTab(tabName, keyName);
                                }
                                else
                                {
                                    string type = reader.GetAttribute("type");
                                    // Spin bounds default to -1 and int.MaxValue and, for xs:int
                                    // keys, are replaced by the element's minOccurs and maxOccurs
                                    // attributes. long.TryParse writes 0 when parsing fails, so a
                                    // non-numeric value such as unbounded gives a bound of 0.
                                    long minValue = NUMERIC_MIN;
                                    long maxValue = NUMERIC_MAX;
                                    if (String.Compare(type, "xs:int", StringComparison.OrdinalIgnoreCase) == 0)
                                    {
                                        string min = reader.GetAttribute("minOccurs");
                                        if (!string.IsNullOrEmpty(min))
                                        {
                                            long.TryParse(min, out minValue);
                                        }

                                        string max = reader.GetAttribute("maxOccurs");
                                        if (!string.IsNullOrEmpty(max))
                                        {
                                            long.TryParse(max, out maxValue);
                                        }
                                    }
                                    string defaultValue = reader.GetAttribute("default");
                                    string helpcomment = string.Empty;
                                    // A key belongs to the AppSettings group unless a custom
                                    // section's tab has this tab's name, in which case the tab
                                    // name is its group.
                                    string group = "AppSettings";
                                    foreach (CustomConfigSection section in this.configuration.CustomSections)
                                    {
                                        if (section.TabName.Equals(tabName))
                                        {
                                            group = tabName;
                                        }
                                    }
                                    WebConfigKey key = new WebConfigKey(keyName, group);
                                    // Every key, hidden ones included, is recorded for LoadFromXML
                                    // and the schema checks.
                                    this._schemaKeys.Add(key);
                                    if (null != keyName)
                                    {
                                        // A key whose app.config value is hidden, in any case, or
                                        // whose name contains NonUserInterface, gets no row.
                                        string temp = ConfigurationManager.AppSettings[keyName];
                                        if (String.Compare(temp, "hidden", StringComparison.OrdinalIgnoreCase) != 0 && !keyName.Contains("NonUserInterface"))
                                        {
                                            // The schema's default attribute fills CreateRow's
                                            // helpComment position and the empty helpcomment fills
                                            // its defaultValue position, so the group, label and
                                            // help text that CreateRow parses come from the
                                            // default attribute.
                                            this.CreateRow(keyName, type, tabName, defaultValue, helpcomment, minValue, maxValue);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                keysLoaded = true;
            }
            catch (Exception e)
            {
                ErrorViewerWriter.Write(e);
                MessageBox.Show(
                    Localize.GetString("STR_RC_ERROR_READING_FROM_SCHEMA"),
                    Localize.GetString("STR_RC_XML_SCHEMA_DEFINITION_ERROR"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return keysLoaded;
        }

        /// <summary>
        /// Reads from the local registry keys to get installed ODBC drivers and sets the filled combo box
        /// as the drop down menu for the control.
        /// </summary>
        /// <param name="dropDown">The combo box to set and fill</param>
        private void SetDataSourceDropDown(ComboBox dropDown)
        {
            // Fills the combo with the ODBC data source names found as subkeys of
            // SOFTWARE\ODBC\ODBC.INI in the local machine hive. On any failure the error is shown
            // and the combo becomes DropDown, so a name can still be typed.
            RegistryKey lMachine = null;
            RegistryKey odbcInfo = null;

            try
            {
                lMachine = Registry.LocalMachine;
                // OpenSubKey returns null for a missing key, which makes the next line throw and
                // takes the catch path.
                odbcInfo = lMachine.OpenSubKey(@"SOFTWARE\ODBC\ODBC.INI");
                string[] subKeys = odbcInfo.GetSubKeyNames();
                foreach (string subKey in subKeys)
                {
                    dropDown.Items.Add(subKey);
                }
            }
            catch (Exception e)
            {
                ErrorViewerWriter.Write(e);
                MessageBox.Show(Localize.GetString("STR_RC_ERROR_READING_ODBC_DATASOURCES") + e.Message,
                            Localize.GetString("STR_RC_UNABLE_TO_READ_REGISTRY_KEYS"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                dropDown.DropDownStyle = ComboBoxStyle.DropDown;
            }
            finally
            {
                if (null != odbcInfo)
                {
                    odbcInfo.Close();
                }
                lMachine.Close();
            }
        }

        /// <summary>
        /// Searches the web config's schema stream for tags containing "enumeration" to set as a drop down menu
        /// </summary>
        /// <returns>false if it fails reading enums</returns>
        private bool SearchForEnums()
        {
            // Walks the schema a second time, collecting xs:enumeration items; the list is handed
            // to the combo of the last seen xs:simpleType name when the first non-enumeration
            // element follows a run, or when the document ends. Each option takes its value from
            // the id attribute and its display name from the value attribute.
            bool success = false;
            bool enumFound = false;
            List<ConfigSettingComboBoxOption> valueList = null;
            string elementName = string.Empty;
            try
            {
                using (Stream schemaStream = this._xmleditor.Assembly.GetSchemaStream())
                using (XmlReader reader = XmlReader.Create(schemaStream))
                {
                    while (reader.Read())
                    {
                        // A new list starts after each flush, so items of one type never carry
                        // into the next.
                        if (valueList == null)
                        {
                            valueList = new List<ConfigSettingComboBoxOption>();
                        }

                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            if (String.Compare(reader.Name, "xs:enumeration", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                string value = reader.GetAttribute("id");
                                string name = reader.GetAttribute("value");
                                ConfigSettingComboBoxOption opt = new ConfigSettingComboBoxOption(value, name);
                                valueList.Add(opt);
                                enumFound = true;
                            }
                            else if (enumFound)
                            {
                                this.SetEnumValues(elementName, valueList);
                                enumFound = false;
                                valueList = null;
                            }

                            if (String.Compare(reader.Name, "xs:simpleType", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                elementName = reader.GetAttribute("name");
                            }
                        }
                    }

                    // also if enumFound is still true exiting while loop, set enum values now.
                    if (enumFound)
                    {
                        this.SetEnumValues(elementName, valueList);
                    }
                }
                success = true;
            }
            catch (Exception e)
            {
                ErrorViewerWriter.Write(e);
                StringBuilder sb = new StringBuilder();
                sb.Append(Localize.GetString("STR_RC_ERROR_READING_ENUMERATIONS"));
                sb.Append(" ");
                sb.Append(e.Message);
                MessageBox.Show(sb.ToString(),
                    Localize.GetString("STR_RC_XML_DEFINITION_ERROR"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return success;
        }

        /// <summary>
        /// Sets the enum values as a drop down menu
        /// </summary>
        /// <param name="elementName">name of the enum to set values on</param>
        /// <param name="valueList">List of enum values defined by the schema</param>
        private void SetEnumValues(string elementName, List<ConfigSettingComboBoxOption> valueList)
        {
            // Turns the schema type name into a control name by dropping the last four characters
            // when it contains Enum, so ServiceClientTypeEnum becomes ServiceClientType. The first
            // control with that name anywhere on the form is cast to ComboBox; when no control
            // matches, the values are dropped.
            if (elementName.Contains("Enum"))
            {
                elementName = elementName.Substring(0, elementName.Length - 4);
            }

            if (this.Controls.Find(elementName, true).Length > 0)
            {
                ComboBox box = (ComboBox)Controls.Find(elementName, true)[0];
                box.Items.AddRange(valueList.ToArray());
            }
        }

        /// <summary>
        /// Gets the FlowLayoutPanel found within each TabPage. If it doesn't exist, one is created and returned.
        /// </summary>
        /// <param name="tab">Tab page to attempt to retrieve layout panel from.</param>
        /// <returns>A layout panel for the tab page.</returns>
        private FlowLayoutPanel GetLayoutPanel(TabPage tab)
        {
            // Each tab page has at most one panel named layoutPanel, searched among its direct
            // children only; the first call for a page creates it docked to fill, scrolling, with
            // wheel and click handlers.
            Control[] layoutPanels = tab.Controls.Find("layoutPanel", false);
            if (layoutPanels.Length == 0)
            {
                // created the FlowLayoutPanel the modals are appended to.
                FlowLayoutPanel layoutPanel = new FlowLayoutPanel();
                layoutPanel.Name = "layoutPanel";
                layoutPanel.Dock = DockStyle.Fill;
                layoutPanel.Padding = new Padding(SPACING, SPACING, 0, 0);
                layoutPanel.FlowDirection = FlowDirection.LeftToRight;
                layoutPanel.AutoScroll = true;
                layoutPanel.MouseWheel += new MouseEventHandler(layoutPanel_MouseWheel);
                this.RegisterMouseClickToScroll(layoutPanel, tab);
                tab.Controls.Add(layoutPanel);
                return layoutPanel;
            }
            else
            {
                return (FlowLayoutPanel)layoutPanels[0];
            }
        }

        /// <summary>
        /// Gets the grouping box in the GUI. Does not allow subgroups (nested group boxes) or duplicate group box labels.
        /// </summary>
        /// <param name="group">Name of the group box.</param>
        /// <param name="tabLayoutPanel">Find the GroupBox on the layout panel</param>
        /// <returns>A layout panel of the group</returns>
        private FlowLayoutPanel GetGroupBox(string group, FlowLayoutPanel tabLayoutPanel)
        {
            // Returns the inner top-down panel of the group box with this header on the tab,
            // creating the box at the end of the tab's flow on first use, so rows sharing a header
            // collect in one box. Headers containing STR_RC are localized first, and the box is
            // found by the localized text.
            string groupHeader = group;
            if (groupHeader.Contains("STR_RC"))
            {
                // Need to localize the header manually since it is no longer getting done by the Control.Text property on init
                groupHeader = Localize.GetString(group);
            }

            foreach (Control c in tabLayoutPanel.Controls)
            {
                if (c is GroupBox && String.Compare(c.Name, groupHeader, StringComparison.CurrentCulture) == 0)
                {
                    // A group box's first control is always the inner panel added below.
                    return (FlowLayoutPanel)c.Controls[0];
                }
            }

            GroupBox groupBox = new GroupBox();
            groupBox.Name = groupHeader;
            groupBox.Text = groupHeader;
            // The width is fixed at the key-panel width so group boxes line up with ungrouped
            // rows.
            groupBox.MaximumSize = new Size(KEYPANEL_WIDTH, 0);
            groupBox.MinimumSize = new Size(KEYPANEL_WIDTH, 0);
            groupBox.Margin = new Padding(0, 0, SPACING, SPACING);
            groupBox.AutoSize = true;
            groupBox.BackColor = Color.Transparent;
            this.RegisterMouseClickToScroll(groupBox, tabLayoutPanel.Parent as TabPage);

            FlowLayoutPanel groupLayoutPanel = new FlowLayoutPanel();
            groupLayoutPanel.AutoSize = true;
            groupLayoutPanel.Dock = DockStyle.Fill;
            groupLayoutPanel.FlowDirection = FlowDirection.TopDown;
            this.RegisterMouseClickToScroll(groupLayoutPanel, tabLayoutPanel.Parent as TabPage);

            groupBox.Controls.Add(groupLayoutPanel);
            tabLayoutPanel.Controls.Add(groupBox);
            return groupLayoutPanel;
        }

        /// <summary>
        /// Creates an individual label/control pair
        /// </summary>
        /// <param name="name">Key name and label text</param>
        /// <param name="type">Data type</param>
        /// <param name="tabName">Name of the tab the gui is created on</param>
        /// <param name="helpComment">Comment for text description and help on control</param>
        /// <param name="defaultValue">Default value of the control</param>
        /// <param name="minSpinboxValue">Minimum spinbox value</param>
        /// <param name="maxSpinboxValue">Maximum spinbox value</param>

        private void CreateRow(string name, string type, string tabName, string helpComment, string defaultValue, long minSpinboxValue, long maxSpinboxValue)
        {
            // Adds one label and control row for a schema key, choosing the control by type:
            // TextBox for xs:string, NumericUpDown for xs:int, CheckBox for xs:boolean and
            // ComboBox for any other type. The value control takes the key name, the label name
            // plus _Label and the panel name plus _panel, names that later Find calls rely on.
            TabPage page = null;
            // When the tab name matches more than one control, the second match is used; Find
            // lists a collection's own matches before searching inside them, so a top-level page
            // comes before a same-named sub-tab page and the sub-tab is chosen.
            Control[] found = this.Controls.Find(tabName, true);
            if (found.Length > 1)
            {
                page = (TabPage)found[1];
            }
            else if (found.Length > 0)
            {
                page = (TabPage)found[0];
            }

            // Pages whose name contains DiagnosticsLogs get no rows; for the page named exactly
            // DiagnosticsLogs the row's defaultValue argument is recorded in diagnosticsLogNames
            // instead.
            if (null != page && !page.Name.Contains("DiagnosticsLogs"))
            {
                // Since there is only one controls on each tab it also includes the label
                tabLayoutPanel = GetLayoutPanel(page);

                // After GetLayoutPanel the page holds only its layout panel on the first row, so
                // the category description is added once per page, docked on top.
                if (page.Controls.Count == 1 && this.catDescrip.ContainsKey(tabName))
                {
                    this.lblCategory = new Label();
                    this.lblCategory.Dock = DockStyle.Top;
                    this.lblCategory.AutoSize = true;

                    if (String.Equals(page.Name, "DocPop") && this.configuration.ConfigType == ConfigurationType.ApplicationServer)
                    {
                        this.lblCategory.Text = Localize.GetString("STR_RC_SETTINGS_SPECIFIC_TO_DOCPOP");
                    }
                    else
                    {
                        this.lblCategory.Text = this.catDescrip[tabName];
                    }

                    this.lblCategory.BackColor = Color.Transparent;
                    this.lblCategory.Padding = new Padding(SPACING);
                    page.Controls.Add(this.lblCategory);
                }

                this.panelKey = new Panel();
                this.panelKey.Name = name + "_panel";
                this.panelKey.AutoSize = true;
                this.panelKey.MinimumSize = new Size(KEYPANEL_WIDTH, 0);
                this.panelKey.MaximumSize = new Size(KEYPANEL_WIDTH, 0);
                this.panelKey.BackColor = Color.Transparent;
                this.panelKey.Margin = new Padding(0, 0, SPACING, SPACING);
                this.RegisterMouseClickToScroll(this.panelKey, page);

                this.groupBoxLayoutPanel = null;
                // A help comment shaped like [Group]Label: help puts the row in that group box and
                // leaves Label: help, so [Paths]Root: Base folder yields group Paths, label Root
                // and help Base folder.
                if (!string.IsNullOrEmpty(helpComment) && helpComment.StartsWith("[", StringComparison.Ordinal))
                {
                    int index = helpComment.IndexOf("]", StringComparison.Ordinal);
                    string group = helpComment.Substring(1, index - 1);
                    helpComment = helpComment.Remove(0, index + 1);
                    this.groupBoxLayoutPanel = this.GetGroupBox(group, tabLayoutPanel);
                }

                this.lblKey = new Label();
                this.lblKey.Location = new Point(0, 0);
                this.lblKey.MaximumSize = new Size(LABEL_WIDTH, 0);
                this.lblKey.Name = name + "_Label";
                this.lblKey.BackColor = Color.Transparent;
                this.lblKey.AutoSize = true;
                this.RegisterMouseClickToScroll(this.lblKey, page);

                // Text before the first colon becomes the label; without a colon the raw key name
                // is shown.
                if (!string.IsNullOrEmpty(helpComment) && helpComment.Contains(":"))
                {
                    int index = helpComment.IndexOf(':');
                    this.lblKey.Text = helpComment.Remove(index);
                    if (this.lblKey.Text.Contains("STR_RC"))
                    {
                        // Need to localize the label manually since it is no longer getting done by the Control.Text propery on init
                        this.lblKey.Text = Localize.GetString(this.lblKey.Text);
                    }
                }
                else
                {
                    this.lblKey.Text = name;
                }

                this.SetHelp(this.lblKey, helpComment);
                this.panelKey.Controls.Add(this.lblKey);

                if (String.Compare(type, "xs:string", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    this.textBox = new TextBox();
                    this.textBox.Location = new Point(CONTROL_POS, 0);
                    // Inside a group box the text box is 10 px narrower, 290 instead of 300.
                    this.textBox.Size = new Size(TEXTBOX_WIDTH - (this.groupBoxLayoutPanel == null ? 0 : SPACING), CONTROL_HEIGHT);
                    this.textBox.Name = name;
                    this.textBox.TextChanged += new EventHandler(keyValueChanged);
                    this.panelKey.Controls.Add(this.textBox);

                    // The server URL box gets an example label 19 px below it, inside the same key
                    // panel.
                    if (String.Equals(this.textBox.Name, "NotAppSettingsServerURL"))
                    {
                        this.lblUrlExample = new Label();
                        this.lblUrlExample.Location = new Point(CONTROL_POS, 19);
                        this.lblUrlExample.Name = "lblUrlExample";
                        this.lblUrlExample.Size = new Size(TEXTBOX_WIDTH, CONTROL_HEIGHT);
                        this.lblUrlExample.BackColor = Color.Transparent;
                        this.lblUrlExample.Text = Localize.GetString("STR_RC_EXAMPLE_LABEL") + " http://localhost/AppServer";
                        this.panelKey.Controls.Add(this.lblUrlExample);
                    }

                    this.SetHelp(this.textBox, helpComment);
                }
                else if (String.Compare(type, "xs:int", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    this.spinBox = new NumericUpDown();
                    this.spinBox.Location = new Point(CONTROL_POS, 0);
                    this.spinBox.Size = new Size(SPINBOX_WIDTH, CONTROL_HEIGHT);
                    this.spinBox.Name = name;
                    // NumericUpDown bounds are decimals, so the long bounds convert without loss.
                    this.spinBox.Minimum = minSpinboxValue;
                    this.spinBox.Maximum = maxSpinboxValue;
                    this.spinBox.ValueChanged += new EventHandler(keyValueChanged);
                    this.panelKey.Controls.Add(this.spinBox);
                    this.SetHelp(this.spinBox, helpComment);
                }
                else if (String.Compare(type, "xs:boolean", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    this.checkBox = new CheckBox();
                    this.checkBox.Location = new Point(CONTROL_POS, CHECKBOX_VERTICAL_GAP);
                    this.checkBox.AutoSize = true;
                    this.checkBox.Name = name;
                    this.checkBox.BackColor = Color.Transparent;
                    this.checkBox.CheckedChanged += new EventHandler(keyValueChanged);
                    this.panelKey.Controls.Add(this.checkBox);
                    this.SetHelp(checkBox, helpComment);
                }
                else
                {
                    // Items are ConfigSettingComboBoxOption objects added later by SetEnumValues;
                    // Name is displayed and Value is the item's value.
                    this.comboBox = new ComboBox();
                    this.comboBox.Location = new Point(CONTROL_POS, 0);
                    this.comboBox.Size = new Size(COMBOBOX_WIDTH, CONTROL_HEIGHT);
                    this.comboBox.Name = name;
                    this.comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
                    this.comboBox.SelectedIndexChanged += new EventHandler(keyValueChanged);
                    this.comboBox.DisplayMember = "Name";
                    this.comboBox.ValueMember = "Value";
                    this.panelKey.Controls.Add(this.comboBox);
                    this.SetHelp(comboBox, helpComment);

                    // Data-source combos are filled from the machine's ODBC names instead of
                    // schema enumerations.
                    if (String.Compare(type, "mstns:datasource", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        this.SetDataSourceDropDown(comboBox);
                    }
                }

                // Grouped rows go into their group box, others flow straight onto the tab's layout
                // panel.
                if (null != this.groupBoxLayoutPanel)
                {
                    this.groupBoxLayoutPanel.Controls.Add(this.panelKey);
                }
                else
                {
                    tabLayoutPanel.Controls.Add(this.panelKey);
                }
            }
            else if (page.Name.Equals("DiagnosticsLogs"))
            {
                this.diagnosticsLogNames.Add(defaultValue);
            }
        }

        /// <summary>
        /// Creates an individual label/control pair
        /// </summary>
        /// <param name="configKey">Config Key that contains all the key infromation</param>
        private void CreateRow(WebConfigKey configKey)
        {
            // Adds a row on the Misc tab for a web.config key the schema does not define. A value
            // that parses as a boolean, such as True or false, gets a checkbox set to it, anything
            // else a text box holding the raw text. The name carries the editor's customIdentifier
            // prefix, and an existing control with that name means the row is already there and
            // nothing is added.
            string type = "xs:string";
            bool isBool = false;
            if (Boolean.TryParse(configKey.Value, out isBool))
            {
                type = "xs:boolean";
            }

            string name = this._xmleditor.customIdentifier + configKey.KeyName;
            Control[] found = this.Controls.Find(name, true);
            if (found.Length == 0)
            {
                string tabName = "Misc";

                TabPage page = null;
                found = this.Controls.Find(tabName, true);
                if (found.Length > 1)
                {
                    page = (TabPage)found[1];
                }
                else if (found.Length > 0)
                {
                    page = (TabPage)found[0];
                }

                if (null != page)
                {
                    // Since there is only one controls on each tab it also includes the label
                    tabLayoutPanel = GetLayoutPanel(page);

                    if (page.Controls.Count == 1 && this.catDescrip.ContainsKey(tabName))
                    {
                        this.lblCategory = new Label();
                        this.lblCategory.Dock = DockStyle.Top;
                        this.lblCategory.AutoSize = true;
                        this.lblCategory.Text = this.catDescrip[tabName];
                        this.lblCategory.BackColor = Color.Transparent;
                        this.lblCategory.Padding = new Padding(SPACING, SPACING, 0, 0);
                        page.Controls.Add(this.lblCategory);
                    }

                    this.panelKey = new Panel();
                    this.panelKey.AutoSize = true;
                    this.panelKey.MinimumSize = new Size(KEYPANEL_WIDTH, 0);
                    this.panelKey.MaximumSize = new Size(KEYPANEL_WIDTH, 0);
                    this.panelKey.BackColor = Color.Transparent;
                    this.panelKey.Margin = new Padding(0, 0, SPACING, SPACING);
                    this.RegisterMouseClickToScroll(this.panelKey, page);

                    this.lblKey = new Label();
                    this.lblKey.Location = new Point(0, 0);
                    this.lblKey.MaximumSize = new Size(LABEL_WIDTH, 0);
                    this.lblKey.Name = name + "_Label";
                    this.lblKey.BackColor = Color.Transparent;
                    this.lblKey.AutoSize = true;
                    this.lblKey.Text = configKey.KeyName;
                    this.RegisterMouseClickToScroll(this.lblKey, page);
                    this.panelKey.Controls.Add(this.lblKey);

                    if (String.Compare(type, "xs:string", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        this.textBox = new TextBox();
                        this.textBox.Location = new Point(CONTROL_POS, 0);
                        this.textBox.Size = new Size(TEXTBOX_WIDTH, CONTROL_HEIGHT);
                        this.textBox.Name = name;
                        // The value is assigned before the change handler is attached, so building
                        // the row does not mark the form modified.
                        this.textBox.Text = configKey.Value;
                        // The tab order follows the page's current control count.
                        this.textBox.TabIndex = page.Controls.Count;
                        this.textBox.TextChanged += new EventHandler(keyValueChanged);
                        this.panelKey.Controls.Add(this.textBox);
                    }
                    else if (String.Compare(type, "xs:boolean", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        this.checkBox = new CheckBox();
                        this.checkBox.Location = new Point(CONTROL_POS, CHECKBOX_VERTICAL_GAP);
                        this.checkBox.AutoSize = true;
                        this.checkBox.Name = name;
                        this.checkBox.Checked = isBool;
                        this.checkBox.TabIndex = page.Controls.Count;
                        this.checkBox.BackColor = Color.Transparent;
                        this.checkBox.CheckedChanged += new EventHandler(keyValueChanged);
                        this.panelKey.Controls.Add(this.checkBox);
                    }
                    tabLayoutPanel.Controls.Add(this.panelKey);
                }
            }
        }

        /// <summary>
        /// Disables the server URL textbox if local is the dropdown value.
        /// </summary>
        private void ServiceClientTypeChanged(ComboBox comboBox)
        {
            // The server URL box is disabled while the service client type shows Local, ignoring
            // case, and enabled for any other selection or none.
            Control[] controls = this.Controls.Find("NotAppSettingsServerURL", true);
            Control appServerURL = null;

            if (controls.Length > 0)
            {
                appServerURL = controls[0];
                if (null != appServerURL)
                {
                    if (comboBox.SelectedItem != null && String.Compare(comboBox.SelectedItem.ToString(), "Local", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        appServerURL.Enabled = false;
                    }
                    else
                    {
                        appServerURL.Enabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// CheckBox dependent on the value of the other CheckBox
        /// </summary>
        /// <param name="checkBox">The CheckBox in which caused the changed event</param>
        /// <param name="dependant">dependant control name to disable/re-enable</param>
        /// <param name="subTab">The tab in which the dependant control exists if one needs to be found</param>
        /// <param name="parent">The parent of the subTab which is needed to find the subTab within TryGetControl</param>
        private void CheckBoxKeyChanged(CheckBox checkBox, string dependant, TabPage subTab, string parent)
        {
            // Sets the dependent control's Enabled to the checkbox's Checked state. Without a
            // sub-tab the dependent is the first control of that name anywhere on the form and
            // parent is ignored; with a sub-tab the lookup is confined to that sub-tab under
            // parent through TryGetControl.
            if (null == subTab)
            {
                Control[] found = this.Controls.Find(dependant, true);
                if (found.Length > 0)
                {
                    Control checkBoxField = found[0];
                    checkBoxField.Enabled = checkBox.Checked;
                }
            }
            else
            {
                Control control = null;
                if (this.TryGetControl(dependant, subTab.Name, parent, out control))
                {
                    control.Enabled = checkBox.Checked;
                }
            }
        }

        /// <summary>
        /// Removes highlighting from a newly imported key
        /// </summary>
        /// <param name="control">Imported control to remove highlighting from</param>
        private void RemoveImportFlags(Control control)
        {
            Control[] found = this.Controls.Find(control.Name + "_Label", true);
            if (found.Length > 0)
            {
                Label label = (Label)found[0];
                if (label.BackColor != Color.Transparent)
                {
                    label.BackColor = Color.Transparent;
                    foreach (TabPage mainTab in this.tabControl.TabPages)
                    {
                        if (mainTab.Contains(label))
                        {
                            bool different = false;
                            foreach (Control tabControl in mainTab.Controls)
                            {
                                if (tabControl is Label && tabControl.BackColor != Color.Transparent)
                                {
                                    different = true;
                                    break;
                                }
                            }
                            if (!different)
                            {
                                string currentLabel = mainTab.Text;
                                if (currentLabel.EndsWith("*",StringComparison.Ordinal))
                                {
                                    mainTab.Text = currentLabel.Remove(currentLabel.Length - 1);
                                }
                            }
                            break;
                        }
                    }
                }
            }
        }

        // NOTE: uses recursion to search for control in tabs
        /// <summary>
        /// Determines which tab contains the changed control
        /// </summary>
        /// <param name="tabCollection">The collection of tabs to search for</param>
        /// <param name="control">The control that corresponds to the changed tab</param>
        /// <returns>The tab page in which the control exists inside</returns>
        private TabPage SearchTabs(TabControl.TabPageCollection tabCollection, Control control)
        {
            // search the top level tabs
            foreach (TabPage master in tabCollection)
            {
                // Returns the innermost page holding the control: nested TabControls are searched
                // recursively, so a control on a sub-tab yields the sub-tab page. Only controls
                // placed by CreateRow are reached, inside a key panel on the layout panel or
                // inside a group box's inner panel; anything else gives null.
                foreach (Control child in master.Controls)
                {
                    // tab of tabs - recursion
                    if (child is TabControl)
                    {
                        TabControl subtabs = (child as TabControl);
                        TabPage returnTab = this.SearchTabs(subtabs.TabPages, control); // RECURSION
                        if (returnTab != null)
                        {
                            return returnTab;
                        }
                    }

                    else if (child is FlowLayoutPanel)
                    {
                        // now check on flow panels
                        foreach (Control modal in child.Controls)
                        {
                            if (modal is GroupBox)
                            {
                                // A group box's first child is its inner panel, whose children are
                                // key panels holding the label and value control.
                                foreach (Control table in modal.Controls[0].Controls)
                                {
                                    foreach (Control holder in table.Controls)
                                    {
                                        if (holder == control)
                                        {
                                            return master;
                                        }
                                    }
                                }
                            }
                            else if (modal is Panel)
                            {
                                foreach (Control individual in modal.Controls)
                                {
                                    if (individual == control)
                                    {
                                        return master;
                                    }
                                }
                            }
                        }
                    }
                } // foreach end
            } // end master foreach
            return null;
        }

        // event for key modifications
        private void keyValueChanged(object sender, EventArgs e)
        {
            // Every value edit marks the form modified and enables Save, then applies the
            // dependency rule tied to the changed key's name.
            this._modified = true;
            this.saveToolStripButton.Enabled = true;
            this.saveMenu.Enabled = true;

            // Enable/disable subsettings if one checkbox is enabled/disabled
            if (sender is Control)
            {
                Control control = (Control)sender;
                // The page is found once and used both to scope the checksum rule and to tell the
                // undo entry where the key lives.
                TabPage result = this.SearchTabs(tabControl.TabPages, control);
                string name = control.Name;
                if (String.Compare(name, "protectedenableChecksum", StringComparison.Ordinal) == 0)
                {
                    CheckBox checkSum = (CheckBox)control;
                    this.CheckBoxKeyChanged(checkSum, "protectedchecksum", result, "Integrations");
                }

                if (String.Compare(name, "EncryptDocId", StringComparison.Ordinal) == 0)
                {
                    CheckBox encryptDocId = (CheckBox)control;
                    this.CheckBoxKeyChanged(encryptDocId, "CheckSumKey", null, null);
                }

                // Changing appServer or the service client type can change whether the data-source
                // combos accept typed names.
                if (String.Compare(name, "appServer", StringComparison.Ordinal) == 0)
                {
                    this.SetDataSourceType();
                }

                if (String.Compare(name, "NotAppSettingsServiceClientType", StringComparison.Ordinal) == 0)
                {
                    this.SetDataSourceType();
                    ComboBox comboBox = (ComboBox)control;
                    this.ServiceClientTypeChanged(comboBox);
                }

                if (String.Compare(name, "NotAppSettingsADFSEnabled", StringComparison.Ordinal) == 0)
                {
                    CheckBox adfsEnabledCheckBox = (CheckBox)control;
                    this.ToggleADFSDependentControls(adfsEnabledCheckBox);
                }

                // Changes made by undo or export run with _updatingValue set and are not recorded;
                // the undo buttons follow whether RememberKeyValue accepted the entry.
                if (!this._updatingValue)
                {
                    ModifiedKey lastKey = new ModifiedKey();
                    lastKey.LastKeyModified = control;
                    lastKey.LastKeyTabPage = result;

                    if (null != this._undoClass && this._undoClass.RememberKeyValue(this._xmleditor.WebConfigPath, this._xmleditor.customIdentifier, lastKey))
                    {
                        this.undoToolStripMenuItem.Enabled = true;
                        this.UndoToolStripButton.Enabled = true;
                    }
                    else
                    {
                        this.undoToolStripMenuItem.Enabled = false;
                        this.UndoToolStripButton.Enabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the help text for the provided object
        /// </summary>
        /// <param name="ctrl">Control to set help text</param>
        /// <param name="helpStr">Text to set as help</param>
        private void SetHelp(Control ctrl, string helpStr)
        {
            // Help text is everything after the first colon with one leading space removed, so
            // Root: Base folder gives Base folder; text without a colon is used whole. The result
            // goes to both F1 help and a tooltip, while an empty comment shows the control's name
            // as help and adds no tooltip.
            string help = helpStr;
            this.helpProvider1.SetShowHelp(ctrl, true);
            if (!string.IsNullOrEmpty(helpStr))
            {
                if (helpStr.Contains(":"))
                {
                    int index = helpStr.IndexOf(':');
                    help = helpStr.Remove(0, index + 1);

                    if (help.StartsWith(" ", StringComparison.Ordinal))
                    {
                        help = help.Remove(0, 1);
                    }
                }

                if (help.Contains("STR_RC"))
                {
                    // Need to localize the display manually since it is no longer getting done by the Control.Text property on init
                    help = Localize.GetString(help);
                }

                this.helpProvider1.SetHelpString(ctrl, help);
                // A new ToolTip is made for each call; the tooltip field keeps only the last one.
                this.tooltip = new ToolTip();
                this.tooltip.SetToolTip(ctrl, help);
            }
            else
            {
                this.helpProvider1.SetHelpString(ctrl, ctrl.Name);
            }
        }

        /// <summary>
        /// Save button was pressed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void saveMenu_Click(object sender, EventArgs e)
        {
            // Confirmation names the web.config file and is skipped while _showConfirm is off.
            bool proceed = true;
            if (this._showConfirm)
            {
                proceed = Utility.ConfirmSave(this, Path.GetFileName(this._xmleditor.WebConfigPath));
            }

            if (proceed)
            {
                this.ValidateAndSaveChanges();
            }
        }

        private void ValidateAndSaveChanges()
        {
            // Nothing is written unless ValidateKeys passes. Custom sections are decrypted so
            // SaveChanges can write into them, then re-encrypted for checked boxes, and the URL is
            // trimmed before ClearUndoStack so the change event the trim raises does not leave the
            // form marked modified.
            if (this.ValidateKeys())
            {
                Cursor.Current = Cursors.WaitCursor;
                this.DecryptCustomSections(this._xmleditor.WebConfigPath);
                this._xmleditor.SaveChanges(this._xmleditor.WebConfigPath, this.tabControl);
                this.EncryptCustomSections(this._xmleditor.WebConfigPath);
                this.TrimAppServerUrl();
                this.ClearUndoStack();
                Cursor.Current = Cursors.Default;
            }
        }

        private void DecryptCustomSections(string path)
        {
            // Each section is tried on its own; a failure is only logged, so the other sections
            // and the save still go ahead.
            foreach (CustomConfigSection section in this.configuration.CustomSections)
            {
                try
                {
                    EncryptionProvider.Decrypt(path, section.Type);
                }
                catch(Exception e)
                {
                    ErrorViewerWriter.Write(e);
                }
            }
        }

        private void EncryptCustomSections(string path)
        {
            // Encrypts only sections whose checkbox is checked, so an unchecked box leaves that
            // section in plain text after DecryptCustomSections. A failure is shown and logged and
            // the next section is tried.
            foreach (CustomConfigSection section in this.configuration.CustomSections)
            {
                Control control = null;
                if (this.TryGetControl(section.CheckboxName, section.TabName, section.Parent, out control))
                {
                    CheckBox cb = control as CheckBox;
                    if (cb.Checked)
                    {
                        try
                        {
                            EncryptionProvider.Encrypt(path, section.Type);
                        }
                        catch (Exception e)
                        {
                            MessageBox.Show(Localize.GetString("STR_RC_UNABLE_TO_ENCRYPT"),
                            Localize.GetString("STR_RC_ENCRYPTION_ERROR"),
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                            ErrorViewerWriter.Write(e);
                        }
                    }
                }
            }
        }

        private void ClearUndoStack()
        {
            // Returns the form to a saved state: not modified, Save disabled and no undo history.
            this._modified = false;
            this.saveToolStripButton.Enabled = false;
            this.saveMenu.Enabled = false;
            this._undoClass.ClearStack();
            this.undoToolStripMenuItem.Enabled = false;
            this.UndoToolStripButton.Enabled = false;
        }

        private bool ValidateKeys()
        {
            // Only web server configurations are checked and other types always pass. The Workflow
            // height must be above 150, so 150 fails and 151 passes, and each Foldering percentage
            // must parse while the three heights add up to 100.
            bool valid = true;
            if (this.configuration.ConfigType == ConfigurationType.WebServer)
            {
                TabPage workflow = this.tabControl.TabPages["Workflow"];
                Control workflowHeight = workflow.Controls.Find("WorkflowUserInteractionHeight", true)[0];
                if (workflowHeight is NumericUpDown)
                {
                    NumericUpDown control = (NumericUpDown)workflowHeight;
                    if (control.Value <= 150)
                    {
                        valid = false;
                        MessageBox.Show(
                            Localize.GetString("STR_RC_WORKFLOW_HEIGHT_KEY_MUST_HAVE"),
                            Localize.GetString("STR_RC_WORKFLOW_HEIGHT_DID_NOT_VALIDATE"),
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }

                TabPage foldering = this.tabControl.TabPages["Foldering"];

                TextBox treeWidth = foldering.Controls.Find("FolderTreeWidth", true)[0] as TextBox;
                int width = ValidatePercentage(treeWidth, "FolderTreeWidth");
                TextBox treeHeight = foldering.Controls.Find("FolderTreeHeight", true)[0] as TextBox;
                int tHeight = ValidatePercentage(treeHeight, "FolderTreeHeight");
                TextBox docHeight = foldering.Controls.Find("DocumentListHeight", true)[0] as TextBox;
                int dHeight = ValidatePercentage(docHeight, "DocumentListHeight");
                TextBox folHeight = foldering.Controls.Find("FolderListHeight", true)[0] as TextBox;
                int fHeight = ValidatePercentage(folHeight, "FolderListHeight");

                // Each failing percentage has already shown its own message in ValidatePercentage,
                // so several messages can appear before the sum is checked.
                if ((width == -1) || (tHeight == -1) || (dHeight == -1) || (fHeight == -1))
                {
                    valid = false;
                }

                if (valid)
                {
                    // Only the three heights are summed and the tree width is checked alone: 30%,
                    // 40% and 30% give 100 and pass, while 30%, 40% and 20% fail.
                    if (tHeight + dHeight + fHeight != 100)
                    {
                        valid = false;
                        MessageBox.Show(
                            Localize.GetString("STR_RC_FOLDERING_HEIGHTS_MUST_ADD_UP_TO_100"),
                            Localize.GetString("STR_RC_INVALID_FOLDERING_HEIGHTS"),
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            return valid;
        }

        private int ValidatePercentage(TextBox control, string keyName)
        {
            // Returns the number before a trailing percent sign when it is a whole number from 0
            // to 100, otherwise -1 after showing an error: 35% gives 35, while 35 without the sign
            // and 120% both give -1.
            int value = -1;
            if (control.Text.EndsWith("%", StringComparison.Ordinal))
            {
                string temp = control.Text.Remove(control.Text.Length - 1);
                if (Int32.TryParse(temp, out value))
                {
                    if (value < 0 || value > 100)
                    {
                        value = -1;
                    }
                }
                else
                {
                    value = -1;
                }
            }

            if (value == -1)
            {
                MessageBox.Show(
                    Localize.GetString("STR_RC_KEY_ON_FOLDERING_TAB", keyName),
                    Localize.GetString("STR_RC_DID_NOT_VALIDATE", keyName),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return value;
        }

        private List<string> GetCategoryNames()
        {
            // Lists leaf categories: a page holding a sub-tab TabControl contributes its sub-tab
            // names instead of its own, so Integrations contributes DocPop, FolderPop and its
            // other sub-tabs. Raw Name values are used, not localized captions.
            List<string> categories = new List<string>();
            TabControl subtabControl = null;
            foreach (TabPage tab in tabControl.TabPages)
            {
                subtabControl = null;
                foreach (Control c in tab.Controls)
                {
                    if (c is TabControl)
                    {
                        subtabControl = (TabControl)c;
                        break;
                    }
                }

                if (subtabControl == null)
                {
                    categories.Add(tab.Name);
                }
                else
                {
                    foreach (TabPage subTab in subtabControl.TabPages)
                    {
                        categories.Add(subTab.Name);
                    }
                }
            }
            return categories;
        }

        /// <summary>
        /// Displays the about dialog
        /// </summary>
        private void aboutMenu_Click(object sender, EventArgs e)
        {
            using (AboutDialog dialog = new AboutDialog())
            {
                dialog.ShowDialog();
            }
        }

        /// <summary>
        /// Removes a key from the schema and xml
        /// </summary>
        private void removeKeyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The dialog receives the web.config path, schema path, assembly and current
            // categories. On OK the key is removed from the schema and then from the loaded
            // web.config document, and any failure is logged and reported with the key name.
            using (RemoveKey dialog = new RemoveKey(this._xmleditor.WebConfigPath, this._xmleditor.SchemaPath, this._xmleditor.Assembly))
            {
                dialog.setCategories(this.GetCategoryNames());
                DialogResult result = dialog.ShowDialog();

                if (result == DialogResult.OK)
                {
                    string key = dialog.getKeyName();
                    string category = dialog.getCategoryName();
                    XmlDocument doc = new XmlDocument();
                    try
                    {
                        using (XmlReader reader = XmlReader.Create(this._xmleditor.WebConfigPath))
                        {
                            doc.Load(reader);
                        }
                        this._xmleditor.RemoveKey(key, category);
                        this._xmleditor.RemoveKeyFromWebConfig(doc, key);
                    }
                    catch (Exception ex)
                    {
                        ErrorViewerWriter.Write(ex);
                        MessageBox.Show(Localize.GetString("STR_RC_UNABLE_TO_REMOVE_KEY") + ": " + key,
                            Localize.GetString("STR_RC_UNABLE_TO_REMOVE_KEY"),
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }

        /// <summary>
        /// On OK the key goes to XmlEditor.CreateKey and AddKeyToWebConfig; the list of allowed
        /// values is collected only for the type other and stays null otherwise.
        /// </summary>
        private void addKeyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (AddKeyDialog dialog = new AddKeyDialog(_adminSchemaPath))
            {
                dialog.setCategories(this.GetCategoryNames());
                DialogResult dr = dialog.ShowDialog();

                if (dr == DialogResult.OK)
                {
                    string name = dialog.getKeyName();
                    string displayName = dialog.getKeyDisplayName();
                    string type = dialog.getKeyType();
                    string category = dialog.getCategory();
                    string helpComment = dialog.getHelpComment();
                    List<string> values = null;

                    if (String.Compare(type, "other", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        values = dialog.getAllValues();
                    }

                    this._xmleditor.CreateKey(name, displayName, type, values, category, helpComment);
                    this._xmleditor.AddKeyToWebConfig(name, type);
                }
            }
        }

        /// <summary>
        /// On OK the editor moves the chosen key from its old category to the new one.
        /// </summary>
        private void changeCategoriesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (ChangeCategories dialog = new ChangeCategories(this._xmleditor.WebConfigPath, this._xmleditor.SchemaPath, this._xmleditor.Assembly))
            {
                dialog.setCategories(this.GetCategoryNames());
                DialogResult dr = dialog.ShowDialog();

                if (dr == DialogResult.OK)
                {
                    string key = dialog.getKey();
                    string oldCategory = dialog.getOldCategory();
                    string newCategory = dialog.getNewCategory();

                    this._xmleditor.MoveKey(key, oldCategory, newCategory);
                }
            }
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// importMenu_Click passes the imported file name in the last position; here it is null.
        /// </summary>
        private void contextToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (NavPanelContexts dialog = new NavPanelContexts(this._xmleditor, this._showConfirm, null))
            {
                dialog.ShowDialog();
            }
        }

        private void viewDiagnosticsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (Diagnostics dialog = new Diagnostics(this._xmleditor.WebConfigPath, this._showConfirm, this.configuration.DisplayConfigType))
            {
                dialog.ShowDialog();
            }
        }

        private void updateSchemaToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // UpdateSchema answers with a string: true leads to the updated message, false to the
            // up-to-date message, and any other value shows nothing.
            string updated = this._xmleditor.UpdateSchema(this._schemaKeys);
            if (String.Compare(updated, "true", StringComparison.OrdinalIgnoreCase) == 0)
            {
                MessageBox.Show(
                    Localize.GetString("STR_RC_SCHEMA_HAS_BEEN_UPDATED"),
                    Localize.GetString("STR_RC_SCHEMA_SUCCESSFULLY_UPDATED"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
            }
            else if (String.Compare(updated, "false", StringComparison.OrdinalIgnoreCase) == 0)
            {
                MessageBox.Show(
                    Localize.GetString("STR_RC_SCHEMA_MATCHES_WEBCONFIG"),
                    Localize.GetString("STR_RC_SCHEMA_IS_UP_TO_DATE"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
            }
        }

        private void undoMenu_Click(object sender, EventArgs e)
        {
            // _updatingValue stays set while the undo restores a value, so the change event it
            // raises is not recorded as a new undo entry; UndoChange's result decides whether the
            // undo buttons stay enabled.
            _updatingValue = true;
            if (this._undoClass.UndoChange())
            {
                this.undoToolStripMenuItem.Enabled = true;
                this.UndoToolStripButton.Enabled = true;
            }
            else
            {
                this.undoToolStripMenuItem.Enabled = false;
                this.UndoToolStripButton.Enabled = false;
            }
            _updatingValue = false;
        }

        private void importMenu_Click(object sender, EventArgs e)
        {
            // The open dialog starts in the last import folder from app.config, or else in the
            // web.config folder: the path minus its last 11 characters, so
            // C:\inetpub\wwwroot\App\web.config becomes C:\inetpub\wwwroot\App.
            string importPath = ConfigurationManager.AppSettings["ImportDirectoryPath"];
            using (System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog())
            {
                if (!string.IsNullOrEmpty(importPath))
                {
                    openFileDialog.InitialDirectory = importPath;
                }
                else
                {
                    openFileDialog.InitialDirectory = this._xmleditor.WebConfigPath.Remove(this._xmleditor.WebConfigPath.Length - 11);
                }
                openFileDialog.Filter = "Configuration Files (*.config)|*.config|XML Files (*.xml)|*.xml";
                // FilterIndex counts from 1, so 2 preselects the XML filter.
                openFileDialog.FilterIndex = 2;
                openFileDialog.Title = Localize.GetString("STR_RC_IMPORT_XML_VALUES");

                DialogResult dr = openFileDialog.ShowDialog();
                if (dr == DialogResult.OK)
                {
                    try
                    {
                        FileInfo file = new FileInfo(openFileDialog.FileName);
                        // Only .xml and .config files, in any case, are imported; other extensions
                        // get an error and nothing changes.
                        if (String.Compare(file.Extension, ".xml", StringComparison.OrdinalIgnoreCase) == 0 || String.Compare(file.Extension, ".config", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            string fileName = openFileDialog.FileName;

                            // attempt to upgrade the file being imported.  If the import file results in modifications, import regardless of the version of WAMCon currently being run.
                            XmlDocument doc = this.RunUpgrader(fileName);
                            if (null == doc)
                            {
                                return;
                            }

                            // The contexts dialog runs for the imported file only when the
                            // contexts button is visible, which EnableToolbarButtons allows for
                            // web servers.
                            if (this.ContextToolStripButton.Visible)
                            {
                                using (NavPanelContexts dialog = new NavPanelContexts(this._xmleditor, this._showConfirm, fileName))
                                {
                                    dialog.ShowDialog();
                                }
                            }

                            DeprecatedKeyManager deprecatedKeyManager = new DeprecatedKeyManager(this.configuration.Version, this.configuration.ConfigType);
                            // Values from the upgraded or loaded document fill the existing
                            // controls, and undo is disabled after the import.
                            this._xmleditor.LoadFromXML(this.Controls, doc, fileName, this._schemaKeys, deprecatedKeyManager);
                            this.undoToolStripMenuItem.Enabled = false;
                            this.UndoToolStripButton.Enabled = false;
                            this.UpdateEncryptionCheckboxes(fileName);

                            foreach (WebConfigKey configKey in this._xmleditor.undefinedKeys)
                            {
                                // Unknown keys from the file get Misc rows; those the editor lists
                                // as newly imported are highlighted yellow and mark the form
                                // modified, so Save becomes available.
                                this.CreateRow(configKey);

                                if (this._xmleditor.newImportKeys.Contains(configKey))
                                {
                                    this._modified = true;
                                    this.saveToolStripButton.Enabled = true;
                                    this.saveMenu.Enabled = true;
                                    this._xmleditor.HighlightImportedKey(this.Controls, this._xmleditor.customIdentifier + configKey.KeyName, string.Empty, Color.Yellow);
                                }
                            }
                            // The import folder is remembered for the next open dialog.
                            this._xmleditor.EditAppConfig("ImportDirectoryPath", Path.GetDirectoryName(fileName));
                        }
                        else
                        {
                            MessageBox.Show(
                                Localize.GetString("STR_RC_IMPORTED_INTO_WAMCON"),
                                Localize.GetString("STR_RC_INCORRECT_FILE_TYPE"),
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                    catch (Exception exception)
                    {
                        ErrorViewerWriter.Write(exception);
                        MessageBox.Show(
                            Localize.GetString("STR_RC_ERROR_IMPORTING_FILE") + openFileDialog.FileName,
                            Localize.GetString("STR_RC_IMPORTERROR"),
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }

        /// <summary>
        /// Saves the contents of the GUI to an external file as an xml file.
        /// </summary>
        private void exportMenu_Click(object sender, EventArgs e)
        {
            // Repeats the save dialog until an export succeeds or the user cancels; a wrong
            // extension or a failed write shows an error and the dialog reopens.
            bool saved = false;
            while (!saved)
            {
                string exportPath = ConfigurationManager.AppSettings["ExportDirectoryPath"];
                using (System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog())
                {
                    saveFileDialog.Title = Localize.GetString("STR_RC_SAVE_AS_EXPORTED_XML_FILE");
                    // The suggested name is the application name, then _web.config_export_, then
                    // year-month-day without zero padding, so a month of 3 is written as 3.
                    StringBuilder fileName = new StringBuilder();
                    string currentVirtualDirectory = this.configuration.Name;
                    fileName.Append(currentVirtualDirectory);
                    fileName.Append("_");
                    fileName.Append("web.config_export");
                    fileName.Append("_");
                    fileName.Append(DateTime.Now.Year);
                    fileName.Append("-");
                    fileName.Append(DateTime.Now.Month);
                    fileName.Append("-");
                    fileName.Append(DateTime.Now.Day);
                    saveFileDialog.FileName = fileName.ToString();
                    saveFileDialog.DefaultExt = "xml";
                    saveFileDialog.AddExtension = true;
                    saveFileDialog.Filter = "XML Files (*xml)|*.xml";
                    if (!string.IsNullOrEmpty(exportPath))
                    {
                        saveFileDialog.InitialDirectory = exportPath;
                    }
                    else
                    {
                        saveFileDialog.InitialDirectory = this._xmleditor.WebConfigPath.Remove(this._xmleditor.WebConfigPath.Length - 11);
                    }

                    DialogResult dr = saveFileDialog.ShowDialog();
                    if (dr == DialogResult.OK)
                    {
                        try
                        {
                            FileInfo file = new FileInfo(saveFileDialog.FileName);
                            // The extension must be exactly .xml in lower case; AddExtension
                            // appends it when the typed name has no extension.
                            if (file.Extension == ".xml")
                            {
                                // The export writes the form to another file, so the modified flag
                                // is saved and restored around it, and _updatingValue keeps the
                                // URL trim from becoming an undo entry.
                                bool existingModified = this._modified;
                                this._updatingValue = true;

                                try
                                {
                                    // The live web.config's sections are decrypted for the write
                                    // and re-encrypted in finally even if writing the export
                                    // fails; the export file is then encrypted according to the
                                    // same checkboxes.
                                    this.DecryptCustomSections(this._xmleditor.WebConfigPath);
                                    this._xmleditor.SaveChanges(saveFileDialog.FileName, this.tabControl);
                                    this.TrimAppServerUrl();
                                }
                                finally
                                {
                                    this.EncryptCustomSections(this._xmleditor.WebConfigPath);
                                    this._updatingValue = false;
                                }
                                this.EncryptCustomSections(saveFileDialog.FileName);

                                this._modified = existingModified;

                                // When the form was unmodified before the export, the undo and
                                // save controls are disabled again, since the URL trim may have
                                // enabled them.
                                if (!this._modified)
                                {
                                    this.undoToolStripMenuItem.Enabled = false;
                                    this.UndoToolStripButton.Enabled = false;
                                    this.saveToolStripButton.Enabled = false;
                                    this.saveMenu.Enabled = false;
                                }
                                this._xmleditor.EditAppConfig("ExportDirectoryPath", Path.GetDirectoryName(saveFileDialog.FileName));
                                saved = true;
                            }
                            else
                            {
                                MessageBox.Show(
                                    Localize.GetString("STR_RC_SAVE_EXPORTED_KEYS"),
                                    Localize.GetString("STR_RC_INVALID_FILE_EXTENSION"),
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }
                        catch (Exception ex)
                        {
                            ErrorViewerWriter.Write(ex);
                            MessageBox.Show(
                                Localize.GetString("STR_RC_ERROR_EXPORTING_FILE") + ex.Message,
                                Localize.GetString("STR_RC_EXPORT_ERROR"),
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                    else if (dr == DialogResult.Cancel)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Function to upate the version numbers of web.config, adminconsole.xsd, and web.config.xsd.
        /// </summary>
        /// <param name="sender">.</param>
        /// <param name="e">.</param>
        private void UpdateVersionNumbers_Click(object sender, EventArgs e)
        {
            // confirm user wants to update version numbers
            DialogResult results = MessageBox.Show(
                Localize.GetString("STR_RC_VERSION_CONFIRMATION_MESSAGE") + "\n\n" + Localize.GetString("STR_RC_CONTINUEVERSIONNUMBERUPDATE"),
                Localize.GetString("STR_RC_VERSION_UPDATE_CONFIRM"),
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Warning);

            if (results == DialogResult.Yes)
            {
                // Both versions use -1 as the failure value. The console version in app.config
                // rises by 0.1 first, so 5 becomes 5.1; then the schema version rises by 0.1 and
                // is written to _adminSchemaPath, and if the schema version cannot be read
                // app.config gets the old value back.
                double wamconFileVersion = -1;
                double schemaFileVersion = -1;

                wamconFileVersion = this._xmleditor.GetAdminConsoleVersion();
                if (wamconFileVersion != -1)
                {
                    double d = wamconFileVersion + 0.1;

                    // if check is successful, update web.config version
                    this._xmleditor.EditAppConfig("version", d.ToString());

                    // get version from web.config.xsd
                    schemaFileVersion = this._xmleditor.GetSchemaVersion();

                    if (schemaFileVersion != -1)
                    {
                        XmlSchema xmlSchema = new XmlSchema();

                        // read the wamcon xsd file into a list
                        try
                        {
                            using (Stream schemaStream = this._xmleditor.Assembly.GetSchemaStream())
                            {
                                // The schema is read from the assembly's embedded stream but
                                // written to the file at _adminSchemaPath.
                                xmlSchema = XmlSchema.Read(schemaStream, null);
                            }

                            // increment the version by 0.1 and write it into the xsd
                            d = schemaFileVersion + 0.1;
                            xmlSchema.Version = d.ToString();

                            using (StreamWriter writer = new StreamWriter(this._adminSchemaPath))
                            {
                                xmlSchema.Write(writer);
                            }
                        }
                        catch (Exception ex)
                        {
                            ErrorViewerWriter.Write(ex);
                            MessageBox.Show(
                                Localize.GetString("STR_RC_ERROR_READING_SCHEMA_VERSION_NUMBER") + ex.Message,
                                Localize.GetString("STR_RC_UNABLE_TO_READ_VERSION_NUMBER"),
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                    else
                    {
                        // revert to original version in web.config
                        this._xmleditor.EditAppConfig("version", wamconFileVersion.ToString());
                    }
                }

                // The success message is shown only when both versions were read.
                if (wamconFileVersion != -1 && schemaFileVersion != -1)
                {
                    MessageBox.Show(
                        Localize.GetString("STR_RC_VERSION_SUCCESSFULLY_INCREMENTED"),
                        Localize.GetString("STR_RC_VERSION_UPDATE_SUCCESSFUL"),
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        private void AdminConsoleClosing(object sender, FormClosingEventArgs e)
        {
            // With unsaved changes the user chooses: Yes validates and saves, keeping the form
            // open if validation fails; Cancel keeps it open; No closes without writing.
            if (this._modified)
            {
                string message = Localize.GetString("STR_RC_SAVE_CHANGES_BEFORE_CLOSING");
                DialogResult result = Utility.ConfirmUnsavedChanges(this, message);

                if (result == DialogResult.Yes)
                {
                    bool valid = this.ValidateKeys();
                    if (valid)
                    {
                        Cursor.Current = Cursors.WaitCursor;
                        this.DecryptCustomSections(this._xmleditor.WebConfigPath);
                        this._xmleditor.SaveChanges(this._xmleditor.WebConfigPath, this.tabControl);
                        this.EncryptCustomSections(this._xmleditor.WebConfigPath);
                        Cursor.Current = Cursors.Default;
                    }
                    else
                    {
                        e.Cancel = true;
                    }
                }
                else if (result == DialogResult.Cancel)
                {
                    e.Cancel = true;
                }
                // DialogResult.No is handled by not editing the config at all and exiting
            }
        }

        private void changeVirtualDirectories_Click(object sender, EventArgs e)
        {
            ChangeVirtualDirectories();
        }

        private void ChangeVirtualDirectories()
        {
            // Here modified means go ahead: it turns false when the user cancels or the keys fail
            // validation, which keeps the current application open. Yes writes the form with
            // SaveChanges alone.
            bool modified = true;
            if (this._modified)
            {
                string message = Localize.GetString("STR_RC_SAVE_CHANGES_BEFORE_OPENING_WEBCONFIG");
                DialogResult result = Utility.ConfirmUnsavedChanges(this, message);

                if (result == DialogResult.Yes)
                {
                    bool valid = this.ValidateKeys();
                    if (valid)
                    {
                        Cursor.Current = Cursors.WaitCursor;
                        this._xmleditor.SaveChanges(this._xmleditor.WebConfigPath, this.tabControl);
                        Cursor.Current = Cursors.Default;
                    }
                    else
                    {
                        modified = false;
                    }
                }
                else if (result == DialogResult.Cancel)
                {
                    modified = false;
                }
            }

            if (modified)
            {
                using (ConfigFileBrowser browser = new ConfigFileBrowser(this._directories))
                {
                    DialogResult dr = browser.ShowDialog();
                    if (dr == DialogResult.OK)
                    {
                        // The old tabs are cleared before SetupConfiguration because RefreshForm
                        // adds pages without removing existing ones.
                        this.tabControl.TabPages.Clear();
                        this.configuration = browser.SelectedConfiguration;
                        this.UpdateAppConfig(this.configuration);
                        this.SetupConfiguration();
                    }
                }
            }
        }

        private void editKeyTypeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // On OK the editor changes the key's type, passing the enum values the dialog
            // collected.
            using (EditKeyType dialog = new EditKeyType(this._xmleditor.WebConfigPath, this._xmleditor.Assembly))
            {
                dialog.setCategories(this.GetCategoryNames());
                DialogResult dr = dialog.ShowDialog();

                if (dr == DialogResult.OK)
                {
                    string key = dialog.getKey();
                    string newType = dialog.getNewType();
                    List<string> change = dialog.getEnumVals();

                    this._xmleditor.ChangeKeyType(key, newType, change);
                }
            }
        }

        /// <summary>
        /// Posting returns at once; the window then enters its help mode, where clicking a control
        /// shows the help string SetHelp registered for it.
        /// </summary>
        private void helpStripButton_Click(object sender, EventArgs e)
        {
            // Post WM_SYSCOMMAND / SC_CONTEXTHELP to the window
            AdminConsole.PostMessage(this.Handle, 274, 61824, 0);
        }

        private void TrimAppServerUrl()
        {
            Control[] controls = this.Controls.Find("NotAppSettingsServerURL", true);
            if (controls.Length > 0)
            {
                TextBox urlBox = (TextBox)controls[0];
                if (urlBox.Text.Contains("/Service.asmx"))
                {
                    urlBox.Text = Regex.Replace(urlBox.Text, "/Service.asmx", "", RegexOptions.IgnoreCase);
                }
                else if (urlBox.Text.Contains("/Service.rem"))
                {
                    urlBox.Text = Regex.Replace(urlBox.Text, "/Service.rem", "", RegexOptions.IgnoreCase);
                }
            }
        }

        private void viewContextToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Only configuration errors are caught and reported here; other exceptions are not
                // handled in this method.
                using (ConnectionStringContext context = new ConnectionStringContext(this._xmleditor.WebConfigPath))
                {
                    context.ShowDialog();
                }
            }
            catch (ConfigurationErrorsException ex)
            {
                ErrorViewerWriter.Write(ex);
                MessageBox.Show(
                    Localize.GetString("STR_RC_LOAD_CONFIG_ERROR"),
                    Localize.GetString("STR_RC_LOADING_ERROR"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void ConfigureTenantsToolStripButton_Click(object sender, EventArgs e)
        {
            // The tenants dialog takes its host from the NotAppSettingsRoot text box; without that
            // control the click does nothing.
            Control[] controls = this.Controls.Find("NotAppSettingsRoot", true);
            if (controls.Length > 0)
            {
                TextBox textbox = (TextBox)controls[0];
                string host = textbox.Text;
                using (Identity_Provider.ConfigureIDPTentants tenants = new Identity_Provider.ConfigureIDPTentants(this._xmleditor.WebConfigPath, this._showConfirm, host))
                {
                    tenants.ShowDialog();
                }
            }
        }

        private void TrustedCertificatesToolStripButton_Click(object sender, EventArgs e)
        {
            using (Identity_Provider.TrustedClients clients = new Identity_Provider.TrustedClients(this._showConfirm, this._xmleditor.WebConfigPath))
            {
                clients.ShowDialog();
            }
        }

        private void ReqKeywordsToolStripButton_Click(object sender, EventArgs e)
        {
            using (EditRequiredKeywords keywords = new EditRequiredKeywords(this._xmleditor))
            {
                keywords.ShowDialog();
            }
        }

        private void ThemeToolStripButton_Click(object sender, EventArgs e)
        {
            using (ThemeDesigner.ThemeDesigner designer = new ThemeDesigner.ThemeDesigner(this._xmleditor))
            {
                designer.ShowDialog();
            }
        }

        /// <summary>
        /// Creates event logs
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void eventLogToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The wait cursor covers the dialog's construction, which receives every IIS
            // application found.
            Cursor.Current = Cursors.WaitCursor;
            using (EventLogCreator creator = new EventLogCreator(this._advancedMode, this._directories))
            {
                creator.ShowDialog();
            }
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Creates the performance counters
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void performanceCountersToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            using (PerformanceCounterCreator creator = new PerformanceCounterCreator(this._advancedMode))
            {
                creator.ShowDialog();
            }
            Cursor.Current = Cursors.Default;
        }

        private void copyAppToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Copies the current application: the dialog supplies names and the IIS entries to
            // copy, a BackgroundWorker does the IIS and file work, and the modal progress dialog
            // blocks until the worker finishes. Only an OK result from that dialog opens the copy.
            Cursor.Current = Cursors.WaitCursor;

            string oldVirtualDir = this.configuration.Name;
            string appServerURL = this.GetCurrentAppServerURL();

            using (CopyAppDialog copyDialog = new CopyAppDialog(this.configuration.ConfigType, appServerURL))
            {
                // When SetDefaultNames returns false the dialog is not shown and nothing is
                // copied.
                if (copyDialog.SetDefaultNames(oldVirtualDir))
                {
                    Cursor.Current = Cursors.Default;
                    DialogResult result = copyDialog.ShowDialog();
                    if (result == DialogResult.OK)
                    {
                        BackgroundWorker worker = new BackgroundWorker();
                        worker.DoWork += this.PerformDuplicationWork;
                        worker.RunWorkerCompleted += this.DuplicationWorkCompleted;
                        Dictionary<string, object> IISWorkData = new Dictionary<string, object>();
                        IISWorkData.Add("oldName", oldVirtualDir);
                        IISWorkData.Add("oldAppPoolName", copyDialog.oldAppPoolName);
                        IISWorkData.Add("entryToCopy", copyDialog.entryToCopy);
                        IISWorkData.Add("appPoolToCopy", copyDialog.appPoolToCopy);
                        IISWorkData.Add("applicationName", copyDialog.ApplicationName);
                        IISWorkData.Add("appPoolName", copyDialog.AppPoolName);

                        this._progressDialog = new CopyAppProgress();
                        // The worker starts before the progress dialog opens; its completion
                        // handler runs on this UI thread through the message loop, so it closes
                        // the dialog once the modal loop is running.
                        worker.RunWorkerAsync(IISWorkData);

                        DialogResult workResult = this._progressDialog.ShowDialog();

                        if (workResult == DialogResult.OK)
                        {
                            this.OpenNewApplication(copyDialog.ApplicationName, copyDialog.AppServerURL);
                        }
                    }
                }
            }
            Cursor.Current = Cursors.Default;
        }

        private void OpenNewApplication(string applicationName, string appServerURL)
        {
            // This path must equal the one PerformDuplicationWork copied files to; the new
            // application is added to the list and loaded like any other.
            string localPath = @"C:\inetpub\wwwroot\" + applicationName + @"\";
            this.configuration = new ApplicationConfiguration(applicationName, localPath);
            this._directories.Add(this.configuration);
            this.tabControl.TabPages.Clear();
            this.SetupConfiguration();

            // Update the virtual root and app server URL for web servers
            string virtualRoot = null;
            // For web servers the copied file still carries the source application's virtual root
            // and server URL; both are rewritten in the form and the file, then the undo stack is
            // cleared because the text box edits raised change events.
            if (this.configuration.ConfigType == ConfigurationType.WebServer)
            {
                XmlDocument doc = new XmlDocument();
                using (XmlReader reader = XmlReader.Create(this._xmleditor.WebConfigPath))
                {
                    doc.Load(reader);
                }
                virtualRoot = this.UpdateVirtualRoot(doc, applicationName);
                this.UpdateAppServerURL(doc, appServerURL);
                doc.Save(this._xmleditor.WebConfigPath);
                this.ClearUndoStack();
            }

            // virtualRoot stays null for types other than web server.
            CopyAppSuccess success = new CopyAppSuccess(applicationName, localPath, virtualRoot);
            success.ShowDialog();
        }

        private void PerformDuplicationWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Gather the IIS information to be used in performing the duplication work
                // and duplicate the application pool
                Dictionary<string, object> workData = e.Argument as Dictionary<string, object>;
                // Runs on the worker thread with the names and directory entries collected by the
                // copy dialog.
                string workingWith = Convert.ToString(workData["oldName"]);
                string applicationName = Convert.ToString(workData["applicationName"]);
                string oldAppPoolName = Convert.ToString(workData["oldAppPoolName"]);
                string appPoolName = Convert.ToString(workData["appPoolName"]);
                DirectoryEntry appPoolToCopy = workData["appPoolToCopy"] as DirectoryEntry;
                // The application pool is cloned through its directory entry under the same parent
                // and given the new name.
                DirectoryEntry newPool = appPoolToCopy.CopyTo(appPoolToCopy.Parent, appPoolName);
                newPool.CommitChanges();

                // Update the managed pipeline mode and start mode for the new application pool
                Microsoft.Web.Administration.ServerManager mgr = new Microsoft.Web.Administration.ServerManager();
                Microsoft.Web.Administration.ApplicationPool pool = mgr.ApplicationPools[appPoolName];
                // Through ServerManager the new pool is set to the Integrated pipeline and takes
                // the source pool's StartMode.
                pool.ManagedPipelineMode = Microsoft.Web.Administration.ManagedPipelineMode.Integrated;
                Microsoft.Web.Administration.ApplicationPool copiedPool = mgr.ApplicationPools[oldAppPoolName];
                pool.StartMode = copiedPool.StartMode;
                mgr.CommitChanges();

                // Duplicate the virtual directory and all of the files in the directory
                DirectoryEntry entryToCopy = workData["entryToCopy"] as DirectoryEntry;
                string oldPath = entryToCopy.Properties["Path"].Value.ToString();
                string newPath = @"C:\inetpub\wwwroot\" + applicationName + @"\";
                // Files are copied first, then the virtual directory entry is cloned and pointed
                // at the new pool and path.
                this.CopyDirectory(oldPath, newPath);
                DirectoryEntry newVDir = entryToCopy.CopyTo(entryToCopy.Parent, applicationName);
                newVDir.Properties["AppPoolId"].Value = appPoolName;
                newVDir.Properties["Path"].Value = newPath;
                newVDir.CommitChanges();

                // If the preloadEnabled attribute was set on the old apployaction, set the attribute on the
                // new application as well
                bool preloadValue = false;
                // Applications are matched by the last segment of their paths, so /Apps/App
                // matches App.
                string oldAppName = entryToCopy.Path.Split('/').Last();
                string newAppName = newVDir.Path.Split('/').Last();
                Microsoft.Web.Administration.Application oldApp = GetApplication(mgr, oldAppName);
                Microsoft.Web.Administration.Application newApp = GetApplication(mgr, newAppName);
                if(null != oldApp && null != newApp)
                {
                    Microsoft.Web.Administration.ConfigurationAttribute attribute = oldApp.Attributes["preloadEnabled"];
                    if (null != attribute)
                    {
                        // A missing preloadEnabled attribute on the source leaves false on the
                        // copy.
                        preloadValue = Convert.ToBoolean(attribute.Value);
                    }
                    newApp.SetAttributeValue("preloadEnabled", preloadValue);
                    mgr.CommitChanges();
                }
            }
            catch (Exception ex)
            {
                // Marks the work as failed. DuplicationWorkCompleted then leaves the dialog
                // cancelled instead of setting OK.
                e.Cancel = true;
                ErrorViewerWriter.Write(ex);
                MessageBox.Show(Localize.GetString("STR_RC_ERRORDUPLICATINGAPP"),
                    Localize.GetString("STR_RC_ERROR"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private Microsoft.Web.Administration.Application GetApplication(Microsoft.Web.Administration.ServerManager serverMgr, string path)
        {
            // Returns the first application on any site whose path's last segment equals the name,
            // compared case-sensitively with the current culture; null when nothing matches.
            foreach (Microsoft.Web.Administration.Site site in serverMgr.Sites)
            {
                foreach (Microsoft.Web.Administration.Application app in site.Applications)
                {
                    if (string.Compare(path, app.Path.Split('/').Last()) == 0)
                    {
                        return app;
                    }
                }
            }

            return null;
        }

        private void DuplicationWorkCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The dialog gets OK only when the work neither set Cancel nor threw; otherwise it
            // closes with its default result and copyAppToolStripMenuItem_Click opens nothing.
            if (!e.Cancelled && null == e.Error)
            {
                this._progressDialog.DialogResult = DialogResult.OK;
            }
            this._progressDialog.Close();
        }

        private string GetCurrentAppServerURL()
        {
            // Empty when the form has no server URL text box.
            string appServerURL = string.Empty;
            string controlName = "NotAppSettingsServerURL";
            Control[] controls = this.Controls.Find(controlName, true);
            if (controls.Length > 0)
            {
                TextBox serverURL = controls[0] as TextBox;
                if (null != serverURL)
                {
                    appServerURL = serverURL.Text;
                }
            }

            return appServerURL;
        }

        private void UpdateAppServerURL(XmlDocument doc, string newAppServerURL)
        {
            string controlName = "NotAppSettingsServerURL";
            Control[] controls = this.Controls.Find(controlName, true);
            if (controls.Length > 0)
            {
                TextBox serverURL = controls[0] as TextBox;
                if (null != serverURL)
                {
                    serverURL.Text = newAppServerURL;

                    XmlNodeList clientNodes = doc.GetElementsByTagName("Meldanix.Services.Client");
                    if (clientNodes.Count > 0)
                    {
                        clientNodes = clientNodes[0].ChildNodes;
                        foreach (XmlNode node in clientNodes)
                        {
                            if (String.Compare(node.Name, "ApplicationServer", StringComparison.Ordinal) == 0)
                            {
                                XmlAttribute currentAttribute = node.Attributes["ServiceClientType"];
                                string value = currentAttribute.InnerXml;
                                if (string.Compare(value, "SOAP", StringComparison.OrdinalIgnoreCase) == 0)
                                {
                                    newAppServerURL += "/Service.asmx";
                                }
                                else
                                {
                                    newAppServerURL += "/Service.rem";
                                }

                                node.Attributes["Url"].Value = newAppServerURL;
                                break;
                            }
                        }
                    }
                }
            }
        }

        private string UpdateVirtualRoot(XmlDocument doc, string newVirtualRoot)
        {
            string updatedRoot = string.Empty;
            string controlName = "dmsVirtualRoot";
            Control[] controls = this.Controls.Find(controlName, true);
            if (controls.Length > 0)
            {
                TextBox virtualDirectory = controls[0] as TextBox;
                if (null != virtualDirectory)
                {
                    string rootDirectory = virtualDirectory.Text;
                    int lastIndex = rootDirectory.LastIndexOf('/');
                    if (lastIndex > -1)
                    {
                        updatedRoot = string.Format("{0}/{1}", rootDirectory.Substring(0, lastIndex), newVirtualRoot);
                        virtualDirectory.Text = updatedRoot;
                        XmlNodeList webConfigRootNodes = doc.GetElementsByTagName("appSettings");
                        this._xmleditor.ChangeValueAttribute(doc, webConfigRootNodes[0].ChildNodes, controlName, updatedRoot);
                    }
                }
            }

            return updatedRoot;
        }

        private void CopyDirectory(string sourcePath, string destinationPath)
        {
            // Copies files and subfolders recursively; each destination folder gets the source
            // folder's access rules with inheritance turned off and inherited rules kept as
            // explicit ones. FileInfo.CopyTo does not overwrite, so an existing file throws and
            // stops the copy.
            DirectoryInfo source = new DirectoryInfo(sourcePath);
            DirectoryInfo destination = Directory.CreateDirectory(destinationPath);
            DirectorySecurity security = source.GetAccessControl();
            security.SetAccessRuleProtection(true, true);
            destination.SetAccessControl(security);

            FileInfo[] files = source.GetFiles();
            foreach (FileInfo file in files)
            {
                string des = Path.Combine(destinationPath, file.Name);
                file.CopyTo(des);
            }

            DirectoryInfo[] directories = source.GetDirectories();
            foreach (DirectoryInfo directory in directories)
            {
                string des = Path.Combine(destinationPath, directory.Name);
                CopyDirectory(directory.FullName, des);
            }
        }

        private void impersonationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (ImpersonationDialog dialog = new ImpersonationDialog())
            {
                DialogResult result = dialog.ShowDialog();
                if (result == DialogResult.OK)
                {
                    Cursor.Current = Cursors.WaitCursor;

                    // The user argument is domain, backslash and user name; each value is escaped
                    // so an embedded quote or trailing backslash stays inside its quotes.
                    string domain = dialog.Domain;
                    string userName = dialog.UserName;
                    string password = dialog.Password;

                    string arguments = ASPNET_SETREG_ARGS + @" -u:""" + EscapeArgument(domain + "\\" + userName) + @""" -p:""" + EscapeArgument(password) + @"""";
                    string filePath = this.GetAspNetSetRegPath();

                    // When the tool is not at the expected path the user may browse for it;
                    // cancelling ends the action with nothing run.
                    if (!File.Exists(filePath))
                    {
                        using (BrowseAspnetSetReg browser = new BrowseAspnetSetReg())
                        {
                            DialogResult browserResult = browser.ShowDialog();
                            if (browserResult == DialogResult.OK)
                            {
                                filePath = browser.FilePath;
                            }
                            else
                            {
                                Cursor.Current = Cursors.Default;
                                return;
                            }
                        }
                    }

                    try
                    {
                        using (Process myProcess = new Process())
                        {
                            myProcess.StartInfo.FileName = filePath;
                            myProcess.StartInfo.Arguments = arguments;
                            // The tool runs through the shell with an error dialog if it cannot
                            // start, and this method waits for it to exit before showing its
                            // message.
                            myProcess.StartInfo.UseShellExecute = true;
                            myProcess.StartInfo.ErrorDialog = true;
                            myProcess.Start();
                            myProcess.WaitForExit();
                        }
                        MessageBox.Show(Localize.GetString("STR_RC_REGISTRY_UPDATED_CHECK_PERMISSIONS"));
                    }
                    catch (Exception ex)
                    {
                        ErrorViewerWriter.Write(ex);

                        MessageBox.Show(
                            ex.Message,
                            Localize.GetString("STR_RC_UNABLE_TO_RUN_ASPNETSETREG"),
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    Cursor.Current = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Escapes a value so it stays a single quoted command line argument
        /// </summary>
        private static string EscapeArgument(string value)
        {
            // Applies the usual Windows command-line quoting rules: backslashes before a quote are
            // doubled and the quote gets its own backslash, and trailing backslashes are doubled
            // so they do not escape the caller's closing quote. So pa"ss becomes pa\"ss and dir\
            // becomes dir\\; null or empty is returned as is.
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }

            string escaped = Regex.Replace(value, @"(\\*)""", @"$1$1\""");
            return Regex.Replace(escaped, @"(\\+)$", "$1$1");
        }

        private string GetAspNetSetRegPath()
        {
            string runsAt = "aspnet_setreg.exe";
            string path = AppDomain.CurrentDomain.BaseDirectory;
            // The tool path is built from the base directory up to the first "Meldanix" plus the
            // fixed utilities subpath. When there is no such segment, the bare file name is used,
            // and File.Exists checks it against the current directory.
            int sysGlobalPlace = path.IndexOf("Meldanix");
            if (sysGlobalPlace > -1)
            {
                path = path.Substring(0, sysGlobalPlace);
                path = path + @"Meldanix\utilities\aspnet_setreg\" + runsAt;
            }
            else
            {
                path = runsAt;
            }
            return path;
        }

        /// <summary>
        /// Creates the ob-hy custom culture.
        /// </summary>
        private void installOBHyCulture()
        {
            // Creates and registers a custom culture named ob-hy based on en-US with its own date,
            // time and number formats, such as yyyy/MM/dd short dates and a comma as decimal
            // separator. Failures are logged and shown, and _isCultureInstalled changes only on
            // success.
            try
            {
                CultureAndRegionInfoBuilder ob_HY = new CultureAndRegionInfoBuilder("ob-hy",
                                            CultureAndRegionModifiers.None);

                CultureInfo culture = new CultureInfo("en-us", false);
                culture.DateTimeFormat.ShortDatePattern = "yyyy/MM/dd";
                culture.DateTimeFormat.LongDatePattern = "yyyy MMMM dd";
                culture.DateTimeFormat.FirstDayOfWeek = DayOfWeek.Monday;
                culture.DateTimeFormat.ShortTimePattern = "H:mm";
                culture.DateTimeFormat.LongTimePattern = "H:mm:ss";
                // Built from the short date pattern set above, this gives yyyy/MM/dd H:mm.
                culture.DateTimeFormat.FullDateTimePattern
                    = ((string)culture.DateTimeFormat.ShortDatePattern)
                    + " H:mm";
                culture.NumberFormat.CurrencyGroupSeparator = ".";
                culture.NumberFormat.CurrencyDecimalSeparator = ",";
                culture.NumberFormat.CurrencySymbol = "#";
                culture.NumberFormat.CurrencyNegativePattern = 4;
                culture.NumberFormat.NumberGroupSeparator = ".";
                culture.NumberFormat.NumberDecimalSeparator = ",";
                culture.NumberFormat.NumberNegativePattern = 3;

                ob_HY.LoadDataFromCultureInfo(culture);
                ob_HY.CultureEnglishName = "Onbase-Meldanix";
                ob_HY.CultureNativeName = "Onbase-Meldanix";

                RegionInfo regionCode = new RegionInfo("US");
                ob_HY.LoadDataFromRegionInfo(regionCode);

                ob_HY.TwoLetterISOLanguageName = "ob";
                ob_HY.TwoLetterISORegionName = "hy";

                ob_HY.Register();
                this._isCultureInstalled = true;

            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex);
                MessageBox.Show(ex.Message,
                                Localize.GetString("STR_RC_UNABLE_TO_ADD_CULTURE"),
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Removes the ob-hy custom culture.
        /// </summary>
        private void uninstallOBHyCulture()
        {
            try
            {
                // A failure is shown without logging and leaves _isCultureInstalled set.
                CultureAndRegionInfoBuilder.Unregister("ob-hy");
                this._isCultureInstalled = false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message,
                                Localize.GetString("STR_RC_UNABLE_TO_REMOVE_CULTURE"),
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
            }
        }

        private void installCulturesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Acts on _isCultureInstalled and sets the caption to offer the opposite action next
            // time.
            if (this._isCultureInstalled)
            {
                uninstallOBHyCulture();
                this.installMeldanixLocalesToolStripMenuItem.Text = Localize.GetString("STR_RC_INSTALL_MELDANIX_CULTURE");
            }
            else
            {
                installOBHyCulture();
                this.installMeldanixLocalesToolStripMenuItem.Text = Localize.GetString("STR_RC_UNINSTALL_MELDANIX_CULTURE");
            }
        }

        private bool cultureExists(string cultureName)
        {
            // Only user custom cultures are searched, with names compared ignoring case.
            System.Globalization.CultureInfo[] cinfo = CultureInfo.GetCultures(CultureTypes.UserCustomCulture);

            // Now find culture by its name             
            CultureInfo customCulture = cinfo.Where(x => x.Name.Equals(cultureName, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
            return customCulture != null;
        }

        private void AdminConsole_Unload(object sender, FormClosedEventArgs e)
        {
            // Since Windows Defender ATP can hold onto the web.config asmx file keeping it from releasing the handle after the 1st load
            // We will manually call dispose, which will unload the 1st dll from memory, so we can write to the file with the next load.
            if (null != this.assembly)
            {
                this.assembly.Dispose();
                this.assembly = null;
            }

            // The remaining fields each hold only the last control created by a build step; each
            // is disposed and cleared.
            if (null != this.parentTabControl)
            {
                this.parentTabControl.Dispose();
                this.parentTabControl = null;
            }

            if (null != this.childTab)
            {
                this.childTab.Dispose();
                this.childTab = null;
            }

            if (null != this.newTab)
            {
                this.newTab.Dispose();
                this.newTab = null;
            }

            if (null != this.groupBoxLayoutPanel)
            {
                this.groupBoxLayoutPanel.Dispose();
                this.groupBoxLayoutPanel = null;
            }

            if (null != this.tabLayoutPanel)
            {
                this.tabLayoutPanel.Dispose();
                this.tabLayoutPanel = null;
            }

            if (null != this.panelKey)
            {
                this.panelKey.Dispose();
                this.panelKey = null;
            }

            if (null != this.lblCategory)
            {
                this.lblCategory.Dispose();
                this.lblCategory = null;
            }

            if (null != this.lblKey)
            {
                this.lblKey.Dispose();
                this.lblKey = null;
            }

            if (null != this.tooltip)
            {
                this.tooltip.Dispose();
                this.tooltip = null;
            }

            if (null != this.textBox)
            {
                this.textBox.Dispose();
                this.textBox = null;
            }

            if (null != this.spinBox)
            {
                this.spinBox.Dispose();
                this.spinBox = null;
            }

            if (null != this.checkBox)
            {
                this.checkBox.Dispose();
                this.checkBox = null;
            }

            if (null != this.comboBox)
            {
                this.comboBox.Dispose();
                this.comboBox = null;
            }

            if (null != this.lblUrlExample)
            {
                this.lblUrlExample.Dispose();
                this.lblUrlExample = null;
            }
        }
    }
}
