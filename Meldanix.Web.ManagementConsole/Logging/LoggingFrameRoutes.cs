using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using Microsoft.Extensions.Logging;

namespace Meldanix.Web.ManagementConsole.Logging
{
    public partial class LoggingFrameRoutes : UserControl
    {
        #region PRIVATE CONSTANTS
        private readonly string[] _logLevels = new string[] { "Trace", "Debug", "Information", "Warning", "Error", "Critical" };
        private readonly string[] _sinkTypes = new string[] { "Console", "Http", "DurableHttp", "Splunk", "File", "EventLog" };
        private readonly string[] _outputFormats = new string[] { "Minimal", "Text", "JSON" };
        private readonly string[] _rollIntervals = new string[] { "Infinite", "Year", "Month", "Day", "Hour", "Minute" };
        private readonly string _defaultSinkType = "Http";
        private readonly string _defaultRouteNameTemplate = "Diagnostics Console ({0})";
        private readonly Color _warningColor = Color.Red;
        private readonly Color tagIncBackgroundColor = Color.FromArgb(210, 250, 210);
        private readonly Color tagExcBackgroundColor = Color.FromArgb(250, 210, 210);
        private const string _outputFormat = "OutputFormat";
        private const string _fileRollInterval = "FileRollInterval";
        private const string _fileRollOnSize = "FileRollOnSize";
        private const string _fileByteLimit = "FileByteLimit";
        private const string _fileCountLimit = "FileCountLimit";
        private const string _defaultRollInterval = "Infinite";
        private const string _defaultFileRetainCount = "31";
        private const string _defaultFileSizeLimit = "1073741824";
        private const string _defaultEventViewerSource = "Meldanix";
        private const string _commonlyUsedProfiles = "asp.net, client, cache, configuration, db, error, file, fulltext, hl7, ihe, ldap, " +
            "locking, logging, mobile.raw, mobile.service, OnBase, report.services, service, scriptexception, timer, trace, tcverbose, tcservices, " +
            "undefined, unity, vbscript, workflow, web.service, warnings, wcf";
        private const string _defaultTestMessage = "This is a test message";
        #endregion

        /// <summary>
        /// Every sink-specific label and editor, so visibility can be switched by membership in one
        /// list.
        /// </summary>
        private List<Control> _childrenSinkControls; // this is to simplify their visibility control
        private Font _routeStandardFont = null;
        private Font _routeErrorFont = null;
        private HashSet<string> _routeNamesWithErrors = new HashSet<string>();

        #region PUBLIC PROPERTIES
        /// <summary>
        /// True while any route name is shared with another route.
        /// </summary>
        public bool ContainsErrors => _routeNamesWithErrors.Count > 0;
        public Action SaveButtonEnabled { get; set; }
        #endregion

        #region PRIVATE CONTROL PROPERTIES
        /// <summary>
        /// Null unless exactly one item is selected, so editing handlers act only in single
        /// selection.
        /// </summary>
        private LoggingRoute SelectedRoute => Routes.SelectedItems.Count == 1 ? (LoggingRoute)Routes.SelectedItems[0].Tag : null;
        private ListViewItem SelectedListViewItem => Routes.SelectedItems.Count == 1 ? Routes.SelectedItems[0] : null;
        #endregion

        public LoggingFrameRoutes( List<LoggingRoute> routes, LoggingProperties properties )
        {
            InitializeComponent();

            SuspendLayout();
            InitRoutesView( routes, properties );
            ResumeLayout();
        }

        #region PUBLIC METHODS

        /// <summary>
        /// Copies the global options into the caller's object; TruncateLogValues is narrowed from
        /// the decimal spinner to int.
        /// </summary>
        public void GetGlobalProperties( LoggingProperties properties )
        {
            properties.EventSource = sourceNameTxb.Text;
            properties.SelfDebug = selfDebugChk.Checked;
            properties.TruncateLogValues = (int)truncateLogValuesNup.Value;
        }

        /// <summary>
        /// Returns the routes in list order, which is ascending by name because the list is sorted.
        /// </summary>
        public List<LoggingRoute> GetRouteConfiguration()
        {
            List<LoggingRoute> cfgRoutes = new List<LoggingRoute>();
            foreach ( ListViewItem listViewItem in Routes.Items )
            {
                cfgRoutes.Add( listViewItem.Tag as LoggingRoute );
            }
            return cfgRoutes;
        }

        #endregion

        #region INIT CONTROLS

        /// <summary>
        /// Order matters: _childrenSinkControls must exist before InitRoutes and handlers use it,
        /// and handlers are registered after values are set so initial values raise no dirty
        /// notifications.
        /// </summary>
        private void InitRoutesView( List<LoggingRoute> routes, LoggingProperties properties )
        {
            _childrenSinkControls = new List<Control>()
            {
                lServerUrl, textServerUrl, lSplunkToken, textSplunkToken, lSplunkHost, textSplunkHost, lSplunkSourceType, textSplunkSourceType, lSplunkSource, textSplunkSource,
                lSplunkIndex, textSplunkIndex, lFilename, textFilename, lFileSize, textFileSize, cbFileRollAtLimit, lFileRetainedCount, nFileRetainedCount, lSource, textSource,
                lOutputFormat, cbOutputFormat, lRollInterval, cbRollInterval
            };
            SetGlobal( properties );
            InitRoutes( routes );
            InitControls();
            RegisterAllEditableControls();
            InitCustomControls();
            TranslateStrings();
            SetToolTips();
        }

        private void SetToolTips()
        {
            SetToolTip( sourceNameLbl, Localize.GetString( "STR_RC_LOG_EVENT_SOURCE_NAME_TOOLTIP" ) );
            SetToolTip( selfDebugChk, Localize.GetString( "STR_RC_SELF_DEBUG_TOOLTIP" ) );
            SetToolTip( truncateLogValuesNup, Localize.GetString( "STR_RC_TRUNCATE_LOG_VALUES_TOOLTIP" ) );
            SetToolTip( gbRouteDefinitions, Localize.GetString( "STR_RC_ROUTES_TOOLTIP" ) );
            SetToolTip( Routes, Localize.GetString( "STR_RC_ROUTES_TOOLTIP" ) );
            SetToolTip( bAdd, Localize.GetString( "STR_RC_ADD_ROUTE_TOOLTIP" ) );
            SetToolTip( bRemove, Localize.GetString( "STR_RC_REMOVE_ROUTE_TOOLTIP" ) );
            SetToolTip( gbRouteDefinition, Localize.GetString( "STR_RC_ROUTE_TOOLTIP" ) );
            SetToolTip( gbSourceDetails, Localize.GetString( "STR_RC_ROUTE_SOURCE_TOOLTIP" ) );
            SetToolTip( lName, Localize.GetString( "STR_RC_ROUTE_NAME_TOOLTIP" ) );
            SetToolTip( textName, Localize.GetString( "STR_RC_ROUTE_NAME_TOOLTIP" ) );
            SetToolTip( lSourceType, Localize.GetString( "STR_RC_ROUTE_SOURCETYPE_TOOLTIP" ) );
            SetToolTip( rbDiagEvent, Localize.GetString( "STR_RC_ROUTE_DIAG_SOURCE_TOOLTIP" ) );
            SetToolTip( rbAuditEvent, Localize.GetString( "STR_RC_ROUTE_AUDIT_SOURCE_TOOLTIP" ) );
            SetToolTip( cbEnableIPMasking, Localize.GetString( "STR_RC_ROUTE_IP_MASKING_TOOLTIP" ) );
            SetToolTip( cbEnabled, Localize.GetString( "STR_RC_ROUTE_ENABLE_TOOLTIP" ) );
            SetToolTip( gbFilteringOptions, Localize.GetString( "STR_RC_ROUTE_FILTER_TOOLTIP" ) );
            SetToolTip( lMinError, Localize.GetString( "STR_RC_ROUTE_MIN_ERROR_TOOLTIP" ) );
            SetToolTip( cbMinError, Localize.GetString( "STR_RC_ROUTE_MIN_ERROR_TOOLTIP" ) );
            SetToolTip( lMaxError, Localize.GetString( "STR_RC_ROUTE_MAX_ERROR_TOOLTIP" ) );
            SetToolTip( cbMaxError, Localize.GetString( "STR_RC_ROUTE_MAX_ERROR_TOOLTIP" ) );
            SetToolTip( lIncProfiles, Localize.GetString( "STR_RC_ROUTE_INC_PROFILES_TOOLTIP" ) );
            SetToolTip( tagIncludeProfiles, Localize.GetString( "STR_RC_ROUTE_INC_PROFILES_TOOLTIP" ) );
            SetToolTip( lExcProfiles, Localize.GetString( "STR_RC_ROUTE_EXC_PROFILES_TOOLTIP" ) );
            SetToolTip( tagExcludedProfiles, Localize.GetString( "STR_RC_ROUTE_EXC_PROFILES_TOOLTIP" ) );
            SetToolTip( gbDestination, Localize.GetString( "STR_RC_ROUTE_DESTINATION_TOOLTIP" ) );
            SetToolTip( lType, Localize.GetString( "STR_RC_ROUTE_SINK_TYPE_TOOLTIP" ) );
            SetToolTip( cbSinkType, Localize.GetString( "STR_RC_ROUTE_SINK_TYPE_TOOLTIP" ) );
            SetToolTip( lServerUrl, Localize.GetString( "STR_RC_ROUTE_SINK_SERVER_URL_TOOLTIP" ) );
            SetToolTip( textServerUrl, Localize.GetString( "STR_RC_ROUTE_SINK_SERVER_URL_TOOLTIP" ) );
            SetToolTip( lSplunkToken, Localize.GetString( "STR_RC_ROUTE_SINK_SPLUNK_TOKEN_TOOLTIP" ) );
            SetToolTip( textSplunkToken, Localize.GetString( "STR_RC_ROUTE_SINK_SPLUNK_TOKEN_TOOLTIP" ) );
            SetToolTip( lSplunkHost, Localize.GetString( "STR_RC_ROUTE_SINK_SPLUNK_HOST_TOOLTIP" ) );
            SetToolTip( textSplunkHost, Localize.GetString( "STR_RC_ROUTE_SINK_SPLUNK_HOST_TOOLTIP" ) );
            SetToolTip( lSplunkSourceType, Localize.GetString( "STR_RC_ROUTE_SINK_SPLUNK_SOURCETYPE_TOOLTIP" ) );
            SetToolTip( textSplunkSourceType, Localize.GetString( "STR_RC_ROUTE_SINK_SPLUNK_SOURCETYPE_TOOLTIP" ) );
            SetToolTip( lSplunkIndex, Localize.GetString( "STR_RC_ROUTE_SINK_SPLUNK_INDEX_TOOLTIP" ) );
            SetToolTip( textSplunkIndex, Localize.GetString( "STR_RC_ROUTE_SINK_SPLUNK_INDEX_TOOLTIP" ) );
            SetToolTip( lSplunkSource, Localize.GetString( "STR_RC_ROUTE_SINK_SPLUNK_SOURCE_TOOLTIP" ) );
            SetToolTip( textSplunkSource, Localize.GetString( "STR_RC_ROUTE_SINK_SPLUNK_SOURCE_TOOLTIP" ) );
            SetToolTip( lFilename, Localize.GetString( "STR_RC_ROUTE_SINK_FILENAME_TOOLTIP" ) );
            SetToolTip( textFilename, Localize.GetString( "STR_RC_ROUTE_SINK_FILENAME_TOOLTIP" ) );
            SetToolTip( lFileSize, Localize.GetString( "STR_RC_ROUTE_SINK_FILE_SIZE_BYTES_TOOLTIP" ) );
            SetToolTip( textFileSize, Localize.GetString( "STR_RC_ROUTE_SINK_FILE_SIZE_BYTES_TOOLTIP" ) );
            SetToolTip( cbFileRollAtLimit, Localize.GetString( "STR_RC_ROUTE_SINK_FILE_ROLL_AT_LIMIT_TOOLTIP" ) );
            SetToolTip( lFileRetainedCount, Localize.GetString( "STR_RC_ROUTE_SINK_FILE_RETAIN_COUNT_TOOLTIP" ) );
            SetToolTip( nFileRetainedCount, Localize.GetString( "STR_RC_ROUTE_SINK_FILE_RETAIN_COUNT_TOOLTIP" ) );
            SetToolTip( lSource, Localize.GetString( "STR_RC_ROUTE_SINK_EVENTLOG_SOURCE_TOOLTIP" ) );
            SetToolTip( textSource, Localize.GetString( "STR_RC_ROUTE_SINK_EVENTLOG_SOURCE_TOOLTIP" ) );
            SetToolTip( lOutputFormat, Localize.GetString( "STR_RC_ROUTE_SINK_OUTPUT_FORMAT_TOOLTIP" ) );
            SetToolTip( cbOutputFormat, Localize.GetString( "STR_RC_ROUTE_SINK_OUTPUT_FORMAT_TOOLTIP" ) );
            SetToolTip( lRollInterval, Localize.GetString( "STR_RC_ROUTE_SINK_ROLL_INTERVAL_TOOLTIP" ) );
            SetToolTip( cbRollInterval, Localize.GetString( "STR_RC_ROUTE_SINK_ROLL_INTERVAL_TOOLTIP" ) );
        }

        /// <summary>
        /// A separate ToolTip component is created per control and not added to components.
        /// </summary>
        private static void SetToolTip( Control control, string text )
        {
            ToolTip toolTip = new ToolTip();
            toolTip.SetToolTip( control, text );
        }


        private void TranslateStrings()
        {
            gbGlobal.Text = Localize.GetString( "STR_RC_GLOBAL_LOGGING" );
            sourceNameLbl.Text = Localize.GetString( "STR_RC_LOG_EVENT_SOURCE_NAME" );
            selfDebugChk.Text = Localize.GetString( "STR_RC_SELF_DEBUG" );
            truncateLogValuesLbl.Text = Localize.GetString( "STR_RC_TRUNCATE_LOG_VALUES" );

            gbRouteDefinitions.Text = Localize.GetString( "STR_RC_ROUTE_DEFINITIONS" );
            Routes.Columns[0].Text = Localize.GetString( "STR_RC_ROUTE_NAME" );
            bAdd.Text = Localize.GetString( "STR_RC_ADD" );
            bRemove.Text = Localize.GetString( "STR_RC_REMOVE" );

            gbRouteDefinition.Text = Localize.GetString( "STR_RC_ROUTE_DEFINITION" );
            lRouteDescription.Text = Localize.GetString( "STR_RC_ROUTE_DESCRIPTION" );

            gbSourceDetails.Text = Localize.GetString( "STR_RC_ROUTE_SOURCE_DETAILS" );
            lName.Text = Localize.GetString( "STR_RC_NAME" );
            lSourceType.Text = Localize.GetString( "STR_RC_SOURCE" );
            rbDiagEvent.Text = Localize.GetString( "STR_RC_DIAGNOSTICS_EVENTS" );
            rbAuditEvent.Text = Localize.GetString( "STR_RC_AUDIT_EVENTS" );
            cbEnableIPMasking.Text = Localize.GetString( "STR_RC_ENABLE_IP_MASKING" );
            cbEnabled.Text = Localize.GetString( "STR_RC_ENABLE_ROUTE" );

            gbFilteringOptions.Text = Localize.GetString( "STR_RC_ROUTE_FILTER_OPTIONS" );
            lMinError.Text = Localize.GetString( "STR_RC_ROUTE_MIN_ERROR" );
            lMaxError.Text = Localize.GetString( "STR_RC_ROUTE_MAX_ERROR" );
            lIncProfiles.Text = Localize.GetString( "STR_RC_ROUTE_INCLUDED_PROFILES" );
            lExcProfiles.Text = Localize.GetString( "STR_RC_ROUTE_EXCLUDED_PROFILES" );

            gbDestination.Text = Localize.GetString( "STR_RC_ROUTE_DESTINATION" );
            lType.Text = Localize.GetString( "STR_RC_ROUTE_SINK_TYPE" );
            lServerUrl.Text = Localize.GetString( "STR_RC_ROUTE_SINK_SERVER_URL" );
            lSplunkToken.Text = Localize.GetString( "STR_RC_ROUTE_SINK_SPLUNK_TOKEN" );
            lSplunkHost.Text = Localize.GetString( "STR_RC_ROUTE_SINK_SPLUNK_HOST" );
            lSplunkSourceType.Text = Localize.GetString( "STR_RC_ROUTE_SINK_SPLUNK_SOURCETYPE" );
            lSplunkIndex.Text = Localize.GetString( "STR_RC_ROUTE_SINK_SPLUNK_INDEX" );
            lSplunkSource.Text = Localize.GetString( "STR_RC_ROUTE_SINK_SPLUNK_SOURCE" );
            lFilename.Text = Localize.GetString( "STR_RC_ROUTE_SINK_FILE_FILENAME" );
            lFileSize.Text = Localize.GetString( "STR_RC_ROUTE_SINK_FILE_SIZE" );
            cbFileRollAtLimit.Text = Localize.GetString( "STR_RC_ROUTE_SINK_FILE_ROLL_AT_LIMIT" );
            lFileRetainedCount.Text = Localize.GetString( "STR_RC_ROUTE_SINK_FILE_RETAIN_COUNT" );
            lSource.Text = Localize.GetString( "STR_RC_ROUTE_SINK_EVENTLOG_SOURCE" );
            lOutputFormat.Text = Localize.GetString( "STR_RC_ROUTE_SINK_OUTPUT_FORMAT" );
            lRollInterval.Text = Localize.GetString( "STR_RC_ROUTE_SINK_FILE_ROLL_INTERVAL" );
        }

        private void InitControls()
        {
            cbEnabled.Checked = true; // Currently not used.
            cbEnabled.Visible = false; // Visually hide the option to enable disable route.

            // When checkbox checked, enable child connects
            cbEnabled.CheckedChanged += ( o, args ) =>
            {
                EnableChildControls( true, cbEnabled.Checked );
            };

            cbMinError.Items.AddRange( _logLevels );
            cbMaxError.Items.AddRange( _logLevels );

            // Keep these hidden for the moment until we decide if we go with raw keyvalue pairs to edit or leave room for enhanced tag control.
            textIncludeProfiles.Visible = false;
            textExcludeProfiles.Visible = false;

            cbSinkType.Items.AddRange( _sinkTypes );
            // FindString does a prefix match, so "Http" finds the Http item rather than
            // DurableHttp because Http comes first in the list.
            cbSinkType.SelectedIndex = cbSinkType.FindString( _defaultSinkType );
            cbOutputFormat.Items.AddRange( _outputFormats );
            cbOutputFormat.SelectedIndex = 0;
            cbRollInterval.Items.AddRange( _rollIntervals );
            cbRollInterval.SelectedIndex = cbRollInterval.FindString( _defaultRollInterval );
        }

        private void UpdateKeyNamesInRoutes( List<LoggingRoute> routes )
        {
            foreach ( LoggingRoute route in routes )
            {
                // Pairs is copied before iterating because keys are written and removed inside the
                // loop, which would otherwise invalidate the enumerator.
                foreach ( KeyValuePair<string, string> kvp in route.Pairs.ToList() ) // ToList is used to copy the list, so it can be modified in the foreach
                {
                    bool keyRemove = false;
                    // Special case for these keys, as they need to be distributed seperately to different keys.
                    if ( string.Equals( kvp.Key, "write-to:File.rollOnFileSizeLimit", StringComparison.OrdinalIgnoreCase ) )
                    {
                        route.Pairs[_fileRollOnSize] = kvp.Value;
                        keyRemove = true;
                    }
                    else if ( string.Equals( kvp.Key, "write-to:File.fileSizeLimitBytes", StringComparison.OrdinalIgnoreCase ) )
                    {
                        route.Pairs[_fileByteLimit] = kvp.Value;
                        keyRemove = true;
                    }
                    else if ( string.Equals( kvp.Key, "write-to:File.retainedFileCountLimit", StringComparison.OrdinalIgnoreCase ) )
                    {
                        route.Pairs[_fileCountLimit] = kvp.Value;
                        keyRemove = true;
                    }

                    if ( keyRemove )
                    {
                        route.Pairs.Remove( kvp.Key ); // Remove the key so we no longer see it in the UI
                        // Migrated keys exist only in memory until saved, so the host is told the
                        // configuration has changed.
                        SaveButtonEnabled?.Invoke(); // Need to resave the config file to keep the keynames updated.
                    }
                }
            }
        }

        private void InitRoutes( List<LoggingRoute> routes )
        {
            Routes.Sorting = SortOrder.Ascending;
            // Populate Route List
            foreach ( LoggingRoute route in routes )
            {
                ListViewItem lvi = new ListViewItem( route.Name ) { Tag = route };
                Routes.Items.Add( lvi );
            }

            Routes.SelectedIndexChanged += ( sender, args ) => 
            {
                // Selecting a new item in a ListView raises SelectedIndexChanged twice, once for
                // the deselect and once for the select, so the route is loaded only after the last
                // of them.
                ExecuteOnceOnLastEvent( () => SetRoute( SelectedRoute ) );
            };


            Routes.KeyDown += ( s, e ) =>
            {
                if( Keys.Delete == e.KeyCode )
                {
                    // SelectedItems reflects removals as they happen; the error set is pruned
                    // afterwards.
                    foreach( ListViewItem lvi in Routes.SelectedItems )
                    {
                        lvi.Remove();
                    }
                    RebuildRouteErrorNames();
                    IndicateRoutesWithErrors();
                    SaveButtonEnabled?.Invoke();
                }
            };

            //Need to defere the setting of the control state until all of the controls are loaded
            Load += ( sender, args ) =>
            {
                // Migrates route key-names to new names, which is required when Console Updater is run for the floor.
                UpdateKeyNamesInRoutes( routes );

                if ( Routes.Items.Count > 0 )
                {
                    // Selecting the first item raises SelectedIndexChanged, which loads that route
                    // into the editor through the deferred handler above.
                    Routes.Items[0].Selected = true; // Force Selected Index Changed event on load.
                }
                else
                {
                    // If no routers, make sure everything is unselected
                    SetRoute( null );
                    UpdateSinkChildrenControls( null ); // For when there are no routes and the control length needs to change
                }
            };

            // Option to send individual route test messages.
            Routes.MouseClick += RoutesOnMouseClick;

            // Initialize route names with errors list and indicate items that have error names.
            InitRouteErrorNames();
            IndicateRoutesWithErrors();
        }

        private void RoutesOnMouseClick( object sender, MouseEventArgs args )
        {
            if ( args.Button == MouseButtons.Right )
            {
                // You can't just compare args.Location to the FocusedItem.Position due to the fact that a large part of the item
                // may be out of view. Use FocusedItem.Bounds.Contains() instead.
                if ( Routes.FocusedItem != null && Routes.FocusedItem.Bounds.Contains( args.Location ) )
                {
                    ContextMenu m = new ContextMenu();

                    m.MenuItems.Add( Localize.GetString( "STR_RC_SEND_TEST_MESSAGE" ), ( s, e ) =>
                    {
                        // The test message goes to every selected route, not just the one under
                        // the pointer.
                        foreach ( ListViewItem lvi in Routes.SelectedItems )
                        {
                            SentTestMessage( lvi.Tag as LoggingRoute );
                        }
                    } );
                    m.Show( Routes, args.Location );
                }
            }
        }

        /// <summary>
        /// Builds a temporary route from the stored pairs and sends one test message for each log
        /// level the route accepts; any failure is reported in a message box.
        /// </summary>
        private void SentTestMessage( LoggingRoute loggingRoute )
        {
            try
            {
                var routeOptions = Meldanix.Logging.Routing.RouteParsingUtils.ParseConfig( loggingRoute.Pairs );

                // The route is disposed after the loop so any buffered sink is released when
                // testing ends.
                using ( var testRoute = new Meldanix.Logging.Route( loggingRoute.Name, routeOptions ) )
                {
                    // Enum.GetValues includes LogLevel.None as well as the six real levels; it is
                    // sent only if the route reports it enabled.
                    foreach ( var level in ( LogLevel[] ) Enum.GetValues( typeof( LogLevel ) ) )
                    {
                        if ( Meldanix.Logging.RouteExtensions.IsLevelEnabled( testRoute, level ) )
                        {
                            SendTestMessage( level, testRoute );
                        }
                    }
                }
            }
            catch ( Exception exc )
            {
                MessageBox.Show( exc.Message, Localize.GetString( "STR_RC_ERROR_LOGGING" ), MessageBoxButtons.OK, MessageBoxIcon.Error );
            }
        }

        /// <summary>
        /// The source IP is the first address DNS returns for the local host name.
        /// </summary>
        private static void SendTestMessage( LogLevel level, Meldanix.Logging.Route testRoute )
        {
            Meldanix.Logging.MessageObject message = new Meldanix.Logging.MessageObject( level, "logging", _defaultTestMessage )
            {
                SourceIP = Dns.GetHostAddresses( Dns.GetHostName() ).FirstOrDefault().ToString()
            };

            testRoute.Log( level, message );
        }

        private void InitCustomControls()
        {
            BackColor = SystemColors.ControlLight;
            splitContainer.Panel1.BackColor = SystemColors.ControlLightLight;
            splitContainer.Panel2.BackColor = SystemColors.ControlLightLight;

            // Custom control to make big error box around route name if name field is in error state.
            // Can not use implicit control border to do this, as we need it around two controls to hilight label and textbox.
            pErrorBox.Paint += ( o, e ) =>
            {
                if ( _routeNamesWithErrors.Count > 0 && _routeNamesWithErrors.Contains( textName.Text ) )
                {
                    ControlPaint.DrawBorder( e.Graphics, pErrorBox.ClientRectangle, _warningColor, ButtonBorderStyle.Solid );
                }
            };

            cbMinError.DrawMode = DrawMode.OwnerDrawFixed;
            cbMinError.DrawItem += ( sender, args ) => MinMaxDrawItem( (ComboBox)sender, args, cbMaxError, false );
            cbMaxError.DrawMode = DrawMode.OwnerDrawFixed;
            cbMaxError.DrawItem += ( sender, args ) => MinMaxDrawItem( (ComboBox)sender, args, cbMinError, true );

            tagIncludeProfiles.TagBackgroundColor = tagIncBackgroundColor;
            tagExcludedProfiles.TagBackgroundColor = tagExcBackgroundColor;

            // Trick to stop fliker when updating these controls.
            DoubleBuffered = true;
        }

        /// <summary>
        /// Incremented for each posted call; only the callback carrying the latest value runs.
        /// </summary>
        private int _skipConsecutiveCalls = 0;
        // Used to prevent expensive calls to added to the message queue. 
        // Recommended when UI handler takes a while, and you don't want a queue of calls to back up.
        // Currently used on the route selected on view.
        private void ExecuteOnceOnLastEvent( Action methodCall )
        {
            // Each call posts to the UI message queue tagged with a fresh counter value; when a
            // posted callback runs it only proceeds if no newer call has been posted since, so a
            // burst of selection events runs the handler once, for the last one.
            SynchronizationContext current = SynchronizationContext.Current;
            // The posted state is boxed as an int, which is why the comparison casts it back; the
            // counter is only touched on the UI thread, so it needs no locking.
            current.Post( s => 
            {
                if ( (int)s == _skipConsecutiveCalls )
                {
                    methodCall();
                }
            }, ++_skipConsecutiveCalls );
        }

        #endregion

        private void SetGlobal( LoggingProperties properties )
        {
            sourceNameTxb.Text = properties.EventSource;
            selfDebugChk.Checked = properties.SelfDebug;
            truncateLogValuesNup.Value = properties.TruncateLogValues;
        }

        /// <summary>
        /// A null route clears the profile tag boxes and disables the editor; the other fields keep
        /// their last values.
        /// </summary>
        private void SetRoute( LoggingRoute route )
        {
            layoutMain.SuspendLayout();
            layoutDestination.SuspendLayout();
            if ( route == null )
            {
                tagIncludeProfiles.Height = tagIncludeProfiles.MinimumSize.Height;
                tagExcludedProfiles.Height = tagExcludedProfiles.MinimumSize.Height;

                tagIncludeProfiles.Text = string.Empty;
                tagExcludedProfiles.Text = string.Empty;

                // With several items selected the Remove button stays enabled while the form
                // itself is disabled.
                EnableChildControls( Routes.SelectedItems.Count > 0, false );
            }
            else
            {
                textName.Text = route.Name;

                // Update RadioButton for Diag or Audit events.
                rbDiagEvent.Checked = route.Source == LoggingRoute.SourceType.Diagnostics;
                rbAuditEvent.Checked = route.Source == LoggingRoute.SourceType.Audit;

                // Masking is on unless the route explicitly sets DisableIPAddressMasking to true.
                cbEnableIPMasking.Checked = !IsRouteSettingEnabled( route, "DisableIPAddressMasking" );
                EnableChildControls( true, cbEnabled.Checked );

                // Set filtering values
                SetRouteLogLevel( cbMinError, route, "minimum-level", "Information" );
                SetRouteLogLevel( cbMaxError, route, "maximum-level", "Critical" );
                textIncludeProfiles.Text = GetRouteSettingOrDefault( route, "include-profiles" );
                textExcludeProfiles.Text = GetRouteSettingOrDefault( route, "exclude-profiles" );
                tagIncludeProfiles.Text = textIncludeProfiles.Text;
                tagExcludedProfiles.Text = textExcludeProfiles.Text;

                // Set sink controls
                SetSinkType( route );
            }

            layoutMain.ResumeLayout(); 
            layoutDestination.ResumeLayout();
        }

        /// <summary>
        /// Include wins when both hold text, since it is tested first.
        /// </summary>
        private void EnableProfileFilteringControls()
        {
            // This one should disable its peer and enable its peer should the text change.
            if ( textIncludeProfiles.Text.Length > 0 )
            {
                textExcludeProfiles.Enabled = false;
                tagExcludedProfiles.Enabled = false;
                textIncludeProfiles.Enabled = true;
                tagIncludeProfiles.Enabled = true;
            }
            // This one should disable its peer and enable its peer should the text change.
            else if ( textExcludeProfiles.Text.Length > 0 )
            {
                textIncludeProfiles.Enabled = false;
                tagIncludeProfiles.Enabled = false;
                textExcludeProfiles.Enabled = true;
                tagExcludedProfiles.Enabled = true;
            }
            // Neither have data so they are both enabled.
            else
            {
                textIncludeProfiles.Enabled = true;
                tagIncludeProfiles.Enabled = true;
                textExcludeProfiles.Enabled = true;
                tagExcludedProfiles.Enabled = true;
            }
        }

        /// <summary>
        /// A missing or unknown level in the route falls back to the given default, for example
        /// Information for the minimum.
        /// </summary>
        private void SetRouteLogLevel( ComboBox cb, LoggingRoute route, string key, string defaultLevel )
        {
            string logLevel = GetRouteSettingOrDefault( route, key ); // Get the log-level for the corresponding key in the route

            int idx = cb.Items.IndexOf( logLevel ); // Get the idx that corresponds to the log-level
            if ( idx < 0 )
            {
                idx = cb.Items.IndexOf( defaultLevel );
            }

            cb.SelectedIndex = idx;
        }

        /// <summary>
        /// Called when the user picks a different sink type: the previous sink's keys are removed
        /// from the route, and the new sink's keys are rebuilt from the current control values.
        /// </summary>
        private void LoadCachedRouteSettings( LoggingRoute route )
        {
            // The current sink is read from the route before removal, since afterwards the route
            // no longer names it.
            string previousSinkType = GetFirstSinkType( route );

            // Remove previous sink and its settings
            RemoveSinkFromRoute( route, previousSinkType );

            // Clear out option elements back to default values, Load from cache if we can, so different sinks can have their last selected settings when switching types 
            nFileRetainedCount.Text = _defaultFileRetainCount;
            cbRollInterval.SelectedText = _defaultRollInterval;
            textSource.Text = _defaultEventViewerSource;

            // Add new values
            string sinkType = cbSinkType.SelectedItem.ToString();

            // The output format resets only when the type actually changes; Console defaults to
            // Minimal, every other sink to JSON.
            if ( !string.Equals( previousSinkType, sinkType, StringComparison.OrdinalIgnoreCase ) )
            {
                bool isConsole = string.Equals( sinkType, "Console", StringComparison.OrdinalIgnoreCase );
                cbOutputFormat.SelectedIndex = cbOutputFormat.FindString( isConsole ? "Minimal" : "JSON" );
            }

            // Update the corresponding values for the sink type
            AddSinkToRouteFromControls( sinkType );
        }

        /// <summary>
        /// Writes the keys belonging to one sink type from the visible controls; an unknown type
        /// gets its key with an empty value.
        /// </summary>
        private void AddSinkToRouteFromControls( string sinkType )
        {
            if ( sinkType == "Console" )
            {
                SetSelectedRouteKeyPair( sinkType, string.Empty ); // Add Console to route key-pair
                // Console carries only an output format besides its own key.
                SetSelectedRouteKeyPair( _outputFormat, cbOutputFormat.Text );
            }
            else if ( sinkType == "File" )
            {
                SetSelectedRouteKeyPair( sinkType, textFilename.Text ); // Add File to route key-pair
                SetSelectedRouteKeyPair( _fileRollOnSize, cbFileRollAtLimit.Checked.ToString() );
                SetSelectedRouteKeyPair( _fileRollInterval, cbRollInterval.Text );
                SetSelectedRouteKeyPair( _fileByteLimit, textFileSize.Text );
                SetSelectedRouteKeyPair( _fileCountLimit, nFileRetainedCount.Text );
                SetSelectedRouteKeyPair( _outputFormat, cbOutputFormat.Text );
            }
            else if ( sinkType == "Http" || sinkType == "DurableHttp" )
            {
                // Add Http/DurableHttp to route key-pair
                SetSelectedRouteKeyPair( sinkType, textServerUrl.Text );
            }
            else if ( sinkType == "Splunk" )
            {
                // Assumes we are adding Splunk and variables
                SetSelectedRouteKeyPair( sinkType, textServerUrl.Text );
                SetSelectedRouteKeyPair( "SplunkToken", textSplunkToken.Text );
                SetSelectedRouteKeyPair( "SplunkHost", textSplunkHost.Text );
                SetSelectedRouteKeyPair( "SplunkSourceType", textSplunkSourceType.Text );
                SetSelectedRouteKeyPair( "SplunkIndex", textSplunkIndex.Text );
                SetSelectedRouteKeyPair( "SplunkSource", textSplunkSource.Text );
            }
            else if ( sinkType == "EventLog" )
            {
                // Add EventLog to route key-pair
                SetSelectedRouteKeyPair( sinkType, textSource.Text );
            }
            else
            {
                SetSelectedRouteKeyPair( sinkType, string.Empty );
            }
        }

        // Remove cached sink from route
        private static void RemoveSinkFromRoute( LoggingRoute route, string sinkType )
        {
            route.Pairs.Remove( sinkType ); // remove sink key-pair. We should always remove and we shouldn't be here if they are empty.
            if ( sinkType == "Console" )
            {
                route.Pairs.Remove( _outputFormat );
            }
            else if ( sinkType == "File" )
            {
                route.Pairs.Remove( _fileCountLimit );
                route.Pairs.Remove( _fileByteLimit );
                route.Pairs.Remove( _fileRollOnSize );
                route.Pairs.Remove( _fileRollInterval );
                route.Pairs.Remove( _outputFormat );
            }
            else if ( sinkType == "Splunk" )
            {
                route.Pairs.Remove( "SplunkHost" );
                route.Pairs.Remove( "SplunkToken" ); // Remove Splunk variables from route key-pair
                route.Pairs.Remove( "SplunkSourceType" );
                route.Pairs.Remove( "SplunkSource" );
                route.Pairs.Remove( "SplunkIndex" );
            }
        }

        // This sets the Sink types.
        private void SetSinkType( LoggingRoute route )
        {
            string sinkType = GetFirstSinkType( route ); // Get the first sink type we find in the sink list, i.e. Splunk, Http, Etc...
            int idx = cbSinkType.Items.IndexOf( sinkType );
            // GetFirstSinkType will return an empty string if there are no sink types on the route, and that's okay.
            if ( idx < 0 )
            {
                idx = cbSinkType.Items.IndexOf( _defaultSinkType );
            }
            cbSinkType.SelectedIndex = idx; // IdxSelectionChanged event will select this index, so we get that for free by setting it.

            // Option to show or hid various routes based on route selections.
            // Fire this event when the cbSinkType.IndexChange event are set, it changes the visual elements on the form.
            UpdateSinkChildrenControls( route );
        }

        /// <summary>
        /// Sinks are checked in _sinkTypes order and the first match wins, so a route holding both
        /// Console and File keys shows as Console.
        /// </summary>
        private string GetFirstSinkType( LoggingRoute route )
        {
            string sinkType = string.Empty;
            // Find new Sink we are using already and add its settings
            if ( route != null ) // This will be null on load, so we need to find out which route is in use.
            {
                foreach ( string sink in _sinkTypes )
                {
                    if ( route.Pairs.ContainsKey( sink ) )
                    {
                        sinkType = sink;
                        break;
                    }
                }
            }
            return sinkType;
        }

        // Update sink sub controls for the route that is currently selected.
        private void UpdateSinkChildrenControls( LoggingRoute route )
        {
            layoutDestination.SuspendLayout();
            // With nothing selected the Http layout is shown, matching the default sink type.
            string selectedItem = cbSinkType.SelectedItem?.ToString() ?? _defaultSinkType;
            List<Control> visibleControls = new List<Control>();
            // Add Sink specific options dynamically
            if ( selectedItem == "Http" || selectedItem == "DurableHttp" )
            {
                visibleControls.AddRange( new Control[] { lServerUrl, textServerUrl } );
                textServerUrl.Text = GetRouteSettingOrDefault( route, selectedItem );
            }
            else if ( selectedItem == "Console" )
            {
                visibleControls.AddRange( new Control[] { lOutputFormat, cbOutputFormat } );
                cbOutputFormat.SelectedIndex = cbOutputFormat.FindString( GetRouteSettingOrDefault( route, _outputFormat ) );
            }
            else if ( selectedItem == "File" )
            {
                visibleControls.AddRange( new Control[] { lFilename, textFilename, lFileSize, textFileSize, cbFileRollAtLimit, lFileRetainedCount, nFileRetainedCount, lRollInterval, cbRollInterval, lOutputFormat, cbOutputFormat } );
                textFilename.Text = GetRouteSettingOrDefault( route, "File" );
                textFileSize.Text = GetRouteSettingOrDefault( route, _fileByteLimit, _defaultFileSizeLimit );
                cbFileRollAtLimit.Checked = IsRouteSettingEnabled( route, _fileRollOnSize );
                nFileRetainedCount.Text = GetRouteSettingOrDefault( route, _fileCountLimit, _defaultFileRetainCount );
                cbRollInterval.SelectedIndex = cbRollInterval.FindString( GetRouteSettingOrDefault( route, _fileRollInterval, _defaultRollInterval ) );
                nFileRetainedCount.Enabled = ShouldEnableFileRetainedCount();
                cbOutputFormat.SelectedIndex = cbOutputFormat.FindString( GetRouteSettingOrDefault( route, _outputFormat ) );
            }
            else if ( selectedItem == "Splunk" )
            {
                visibleControls.AddRange( new Control[] { lServerUrl, textServerUrl, lSplunkToken, textSplunkToken, lSplunkHost, textSplunkHost, lSplunkSourceType, textSplunkSourceType, lSplunkSource, textSplunkSource, lSplunkIndex, textSplunkIndex } );
                textServerUrl.Text = GetRouteSettingOrDefault( route, selectedItem );
                textSplunkToken.Text = GetRouteSettingOrDefault( route, "SplunkToken" );
                textSplunkHost.Text = GetRouteSettingOrDefault( route, "SplunkHost" );
                textSplunkSource.Text = GetRouteSettingOrDefault( route, "SplunkSource" );
                textSplunkSourceType.Text = GetRouteSettingOrDefault( route, "SplunkSourceType" );
                textSplunkIndex.Text = GetRouteSettingOrDefault( route, "SplunkIndex" );
            }
            else if ( selectedItem == "EventLog" )
            {
                visibleControls.AddRange( new Control[] { lSource, textSource } );
                textSource.Text = GetRouteSettingOrDefault( route, "EventLog", _defaultEventViewerSource );
            }
            // Every sink control not listed for the selected type is hidden, so each branch must
            // name all of its own controls.
            _childrenSinkControls.ForEach( c => c.Visible = visibleControls.Contains( c ) );

            layoutDestination.ResumeLayout();
        }

        /// <summary>
        /// enableExtended governs filtering and destination, which follow the hidden Enabled
        /// checkbox; enabled governs the rest.
        /// </summary>
        private void EnableChildControls( bool enabled, bool enableExtended = false )
        {
            pErrorBox.Invalidate(); // This needed to remove the box in the Windows version

            bRemove.Enabled = enabled;
            // The editor shows one route at a time, so with several items selected everything is
            // disabled while Remove stays available.
            if ( Routes.SelectedItems.Count > 1 )
            {
                enabled = false; // Disable form if multiple items selected.
                enableExtended = false;
            }

            gbDestination.Enabled = enabled;
            lRouteDescription.Enabled = enabled;
            gbSourceDetails.Enabled = enabled;
            gbFilteringOptions.Enabled = enableExtended;
            gbDestination.Enabled = enableExtended;
        }

        #region EDITABLE CONTROLS

        private void RegisterAllEditableControls()
        {
            bAdd.Click += ( s, a ) => { SaveButtonEnabled?.Invoke(); };
            bRemove.Click += ( s, a ) => { SaveButtonEnabled?.Invoke(); };

            RegisterGlobalControls();
            RegisterGeneralControls();
            RegisterFilterControls();
            RegisterSinkSpecificControls();
        }

        private void RegisterGlobalControls()
        {
            sourceNameTxb.TextChanged += ( s, a ) => { SaveButtonEnabled?.Invoke(); };
            selfDebugChk.CheckedChanged += ( s, a ) => { SaveButtonEnabled?.Invoke(); };
            truncateLogValuesNup.ValueChanged += ( s, a ) => { SaveButtonEnabled?.Invoke(); };
        }

        private void RegisterGeneralControls()
        {

            //Must use a textChange event as key-up catches the copy paste in a context menu
            textName.TextChanged += ( s, a ) => OnNameTextChanged( s );

            // The route stores the inverse flag, so a checked box means the key holds "False".
            cbEnableIPMasking.CheckedChanged += ( s, a ) => OnChanged( s, "DisableIPAddressMasking", !cbEnableIPMasking.Checked );

            // Focus gating ignores the CheckedChanged raised when SetRoute sets the radio buttons
            // programmatically.
            rbDiagEvent.CheckedChanged += ( s, a ) =>
            {
                if ( rbDiagEvent.Focused )
                {
                    SelectedRoute.Source = rbDiagEvent.Checked ? LoggingRoute.SourceType.Diagnostics : LoggingRoute.SourceType.Audit;
                    SaveButtonEnabled?.Invoke();
                }
            };

            rbAuditEvent.CheckedChanged += ( s, a ) =>
            {
                if ( rbAuditEvent.Focused )
                {
                    SelectedRoute.Source = rbAuditEvent.Checked ? LoggingRoute.SourceType.Audit : LoggingRoute.SourceType.Diagnostics;
                    SaveButtonEnabled?.Invoke();
                }
            };
        }

        private void RegisterFilterControls()
        {
            cbMinError.SelectionChangeCommitted += ( s, a ) =>
            {
                // Keeps minimum at or below maximum; choosing Error as minimum while maximum is
                // Warning moves maximum to Error too.
                if ( cbMinError.SelectedIndex > cbMaxError.SelectedIndex ) // Raise the maximum so it is never below the minimum
                {
                    cbMaxError.SelectedIndex = cbMinError.SelectedIndex;
                }
                // Both levels are written because the other combo box may just have been moved.
                SetSelectedRouteKeyPair( "minimum-level", cbMinError.SelectedItem.ToString() );
                SetSelectedRouteKeyPair( "maximum-level", cbMaxError.SelectedItem.ToString() );
                SaveButtonEnabled?.Invoke();
            };

            cbMaxError.SelectionChangeCommitted += ( s, a ) =>
            {
                // Symmetric to the minimum handler: lowering maximum below minimum drags minimum
                // down with it.
                if ( cbMaxError.SelectedIndex < cbMinError.SelectedIndex ) // We know we want to reset the value
                {
                    cbMinError.SelectedIndex = cbMaxError.SelectedIndex; // This selection commited event will run for cbMinError after this event if a change is necessary.
                }
                SetSelectedRouteKeyPair( "minimum-level", cbMinError.SelectedItem.ToString() );
                SetSelectedRouteKeyPair( "maximum-level", cbMaxError.SelectedItem.ToString() );
                SaveButtonEnabled?.Invoke();
            };

            textIncludeProfiles.TextChanged += ( s, a ) =>
            {
                // The hidden text box and the tag box mirror each other; the copy only happens for
                // a user edit, which stops the two handlers bouncing changes back and forth.
                if ( OnChanged( s, "include-profiles", textIncludeProfiles.Text ) ) // If we updated the route, update tag
                {
                    tagIncludeProfiles.Text = textIncludeProfiles.Text;
                }
                // Only one of include or exclude profiles may be edited at a time; the one holding
                // text disables its peer.
                EnableProfileFilteringControls();
            };

            textExcludeProfiles.TextChanged += ( s, a ) =>
            {
                if ( OnChanged( s, "exclude-profiles", textExcludeProfiles.Text ) ) // If we updated the route, update tag
                {
                    tagExcludedProfiles.Text = textExcludeProfiles.Text;
                }
                EnableProfileFilteringControls();
            };

            tagIncludeProfiles.SetAutoComplete( _commonlyUsedProfiles );
            tagExcludedProfiles.SetAutoComplete( _commonlyUsedProfiles );

            tagIncludeProfiles.TextChanged += ( s, a ) =>
            {
                if ( OnTagChanged( tagIncludeProfiles, "include-profiles", tagIncludeProfiles.Text ) ) // If we updated the route, update textbox
                {
                    textIncludeProfiles.Text = tagIncludeProfiles.Text;
                }
            };

            tagExcludedProfiles.TextChanged += ( s, a ) =>
            {
                if ( OnTagChanged( tagExcludedProfiles, "exclude-profiles", tagExcludedProfiles.Text ) ) // If we updated the route, update textbox
                {
                    textExcludeProfiles.Text = tagExcludedProfiles.Text;
                }
            };
        }

        private void RegisterSinkSpecificControls()
        {
            // SelectionChangeCommitted fires only for user choices, unlike SelectedIndexChanged,
            // so loading a route's sink does not rewrite its keys.
            cbSinkType.SelectionChangeCommitted += ( s, a ) =>
            {
                // Handles changing sink types, saving the last route.
                LoadCachedRouteSettings( SelectedRoute );
                UpdateSinkChildrenControls( SelectedRoute );
                SaveButtonEnabled?.Invoke();
            };
            
            // The server URL is stored under the current sink type, so the same box feeds Http,
            // DurableHttp or Splunk.
            textServerUrl.TextChanged += ( s, a ) => OnChanged( s, cbSinkType.SelectedItem.ToString(), textServerUrl.Text );
            textSplunkToken.TextChanged += ( s, a ) => OnChanged( s, "SplunkToken", textSplunkToken.Text );
            textSplunkHost.TextChanged += ( s, a ) => OnChanged( s, "SplunkHost", textSplunkHost.Text );
            textSplunkSourceType.TextChanged += ( s, a ) => OnChanged( s, "SplunkSourceType", textSplunkSourceType.Text );
            textSplunkSource.TextChanged += ( s, a ) => OnChanged( s, "SplunkSource", textSplunkSource.Text );
            textSplunkIndex.TextChanged += ( s, a ) => OnChanged( s, "SplunkIndex", textSplunkIndex.Text );

            textFilename.TextChanged += ( s, a ) => OnChanged( s, "File", textFilename.Text );

            // Filter the character to sanitize filesize
            textFileSize.KeyPress += AcceptOnlyDigits;
            // KeyPress filtering does not catch pasted text, so anything not parsable as a long is
            // cleared here; an empty box removes the key through DefaultWhenBlank.
            textFileSize.TextChanged += ( s, a ) => 
            {
                // Only allow integer values with KB, MB, GB scalars
                if ( string.IsNullOrEmpty( textFileSize.Text ) || long.TryParse( textFileSize.Text, out _ ) )
                {
                    OnChanged( s, _fileByteLimit, textFileSize.Text );
                }
                else textFileSize.Text = "";
            };

            cbFileRollAtLimit.CheckedChanged += ( s, a ) =>
            {
                OnChanged( s, _fileRollOnSize, cbFileRollAtLimit.Checked );
                nFileRetainedCount.Enabled = ShouldEnableFileRetainedCount();
            };

            nFileRetainedCount.TextChanged += ( s, a ) => OnChanged( s, _fileCountLimit, nFileRetainedCount.Text );

            cbRollInterval.SelectedIndexChanged += ( s, a ) =>
            {
                OnChanged( s, _fileRollInterval, cbRollInterval.Text );
                nFileRetainedCount.Enabled = ShouldEnableFileRetainedCount();
            };

            cbOutputFormat.SelectedIndexChanged += ( s, a ) =>
            {
                OnChanged( s, _outputFormat, cbOutputFormat.Text );
            };

            textSource.TextChanged += ( s, a ) => OnChanged( s, "EventLog", textSource.Text );
        }

        /// <summary>
        /// The retained file count only matters when files roll, either on size or on any interval
        /// other than Infinite at index 0.
        /// </summary>
        private bool ShouldEnableFileRetainedCount()
        {
            // Non-short-circuit | evaluates both operands; the result is the same as ||.
            return cbFileRollAtLimit.Checked | (cbRollInterval.SelectedIndex > 0);
        }

        /// <summary>
        /// Focus gating skips the TextChanged fired when SetRoute loads the name, so only user
        /// typing renames the route.
        /// </summary>
        private void OnNameTextChanged( object s)
        { // When name is changed indicate a save is needed and update route list name.
            if ( ((TextBox)s).Focused ) // Ignore initialization of controls
            {
                // The old name is captured before renaming because the error set is keyed by name
                // and must be re-checked for it.
                string OrgName = SelectedListViewItem.Text;
                SelectedRoute.Name = textName.Text;
                SelectedListViewItem.Text = textName.Text;

                // Handle routes that have an error status.
                bool indicateError = false;
                // The new name joins the error set when another route already has it.
                if ( !IsRouteNameUnique( textName.Text, true ) )
                {
                    indicateError = true;
                    _routeNamesWithErrors.Add( textName.Text );
                }
                // The old name leaves the error set only if it is now unique; if two other routes
                // still share it, it stays flagged.
                if ( _routeNamesWithErrors.Contains( OrgName ) )
                {
                    indicateError = true;
                    if ( IsRouteNameUnique( OrgName, true ) )
                    {
                        _routeNamesWithErrors.Remove( OrgName );
                    }
                }
                if ( indicateError )
                {
                    IndicateRoutesWithErrors();
                    pErrorBox.Invalidate();
                }

                SaveButtonEnabled?.Invoke();
            }
        }

        /// <summary>
        /// Builds the error set once at start-up from every name that appears more than once.
        /// </summary>
        private void InitRouteErrorNames()
        {
            foreach ( ListViewItem lvi in Routes.Items )
            {
                LoggingRoute route = lvi.Tag as LoggingRoute;
                if ( !IsRouteNameUnique( route.Name, true ) )
                {
                    _routeNamesWithErrors.Add( route.Name );
                }
            }
        }

        private void RebuildRouteErrorNames()
        {
            // Iterates a copy because names are removed from the set during the loop.
            HashSet<string> SaveErrorRouteNames = _routeNamesWithErrors.ToHashSet();
            foreach ( string routeName in SaveErrorRouteNames )
            {
                if ( IsRouteNameUnique( routeName, true ) )
                {
                    _routeNamesWithErrors.Remove( routeName );
                }
            }
        }

        /// <summary>
        /// Fonts are created lazily from the first item and then shared by all items, so only two
        /// extra Font objects exist.
        /// </summary>
        private void IndicateRoutesWithErrors()
        {
            foreach ( ListViewItem item in Routes.Items )
            {
                if ( _routeNamesWithErrors.Contains( item.Text ) )
                {
                    if ( _routeErrorFont == null )
                    {
                        _routeErrorFont = new Font( item.Font.OriginalFontName, item.Font.Size, FontStyle.Italic );
                    }
                    item.Font = _routeErrorFont;
                    item.ForeColor = _warningColor;
                }
                else
                {
                    if ( _routeStandardFont == null )
                    {
                        _routeStandardFont = new Font( item.Font.OriginalFontName, item.Font.Size );
                    }
                    item.Font = _routeStandardFont;
                    item.ForeColor = SystemColors.ControlText;
                }
            }
        }

        // Drops non-digit key presses; typing 'm' or 'g' multiplies the current value by a megabyte or gigabyte.
        private void AcceptOnlyDigits( object s, KeyPressEventArgs a )
        {
            if ( !char.IsControl( a.KeyChar ) && !char.IsDigit( a.KeyChar ) )
            {
                // Replace the partial with its text value to normalize text. 
                int conversionFactor = 0;
                if ( char.ToLower( a.KeyChar ) == 'm' )
                {
                    // 2 << 19 is 1,048,576, one megabyte in bytes; typing 'm' after "5" turns the
                    // text into 5242880.
                    conversionFactor = 2 << 19;
                }
                else if ( char.ToLower( a.KeyChar ) == 'g' )
                {
                    // 2 << 29 is 1,073,741,824, one gigabyte in bytes, the same number as the
                    // default file size limit; 'g' on an empty box gives exactly that.
                    conversionFactor = 2 << 29;
                }

                if ( conversionFactor > 0 ) // Handle no conversion factor for keys not known, just drop them.
                {
                    TextBox textBox = (TextBox)s;
                    // An empty or unparsable box counts as 1, so pressing a scale letter alone
                    // yields one unit of that scale.
                    if ( !long.TryParse( textBox.Text, out long value ) )
                    {
                        value = 1;
                    }

                    // The checked block makes the multiplication throw on overflow; the catch
                    // leaves the text unchanged, so a letter that would exceed a long is simply
                    // dropped.
                    checked
                    {
                        try
                        {
                            value *= conversionFactor;
                            textBox.Text = value.ToString();
                            textBox.SelectionStart = textBox.Text.Length;
                        }
                        catch ( OverflowException ) { }  // Drop partial letter if it causes an overflow.
                    }
                }
                // Every non-digit, non-control key is swallowed here, whether or not it was a
                // recognised scale letter, so the box only ever receives digits from typing.
                a.Handled = true; // Make sure partial letters are always dropped.
            }
        }

        #endregion

        #region COMONENT TO ROUTE TRANSLATORS

        /// <summary>
        /// Change handlers funnel through here; a change is written to the selected route only when
        /// its control has focus, so values set while loading a route never mark the configuration
        /// dirty.
        /// </summary>
        private bool OnChanged( object s, string key, string value )
        {
            bool hasFocus = false;
            if ( s is TextBox txt )
            {
                hasFocus = txt.Focused;
            }
            else if ( s is NumericUpDown nup )
            {
                hasFocus = nup.Focused;
            }
            else if ( s is ComboBox cb )
            {
                hasFocus = cb.Focused;
            }

            // Returns true only when the route was updated, which callers use to decide whether to
            // mirror the value into a sibling control.
            if ( hasFocus ) // Ignore initialization of controls
            {
                SetSelectedRouteKeyPair( key, value );
                SaveButtonEnabled?.Invoke();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true only when the edit came from the user; programmatic Text changes still
        /// resize the box but are not written back to the route.
        /// </summary>
        private bool OnTagChanged( TagEditBox tagEditBox, string key, string value )
        {
            bool updated = false;
            if ( tagEditBox.Focused ) // Ignore initialization of controls
            {
                SetSelectedRouteKeyPair( key, value );
                SaveButtonEnabled?.Invoke();
                updated = true;
            }
            // Update Height from invoke, so we update the form height after the tag is updated, otherwise the updated form will be one key behind.
            tagEditBox.Invoke( new MethodInvoker( () =>
            {
                // Text longer than 20 characters expands the box to its maximum height, 91 pixels
                // in the designer; anything shorter shrinks it back to the 30 pixel minimum.
                if ( value.Length > 20 )
                {
                    tagEditBox.Height = tagEditBox.MaximumSize.Height;
                }
                else
                {
                    tagEditBox.Height = tagEditBox.MinimumSize.Height;
                }
            } ) );

            return updated;
        }

        /// <summary>
        /// Boolean settings are stored as "True" or "False" via bool.ToString, which
        /// IsRouteSettingEnabled later reads back with bool.Parse.
        /// </summary>
        private bool OnChanged( object s, string key, bool value )
        {
            if ( s is CheckBox chk && chk.Focused ) // Ignore initialization of controls
            {
                SetSelectedRouteKeyPair( key, value );
                SaveButtonEnabled?.Invoke();
                return true;
            }
            return false;
        }

        #endregion

        #region EVENT LISTENERS

        private void bAdd_Click( object sender, EventArgs e )
        {
            string routeName = GenerateNewRouteName();

            // Reset all of the settings for the new profile
            ResetSinkControlValues();
            // Clearing the selection first leaves the new item as the only selected one, which
            // SelectedRoute requires.
            Routes.SelectedItems.Clear();

            // The route is created before being added to the list, so GenerateNewRouteName above
            // only compared against existing routes.
            LoggingRoute newRoute = new LoggingRoute( routeName ); // Must do this first to if for the unique name check
            // A new route starts with an Http sink so GetFirstSinkType finds a destination and the
            // sink combo box has something to select.
            newRoute.Pairs = new Dictionary<string, string>() { { "Http", "http://localhost:8989" } }; // these must be set to have work.

            // Adding a selected item raises SelectedIndexChanged, which loads this route into the
            // editor.
            ListViewItem listViewItem = new ListViewItem( newRoute.Name ) { Tag = newRoute, Selected = true };
            Routes.Items.Add( listViewItem );
            // Items are re-sorted so the new route appears in ascending name order like the rest.
            Routes.Sort();
        }

        /// <summary>
        /// After removal the item just above the last removed one is selected; removing index 0
        /// selects the new first item.
        /// </summary>
        private void bRemove_Click( object sender, EventArgs e )
        {
            int idx = 0;
            foreach ( ListViewItem item in Routes.SelectedItems )
            {
                idx = item.Index;
                Routes.Items.Remove( item );
            }

            // Math.Max keeps the index at zero or above; with items [A, B, C] and C removed, B at
            // index 1 is selected.
            idx = Math.Max( 0, idx - 1 );
            // Index 0 is only valid when at least one item remains.
            if ( Routes.Items.Count > 0 ) // Returns 0 even if no items are available, so we much check and make sure that there is an items available at the index.
            {
                Routes.SelectedIndices.Add( idx );
            }

            // Removing a route may leave a formerly duplicated name unique, so the error set is
            // pruned before the list is repainted.
            RebuildRouteErrorNames();
            IndicateRoutesWithErrors();
        }

        #endregion

        #region HELPER METHODS

        /// <summary>
        /// With considerSelf, the first route with the given name is treated as the item itself and
        /// only a second match counts as a duplicate; without it any match fails.
        /// </summary>
        private bool IsRouteNameUnique( string name, bool considerSelf = false )
        {
            foreach ( ListViewItem item in Routes.Items )
            {
                LoggingRoute route = item.Tag as LoggingRoute;
                if ( route.Name == name )
                {
                    // ListView will show the inproper detail item if the item name is a duplicate, but the we still want to verify the uniqueness of other names.
                    if ( considerSelf )
                    {
                        considerSelf = false;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Tries "Diagnostics Console (1)", "(2)" and so on until a name no existing route uses;
        /// with routes (1) and (2) present the result is (3).
        /// </summary>
        private string GenerateNewRouteName()
        {
            int idx = 1;
            string name;
            do
            {
                name = String.Format( _defaultRouteNameTemplate, idx++ );
            } while ( !IsRouteNameUnique( name ) );
            return name;
        }

        /// <summary>
        /// A null route or absent key yields the default, and a null default becomes an empty
        /// string, so callers never receive null.
        /// </summary>
        private string GetRouteSettingOrDefault( LoggingRoute route, string key, string defaultValue = null )
        {
            string value = defaultValue ?? string.Empty;
            if ( route != null )
            {
                value = route.Pairs.ContainsKey( key ) ? route.Pairs[key] : value;
            }
            return value;
        }

        /// <summary>
        /// A missing key means disabled; a present key must hold a string bool.Parse accepts,
        /// otherwise it throws.
        /// </summary>
        private bool IsRouteSettingEnabled( LoggingRoute route, string key )
        {
            bool enabled = false;
            if ( route != null )
            {
                enabled = route.Pairs.ContainsKey( key ) && bool.Parse( route.Pairs[key] );
            }

            return enabled;
        }

        private void SetSelectedRouteKeyPair( string key, bool enabled )
        {
            if ( SelectedRoute != null )
            {
                SelectedRoute.Pairs[key] = enabled.ToString();
            }
        }

        /// <summary>
        /// Keys listed in DefaultWhenBlank are removed rather than stored when blank, so the route
        /// falls back to its default instead of carrying an empty value; other keys keep an empty
        /// string.
        /// </summary>
        private void SetSelectedRouteKeyPair( string key, string value )
        {
            if ( SelectedRoute != null )
            {
                if ( string.IsNullOrEmpty( value ) && DefaultWhenBlank( key ) )
                {
                    if ( SelectedRoute.Pairs.ContainsKey( key ) )
                    {
                        SelectedRoute.Pairs.Remove( key );
                    }
                }
                else
                {
                    SelectedRoute.Pairs[key] = value;
                }
            }
        }

        /// <summary>
        /// Only these four keys are dropped when blank; every other key, including the sink key
        /// itself, is written even if empty.
        /// </summary>
        private bool DefaultWhenBlank( string key )
        {
            return key == _fileRollOnSize || key == _fileCountLimit || key == _fileByteLimit || key == "SplunkToken";
        }

        // A tedious method ensuring that all control values are reset. Because when user changes profile we don't want to have them inherit other profiles.
        private void ResetSinkControlValues()
        {
            _childrenSinkControls.ForEach( c =>
            {
                if ( c is TextBox )
                {
                    c.Text = "";
                }
                else if ( c is CheckBox )
                {
                    ((CheckBox)c).Checked = false;
                }
                else if ( c is NumericUpDown )
                {
                    ((NumericUpDown)c).Value = 1;
                }
            } );
        }

        // This draws the highlight and italic text for min/max Log levels that are outside of the bounds of the other control's setting. 
        // Prevents user from manually entering a selection and instead uses GUI to prevent mistake.
        // 
        // Default selection for min is Information
        // Default selection for max is Critical
        // -------
        // For comboBox with index 4  disableItemsBelow is false :: E R R O R :: error levels are higher than other components min limit
        // > 0 T R A C E
        // > 1 D E B U G
        // > 2 I N F O R M A T I O N
        // > 3 W A R N I N G
        // > 4 E R R O R            cbOtherSelectedIndex  -  Blue selected color
        // > 5 C R I T I C A L      i - Italic with focus.
        // For comboBox with index 2 disableItemsBelow is true 
        private void MinMaxDrawItem( ComboBox cb, DrawItemEventArgs args, ComboBox cbOther, bool disableItemsBelow )
        {
            bool italic = false;
            Brush textColor = SystemBrushes.ControlText;
            if ( (args.State & DrawItemState.Disabled) == DrawItemState.Disabled )
            {
                textColor = SystemBrushes.GrayText;
            }
            else
            {
                args.DrawBackground();
            }

            // Code to draw line above for highest value, and low above for the lowest value. Don't want the options to look selectable when they aren't.
            if ( (args.State & DrawItemState.Selected) == DrawItemState.Selected )
            {
                textColor = SystemBrushes.HighlightText; // Blue hilight color
            }
            else if ( disableItemsBelow && args.Index < cbOther.SelectedIndex )
            {
                italic = true;
                // Fill line above error levels below the other value (draws outside of rectangle since it's the last one is at this position.
                if ( args.Index == cbOther.SelectedIndex - 1 && cb.DroppedDown )
                {
                    args.Graphics.DrawLine( Pens.Gray, args.Bounds.Left, args.Bounds.Bottom - 1, args.Bounds.Right, args.Bounds.Bottom - 1 );
                }
            }
            else if ( !disableItemsBelow && args.Index > cbOther.SelectedIndex )
            {
                italic = true;
                if ( args.Index == cbOther.SelectedIndex + 1 && cb.DroppedDown )
                {
                    args.Graphics.DrawLine( Pens.Gray, args.Bounds.Left, args.Bounds.Top + 1, args.Bounds.Right, args.Bounds.Top + 1 );
                }
            }

            // Here to highlight field with italic characters, since all lower (or higher values) are disable.
            if ( italic )
            {
                using ( var italicFont = new Font( args.Font.OriginalFontName, args.Font.Size, FontStyle.Italic ) )
                {
                    args.Graphics.DrawString( cb.Items[args.Index].ToString(), italicFont, SystemBrushes.GrayText, args.Bounds );
                }
            }
            else if ( !(args.Index < 0) ) // Handle weirdness with Index being one less than list of items at times.
            {
                args.Graphics.DrawString( cb.Items[args.Index].ToString(), args.Font, textColor, args.Bounds );
            }

            args.DrawFocusRectangle();
        }
        #endregion
        #region UNUSED CODE

        private class ListViewItemComparer : IComparer
        {
            public int Compare( object x, object y )
            {
                return String.CompareOrdinal( ((ListViewItem)x).Text, ((ListViewItem)y).Text );
            }
        }

        #endregion
    }
}
