/*
 * Presents a dialog that creates or deletes two Windows event logs, one for web server
 * configurations and one for application server configurations, each registered with its own event
 * source. The constructor localizes the texts and binds each log's name, source, button and status
 * label into a record. It then shows group boxes according to the configuration list, lays out the
 * form and reads the current state of each log. A click on either install/uninstall button finds
 * its record by the button's Name, then creates or deletes the log depending on whether it exists
 * at that moment. Status texts and button visibility are refreshed afterwards. Outside advanced
 * mode an existing log cannot be removed here, because its button is hidden.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace Meldanix.Web.ManagementConsole
{
    public class EventLogCreator : Form
    {
        /// <summary>
        /// Set from the constructor's adminMode. When true, existing logs show an Uninstall button
        /// and the header reads install/uninstall; otherwise only missing logs can be acted on.
        /// </summary>
        private bool _advancedMode = false;
        /// <summary>
        /// Keys are the designer Name values of the two buttons, so the click handler can find the
        /// log a button acts on. Renaming a button in the designer means changing its key here too,
        /// or the lookup throws KeyNotFoundException.
        /// </summary>
        Dictionary<string, MeldanixEventLog> buttonLogMap = new Dictionary<string, MeldanixEventLog>();
        /// <summary>
        /// Each record pairs a log name and event source with the button and status label that show
        /// its state; both are filled in the constructor.
        /// </summary>
        private MeldanixEventLog _onBaseLog;
        private MeldanixEventLog _meldanixAppServer;
        /// <summary>
        /// The log names serve both as the texts of the name labels and as the names passed to
        /// EventLog.Exists, CreateEventSource and Delete.
        /// </summary>
        private const string _onBaseLogName = "OnBase Log";
        private const string _meldanixAppServerName = "Meldanix Application Server";
        private const string _onBaseLogSource = "ASP.NET Web Client";
        /// <summary>
        /// The application server log uses a source with the same text as its log name, while the
        /// OnBase log gets a differently named source.
        /// </summary>
        private const string _meldanixAppServerSource = "Meldanix Application Server";
        /// <summary>
        /// Each flag is set when the configuration list holds at least one entry of the matching
        /// type. Together they decide group visibility, layout heights and which logs get checked.
        /// </summary>
        private bool _appServerInstalled = false;
        private bool _webServerInstalled = false;

        /// <summary>
        /// Each of these starts as a resource key. TranslateStrings replaces eleven of them with
        /// localized text, but the four created/removed message and error keys stay as keys and are
        /// localized at click time, with the log name or exception message as argument.
        /// </summary>
        string strInstall = "STR_RC_INSTALL";
        string strInstallUninstall = "STR_RC_INSTALL_UNINSTALL";
        string strInstalled = "STR_RC_INSTALLED";
        string strNotInstalled = "STR_RC_NOT_INSTALLED";
        string strUninstall = "STR_RC_UNINSTALL";
        string strIISRestartMsg = "STR_RC_IIS_RESTART_MSG";
        string strIISRestartTitle = "STR_RC_IIS_RESTART_TITLE";
        string strLogCreated = "STR_RC_LOG_CREATED";
        string strLogRemoved = "STR_RC_LOG_REMOVED";
        string strLogNotCreated = "STR_RC_LOG_NOT_CREATED";
        string strLogNotRemoved = "STR_RC_LOG_NOT_REMOVED";
        string strLogCreatedMsg = "STR_RC_LOG_CREATED_MSG";
        string strLogRemovedMsg = "STR_RC_LOG_REMOVED_MSG";
        string strLogCreatedError = "STR_RC_LOG_CREATED_ERROR";
        string strLogRemovedError = "STR_RC_LOG_REMOVED_ERROR";

        public EventLogCreator(bool adminMode, List<ApplicationConfiguration> dir)
        {
            // Must run first, because TranslateStrings and the record setup below read and write
            // the designer's controls.
            InitializeComponent();
            TranslateStrings();

            _onBaseLog.name = _onBaseLogName;
            _onBaseLog.source = _onBaseLogSource;
            _onBaseLog.logButton = this.onbaseInstallUninstallButton;
            _onBaseLog.statusLabel = this.onbaseCurrentLabel;

            _meldanixAppServer.name = _meldanixAppServerName;
            _meldanixAppServer.source = _meldanixAppServerSource;
            _meldanixAppServer.logButton = this.appServerInstallUninstallButton;
            _meldanixAppServer.statusLabel = this.appServerCurrentLabel;

            buttonLogMap.Add("onbaseInstallUninstallButton", _onBaseLog);
            buttonLogMap.Add("appServerInstallUninstallButton", _meldanixAppServer);

            _advancedMode = adminMode;

            // Only the header text is chosen here; whether the header is visible is decided later
            // by CheckIfLogsInstalled.
            if (_advancedMode)
            {
                this.titleInstallUninstallLabel.Text = strInstallUninstall;
            }
            else
            {
                this.titleInstallUninstallLabel.Text = strInstall;
            }

            // One entry of a type is enough to set its flag; configuration entries of any other
            // type are ignored.
            foreach (ApplicationConfiguration appConfig in dir)
            {
                if (appConfig.ConfigType == ConfigurationType.ApplicationServer)
                    _appServerInstalled = true;
                else if (appConfig.ConfigType == ConfigurationType.WebServer)
                    _webServerInstalled = true;
            }

            // If neither flag is set, no branch runs and both groups keep their current
            // visibility.
            if (_appServerInstalled && _webServerInstalled)
            {
                this.meldanixAppServerGroup.Visible = true;
                this.onbaseGroup.Visible = true;
            }
            else if (_appServerInstalled )
            {
                this.meldanixAppServerGroup.Visible = true;
                this.onbaseGroup.Visible = false;
            }
            else if (_webServerInstalled )
            {
                this.meldanixAppServerGroup.Visible = false;
                this.onbaseGroup.Visible = true;
            }

            // Layout has to follow the flags set above, since RedrawForm gives a group whose
            // server type is absent zero height. CheckIfLogsInstalled then fills in the status
            // labels and button texts.
            RedrawForm();
            CheckIfLogsInstalled();
        }

        private void TranslateStrings()
        {
            strInstall = Localize.GetString(strInstall);
            strInstalled = Localize.GetString(strInstalled);
            strNotInstalled = Localize.GetString(strNotInstalled);
            strInstallUninstall = Localize.GetString(strInstallUninstall);
            strUninstall = Localize.GetString(strUninstall);
            strIISRestartMsg = Localize.GetString(strIISRestartMsg);
            strIISRestartTitle = Localize.GetString(strIISRestartTitle);
            strLogCreated = Localize.GetString(strLogCreated);
            strLogRemoved = Localize.GetString(strLogRemoved);
            strLogNotCreated = Localize.GetString(strLogNotCreated);
            strLogNotRemoved = Localize.GetString(strLogNotRemoved);

            titleLogNameLabel.Text = Localize.GetString("STR_RC_LOG_NAME");
            titleCurrentLabel.Text = Localize.GetString("STR_RC_STATUS");

            // Log names are shown as they are, not localized, because the same strings are the
            // names the event log API works with.
            onbaseLogNameLabel.Text = _onBaseLogName;
            appServerLogNameLabel.Text = _meldanixAppServerName;

            closeButton.Text = Localize.GetString("STR_RC_CLOSE");

            Text = Localize.GetString("STR_RC_EVENT_LOG_CREATOR");
            explanationLabel.Text = Localize.GetString("STR_RC_LOG_CREATOR_DESCRIPTION");
            // The description resources are formatted with the log name as their argument.
            onbaseDescriptionLabel.Text = Localize.GetString("STR_RC_ONBASE_LOG_DESCRIPTION", _onBaseLogName);
            appServerDescriptionLabel.Text = Localize.GetString("STR_RC_APP_SERVER_LOG_DESCRIPTION", _meldanixAppServerName);
        }

        /// <summary>
        /// When the log already exists, nothing happens. Otherwise the source is registered into a
        /// new log, the log size is capped and overwriting is enabled. The EventLog instance is
        /// disposed when the using block ends.
        /// </summary>
        private void InstallLog(string logName, string eventSource)
        {
            //create if not exists
            if ( !EventLog.Exists( logName ) )
            {
                using ( EventLog log = new EventLog( logName ) )
                {
                    // A source can belong to only one log, so CreateEventSource below needs it
                    // unregistered first. The restart message is shown only when such a move
                    // happens.
                    if ( EventLog.SourceExists( eventSource ) )
                    {
                        // Delete the source because it is currently in another log
                        EventLog.DeleteEventSource( eventSource );

                        MessageBox.Show( strIISRestartMsg, strIISRestartTitle, MessageBoxButtons.OK, MessageBoxIcon.Information );
                    }

                    // Registering the source under a log name that does not exist yet creates that
                    // log. Setting the source on the instance ties the object to it before the
                    // size settings are applied.
                    EventLog.CreateEventSource( eventSource, logName );
                    log.Source = eventSource;

                    // 16384 kilobytes gives a 16 MB ceiling. Once the log is full,
                    // OverwriteAsNeeded lets new entries replace the oldest ones.
                    log.MaximumKilobytes = Convert.ToInt64( 16384 );
                    log.ModifyOverflowPolicy( OverflowAction.OverwriteAsNeeded, 1 );
                }
            }
        }

        /// <summary>
        /// A missing log is skipped, so calling this twice does nothing more. Exceptions from
        /// Delete go to the click handler's catch.
        /// </summary>
        private void RemoveLog(string logName)
        {
            if (EventLog.Exists(logName))
            {
                EventLog.Delete(logName);
            }
        }

        /// <summary>
        /// Refreshes the label and button of each relevant log, then decides whether the action
        /// column header is needed. Only logs for server types found in the configuration are
        /// checked, so a log whose group is hidden never makes allInstalled false. Example: web
        /// server only, OnBase Log exists, not advanced mode: allInstalled stays true and the
        /// header is hidden, matching the hidden button.
        /// </summary>
        private void CheckIfLogsInstalled()
        {
            bool allInstalled = true;
            if (_webServerInstalled)
            {
                if (!CheckIfSingleLogExists(_onBaseLog))
                {
                    allInstalled = false;
                }
            }
            if (_appServerInstalled)
            {
                if (!CheckIfSingleLogExists(_meldanixAppServer))
                {
                    allInstalled = false;
                }
            }
            // Outside advanced mode, every existing log's button is hidden. So when all checked
            // logs exist, the action column would be empty and its header is hidden too; in
            // advanced mode the header always shows.
            if (_advancedMode == false && allInstalled)
            {
                this.titleInstallUninstallLabel.Visible = false;
            }
            else
            {
                this.titleInstallUninstallLabel.Visible = true;
            }

        }

        /// <summary>
        /// Checks if a single log is installed or not, then potentially sets toggle button to visible.
        /// </summary>
        /// <param name="log"></param>
        /// <returns>bool - indicating if log exists already</returns>
        private bool CheckIfSingleLogExists(MeldanixEventLog log)
        {
            if (EventLog.Exists(log.name))
            {
                log.statusLabel.Text = strInstalled;
                log.logButton.Text = strUninstall;
                // Outside advanced mode an existing log cannot be uninstalled from here, so its
                // button is hidden even though its text is set to Uninstall.
                if (_advancedMode == false)
                    log.logButton.Visible = false;
                else
                    log.logButton.Visible = true;
                return true;
            }
            else
            {
                // A missing log shows a visible Install button in either mode.
                log.statusLabel.Text = strNotInstalled;
                log.logButton.Text = strInstall;
                log.logButton.Visible = true;
                return false;
            }
        }

        /// <summary>
        /// Stacks the controls vertically at fixed offsets, using the label heights measured after
        /// their text was set. A group that is not shown counts as zero height, so the next control
        /// moves up. Example with a 13-pixel explanation and header: the headers sit at y 63 and
        /// the OnBase group at 81. With a 75-pixel OnBase group, the app server group sits at 161,
        /// and with a 72-pixel app server group the Close button lands at 248.
        /// </summary>
        private void RedrawForm()
        {
            int webHeight;
            int appHeight;

            if (_webServerInstalled)
            {
                webHeight = this.onbaseGroup.Size.Height;
            }
            else
            {
                webHeight = 0;
            }
            if (_appServerInstalled)
            {
                appHeight = this.meldanixAppServerGroup.Size.Height;
            }
            else
            {
                appHeight = 0;
            }

            // These heights are read after TranslateStrings has set the texts, so a longer
            // localized explanation pushes everything below it down.
            int explanationLabelHeight = this.explanationLabel.Size.Height;
            int logNameLabelHeight = titleLogNameLabel.Size.Height;

            // Explanation
            this.explanationLabel.Location = new Point(12, 25);

            // Title Labels
            int y_coord = 25 + explanationLabelHeight + 25;
            // The x positions match the columns inside the group boxes. For example, 29 equals the
            // group's x of 15 plus the name label's x of 14, and 221 is 15 plus 206.
            this.titleLogNameLabel.Location = new Point(29, y_coord);
            this.titleCurrentLabel.Location = new Point(221, y_coord);
            this.titleInstallUninstallLabel.Location = new Point(406, y_coord);

            //Onbase Group
            y_coord = y_coord + logNameLabelHeight + 5;
            this.onbaseGroup.Location = new Point(15, y_coord);

            //App Server Group
            y_coord = y_coord + webHeight + 5;
            // When the web server is absent, webHeight is 0, so this group takes the OnBase
            // group's place with only the extra 5-pixel gap.
            this.meldanixAppServerGroup.Location = new Point(15, y_coord);

            //Close Button
            y_coord = y_coord + appHeight + 15;
            // The x of 406 lines up with the install/uninstall header column.
            closeButton.Location = new Point(406, y_coord);
        }

        /// <summary>
        /// Shared by both install/uninstall buttons. The choice between installing and removing
        /// comes from EventLog.Exists at click time, not from the button's text, so the action
        /// follows the log's current state.
        /// </summary>
        private void InstallUninstallButton_Click(object sender, EventArgs e)
        {
            // Around each message box the cursor switches back to the default pointer while the
            // box is open. The wait cursor is restored afterwards for the refresh that follows.
            Cursor.Current = Cursors.WaitCursor;

            if (sender is Button)
            {
                Button thisButton = sender as Button;
                // Throws KeyNotFoundException if this handler is wired to a button whose Name is
                // not a map key.
                MeldanixEventLog log = buttonLogMap[thisButton.Name];
                // Install
                if (!EventLog.Exists(log.name))
                {
                    // Any exception is shown with its message formatted into the localized error
                    // text. The form stays open and the status refresh below still runs.
                    try
                    {
                        InstallLog(log.name, log.source);
                        Cursor.Current = Cursors.Default;
                        MessageBox.Show(Localize.GetString(strLogCreatedMsg, log.name), strLogCreated, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        Cursor.Current = Cursors.WaitCursor;
                    }
                    catch (Exception ex)
                    {
                        Cursor.Current = Cursors.Default;
                        MessageBox.Show(Localize.GetString(strLogCreatedError, ex.Message), strLogNotCreated, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        Cursor.Current = Cursors.WaitCursor;
                    }
                }
                //Remove
                else
                {
                    // Removal follows the same pattern, with success and failure texts formatted
                    // from the log name or the exception message.
                    try
                    {
                        RemoveLog(log.name);
                        Cursor.Current = Cursors.Default;
                        MessageBox.Show(Localize.GetString(strLogRemovedMsg, log.name), strLogRemoved, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        Cursor.Current = Cursors.WaitCursor;
                    }
                    catch (Exception ex)
                    {
                        Cursor.Current = Cursors.Default;
                        MessageBox.Show(Localize.GetString(strLogRemovedError, ex.Message), strLogNotRemoved, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        Cursor.Current = Cursors.WaitCursor;
                    }
                }

                //Check to see if we need to toggle visibility
                CheckIfLogsInstalled();
            }
            // Also reached when sender is not a Button, so the cursor is reset in every case.
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// closeButton is also the form's CancelButton with DialogResult Cancel, so pressing Escape
        /// takes the same path.
        /// </summary>
        private void closeButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        #region Designer generated properties and methods
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label titleInstallUninstallLabel;
        private System.Windows.Forms.Label titleLogNameLabel;
        private System.Windows.Forms.Label titleCurrentLabel;
        private System.Windows.Forms.Button appServerInstallUninstallButton;
        private System.Windows.Forms.Label appServerLogNameLabel;
        private System.Windows.Forms.Label appServerCurrentLabel;
        private System.Windows.Forms.Button onbaseInstallUninstallButton;
        private System.Windows.Forms.Label onbaseLogNameLabel;
        private System.Windows.Forms.Label onbaseCurrentLabel;
        private System.Windows.Forms.Button closeButton;
        private System.Windows.Forms.Label explanationLabel;
        private System.Windows.Forms.Label onbaseDescriptionLabel;
        private System.Windows.Forms.Label appServerDescriptionLabel;
        private System.Windows.Forms.GroupBox onbaseGroup;
        private System.Windows.Forms.GroupBox meldanixAppServerGroup;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only on an explicit dispose; base.Dispose handles
            // the form itself and its controls.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EventLogCreator));
            this.titleInstallUninstallLabel = new System.Windows.Forms.Label();
            this.titleLogNameLabel = new System.Windows.Forms.Label();
            this.titleCurrentLabel = new System.Windows.Forms.Label();
            this.appServerInstallUninstallButton = new System.Windows.Forms.Button();
            this.appServerLogNameLabel = new System.Windows.Forms.Label();
            this.appServerCurrentLabel = new System.Windows.Forms.Label();
            this.onbaseInstallUninstallButton = new System.Windows.Forms.Button();
            this.onbaseLogNameLabel = new System.Windows.Forms.Label();
            this.onbaseCurrentLabel = new System.Windows.Forms.Label();
            this.closeButton = new System.Windows.Forms.Button();
            this.explanationLabel = new System.Windows.Forms.Label();
            this.onbaseDescriptionLabel = new System.Windows.Forms.Label();
            this.appServerDescriptionLabel = new System.Windows.Forms.Label();
            this.onbaseGroup = new System.Windows.Forms.GroupBox();
            this.meldanixAppServerGroup = new System.Windows.Forms.GroupBox();
            this.onbaseGroup.SuspendLayout();
            this.meldanixAppServerGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // titleInstallUninstallLabel
            // 
            this.titleInstallUninstallLabel.AutoSize = true;
            this.titleInstallUninstallLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.titleInstallUninstallLabel.Location = new System.Drawing.Point(407, 43);
            this.titleInstallUninstallLabel.Name = "titleInstallUninstallLabel";
            this.titleInstallUninstallLabel.Size = new System.Drawing.Size(96, 13);
            this.titleInstallUninstallLabel.TabIndex = 2;
            this.titleInstallUninstallLabel.Text = "Install/Uninstall";
            // 
            // titleLogNameLabel
            // 
            this.titleLogNameLabel.AutoSize = true;
            this.titleLogNameLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.titleLogNameLabel.Location = new System.Drawing.Point(29, 43);
            this.titleLogNameLabel.Name = "titleLogNameLabel";
            this.titleLogNameLabel.Size = new System.Drawing.Size(64, 13);
            this.titleLogNameLabel.TabIndex = 0;
            this.titleLogNameLabel.Text = "Log Name";
            // 
            // titleCurrentLabel
            // 
            this.titleCurrentLabel.AutoSize = true;
            this.titleCurrentLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.titleCurrentLabel.Location = new System.Drawing.Point(221, 43);
            this.titleCurrentLabel.Name = "titleCurrentLabel";
            this.titleCurrentLabel.Size = new System.Drawing.Size(88, 13);
            this.titleCurrentLabel.TabIndex = 1;
            this.titleCurrentLabel.Text = "Current Status";
            // 
            // appServerInstallUninstallButton
            // 
            this.appServerInstallUninstallButton.AutoSize = true;
            this.appServerInstallUninstallButton.Location = new System.Drawing.Point(394, 14);
            this.appServerInstallUninstallButton.Name = "appServerInstallUninstallButton";
            this.appServerInstallUninstallButton.Size = new System.Drawing.Size(76, 26);
            this.appServerInstallUninstallButton.TabIndex = 2;
            this.appServerInstallUninstallButton.Text = "Install";
            this.appServerInstallUninstallButton.UseVisualStyleBackColor = true;
            this.appServerInstallUninstallButton.Click += new System.EventHandler(this.InstallUninstallButton_Click);
            // 
            // appServerLogNameLabel
            // 
            this.appServerLogNameLabel.AutoSize = true;
            this.appServerLogNameLabel.Location = new System.Drawing.Point(14, 21);
            this.appServerLogNameLabel.Name = "appServerLogNameLabel";
            this.appServerLogNameLabel.Size = new System.Drawing.Size(129, 13);
            this.appServerLogNameLabel.TabIndex = 0;
            this.appServerLogNameLabel.Text = "Meldanix Application Server";
            // 
            // appServerCurrentLabel
            // 
            this.appServerCurrentLabel.AutoSize = true;
            this.appServerCurrentLabel.Location = new System.Drawing.Point(206, 21);
            this.appServerCurrentLabel.Name = "appServerCurrentLabel";
            this.appServerCurrentLabel.Size = new System.Drawing.Size(74, 13);
            this.appServerCurrentLabel.TabIndex = 1;
            this.appServerCurrentLabel.Text = "Current Status";
            // 
            // onbaseInstallUninstallButton
            // 
            this.onbaseInstallUninstallButton.AutoSize = true;
            this.onbaseInstallUninstallButton.Location = new System.Drawing.Point(394, 16);
            this.onbaseInstallUninstallButton.Name = "onbaseInstallUninstallButton";
            this.onbaseInstallUninstallButton.Size = new System.Drawing.Size(76, 26);
            this.onbaseInstallUninstallButton.TabIndex = 1;
            this.onbaseInstallUninstallButton.Text = "Install";
            this.onbaseInstallUninstallButton.UseVisualStyleBackColor = true;
            this.onbaseInstallUninstallButton.Click += new System.EventHandler(this.InstallUninstallButton_Click);
            // 
            // onbaseLogNameLabel
            // 
            this.onbaseLogNameLabel.AutoSize = true;
            this.onbaseLogNameLabel.Location = new System.Drawing.Point(14, 23);
            this.onbaseLogNameLabel.Name = "onbaseLogNameLabel";
            this.onbaseLogNameLabel.Size = new System.Drawing.Size(66, 13);
            this.onbaseLogNameLabel.TabIndex = 0;
            this.onbaseLogNameLabel.Text = "OnBase Log";
            // 
            // onbaseCurrentLabel
            // 
            this.onbaseCurrentLabel.AutoSize = true;
            this.onbaseCurrentLabel.Location = new System.Drawing.Point(206, 23);
            this.onbaseCurrentLabel.Name = "onbaseCurrentLabel";
            this.onbaseCurrentLabel.Size = new System.Drawing.Size(74, 13);
            this.onbaseCurrentLabel.TabIndex = 1;
            this.onbaseCurrentLabel.Text = "Current Status";
            // 
            // closeButton
            // 
            this.closeButton.AutoSize = true;
            this.closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.closeButton.Location = new System.Drawing.Point(410, 345);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(75, 25);
            this.closeButton.TabIndex = 3;
            this.closeButton.Text = "Close";
            this.closeButton.UseVisualStyleBackColor = true;
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            // 
            // explanationLabel
            // 
            this.explanationLabel.AutoSize = true;
            this.explanationLabel.Location = new System.Drawing.Point(12, 12);
            this.explanationLabel.MaximumSize = new System.Drawing.Size(500, 0);
            this.explanationLabel.Name = "explanationLabel";
            this.explanationLabel.Size = new System.Drawing.Size(35, 13);
            this.explanationLabel.TabIndex = 4;
            this.explanationLabel.Text = "label1";
            // 
            // onbaseDescriptionLabel
            // 
            this.onbaseDescriptionLabel.AutoSize = true;
            this.onbaseDescriptionLabel.Location = new System.Drawing.Point(14, 46);
            this.onbaseDescriptionLabel.MaximumSize = new System.Drawing.Size(450, 0);
            this.onbaseDescriptionLabel.Name = "onbaseDescriptionLabel";
            this.onbaseDescriptionLabel.Size = new System.Drawing.Size(35, 13);
            this.onbaseDescriptionLabel.TabIndex = 5;
            this.onbaseDescriptionLabel.Text = "label1";
            // 
            // appServerDescriptionLabel
            // 
            this.appServerDescriptionLabel.AutoSize = true;
            this.appServerDescriptionLabel.Location = new System.Drawing.Point(14, 43);
            this.appServerDescriptionLabel.MaximumSize = new System.Drawing.Size(450, 0);
            this.appServerDescriptionLabel.Name = "appServerDescriptionLabel";
            this.appServerDescriptionLabel.Size = new System.Drawing.Size(35, 13);
            this.appServerDescriptionLabel.TabIndex = 7;
            this.appServerDescriptionLabel.Text = "label3";
            // 
            // onbaseGroup
            // 
            this.onbaseGroup.AutoSize = true;
            this.onbaseGroup.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.onbaseGroup.Controls.Add(this.onbaseDescriptionLabel);
            this.onbaseGroup.Controls.Add(this.onbaseInstallUninstallButton);
            this.onbaseGroup.Controls.Add(this.onbaseCurrentLabel);
            this.onbaseGroup.Controls.Add(this.onbaseLogNameLabel);
            this.onbaseGroup.Location = new System.Drawing.Point(15, 59);
            this.onbaseGroup.MinimumSize = new System.Drawing.Size(484, 0);
            this.onbaseGroup.Name = "onbaseGroup";
            this.onbaseGroup.Size = new System.Drawing.Size(484, 75);
            this.onbaseGroup.TabIndex = 8;
            this.onbaseGroup.TabStop = false;
            // 
            // meldanixAppServerGroup
            // 
            this.meldanixAppServerGroup.AutoSize = true;
            this.meldanixAppServerGroup.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.meldanixAppServerGroup.Controls.Add(this.appServerDescriptionLabel);
            this.meldanixAppServerGroup.Controls.Add(this.appServerInstallUninstallButton);
            this.meldanixAppServerGroup.Controls.Add(this.appServerCurrentLabel);
            this.meldanixAppServerGroup.Controls.Add(this.appServerLogNameLabel);
            this.meldanixAppServerGroup.Location = new System.Drawing.Point(15, 140);
            this.meldanixAppServerGroup.MinimumSize = new System.Drawing.Size(484, 0);
            this.meldanixAppServerGroup.Name = "meldanixAppServerGroup";
            this.meldanixAppServerGroup.Size = new System.Drawing.Size(484, 72);
            this.meldanixAppServerGroup.TabIndex = 9;
            this.meldanixAppServerGroup.TabStop = false;
            // 
            // EventLogCreator
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.CancelButton = this.closeButton;
            this.ClientSize = new System.Drawing.Size(517, 387);
            this.Controls.Add(this.explanationLabel);
            this.Controls.Add(this.closeButton);
            this.Controls.Add(this.titleInstallUninstallLabel);
            this.Controls.Add(this.titleCurrentLabel);
            this.Controls.Add(this.titleLogNameLabel);
            this.Controls.Add(this.onbaseGroup);
            this.Controls.Add(this.meldanixAppServerGroup);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EventLogCreator";
            this.Padding = new System.Windows.Forms.Padding(0, 0, 15, 15);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Event Log Creator";
            this.onbaseGroup.ResumeLayout(false);
            this.onbaseGroup.PerformLayout();
            this.meldanixAppServerGroup.ResumeLayout(false);
            this.meldanixAppServerGroup.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        #endregion
    }
}
