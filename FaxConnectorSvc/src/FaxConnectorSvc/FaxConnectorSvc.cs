/*
 * Runs a Windows service that drives a rules engine built over a fax server and a DMS server, and
 * hosts a WCF endpoint that a remote client uses to read and change configuration, test
 * connections, pause or resume processing and read the event log. OnStart loads the fax adapter
 * factory by reflection, loads the stored XML configuration and opens the WCF host. Two seconds
 * later a one-shot timer builds the server objects and either starts the rules engine or pauses
 * the service. The shared fields _dmsServer, _faxServer and _serviceStatus are replaced by several
 * WCF calls, and connected client callbacks are kept in a static set that rules-engine activity is
 * broadcast to.
 */
namespace FaxConnectorSvc
{
    using Meldanix.Common.Core.ProcessMonitor;
    using Meldanix.Integrations.Fax;
    using Meldanix.Integrations.Fax.Adapter;
    using Meldanix.Integrations.Fax.Interfaces;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.ServiceModel.Description;
    using System.ServiceModel.Dispatcher;
    using System.ServiceProcess;
    using System.Threading;
    using System.Reflection;
    using System.Linq;
    using System.Windows.Forms;
    using Meldanix.Common.Core;
    using WindowsService;

    /// <summary>
    /// InstanceContextMode.Single is required because the host is built around this existing
    /// instance. Reentrant lets an operation call back to its client, as MarkFaxes does in its
    /// finally block, while the call is still in progress.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Reentrant)]
    public class FaxConnectorSvc : ServiceBase, IRemoteConfiguraiton
    {
        #region private members
        /// <summary>
        /// Fax server adapter created through _factoryMethod. initializeServiceObjects,
        /// GetConfiguration, TestConnections and ImportConfiguration each replace it, so the WCF
        /// query methods answer from whichever server was set most recently.
        /// </summary>
        private IFaxServer _faxServer = null;
        /// <summary>
        /// Static CreateFaxServer method found in OnStart. It is invoked with a null target and a
        /// single configuration argument, and every fax server in this class is created through it.
        /// </summary>
        private MethodInfo _factoryMethod = null;
        /// <summary>
        /// DMS server used for pings and WCF queries. It is replaced by the same four methods that
        /// replace _faxServer.
        /// </summary>
        private OnBaseServer _dmsServer = null;
        /// <summary>
        /// Stays null until initializeServiceObjects gets past a non-new configuration, so each
        /// user checks for null first.
        /// </summary>
        private RulesEngine _rulesEngine = null;
        /// <summary>
        /// Null when loadConfiguration failed. OnContinue uses that null to tell a missing
        /// configuration from servers that could not be reached.
        /// </summary>
        private FaxConnectorServiceConfiguration _configuration = null;
        private ServiceHost _serviceHost = null;
        /// <summary>
        /// One-shot timer that calls serviceLoaded. OnContinue re-arms it with a 1000 ms delay to
        /// retry initialization.
        /// </summary>
        private System.Threading.Timer _serviceStartedTimer = null;
        /// <summary>
        /// Read by serviceLoaded to choose between starting processing and pausing. OnContinue
        /// resets it to false before a retry.
        /// </summary>
        private bool _processsOnStart = false;
        /// <summary>
        /// Set when the object is constructed, so GetUptime counts from construction rather than
        /// from OnStart.
        /// </summary>
        private DateTime _startTime = DateTime.Now;
        /// <summary>
        /// Controller for this same service, looked up by ServiceName. Through it the service
        /// pauses and continues itself and reads its own status.
        /// </summary>
        private ServiceController _sc = null;
        /// <summary>
        /// Shared status object returned to clients. TestConnections and ImportConfiguration
        /// replace it with a new instance, while GetServiceStatus only refreshes its Status.
        /// </summary>
        private ServiceStatus _serviceStatus = new ServiceStatus();
        /// <summary>
        /// Heartbeat, created only when the DMS ping is valid, and disposed before it is replaced
        /// or when the service is disposed.
        /// </summary>
        private ServerHeartbeat _heartbeat = null;

        /// <summary>
        /// Static so that WCFEventHook, which holds no reference to the service, can reach it.
        /// Every read and write is made under a lock on the set itself.
        /// </summary>
        private static HashSet<IClientCallback> _callBackSet = new HashSet<IClientCallback>();
        #endregion

        #region WCF ClientCallback Hookup
        /// <summary>
        /// Attached to each incoming channel by ClientTrackerEndpointBehavior. It adds the sender
        /// to _callBackSet when the channel opens and removes it when the channel closes or faults.
        /// If the sender is not an IClientCallback, the cast gives null; the HashSet stores null
        /// once, and ActivityChanged skips it.
        /// </summary>
        public class WCFEventHook : IChannelInitializer
        {
            public void Initialize(IClientChannel channel)
            {
                channel.Opened += new EventHandler(channel_Opened);
                channel.Closed += new EventHandler(channel_Closed);
                // A faulted channel gets the same handler as a closed one, so broken clients leave
                // the broadcast set.
                channel.Faulted += new EventHandler(channel_Closed);
            }

            void channel_Closed(object sender, EventArgs e)
            {
                IClientCallback callback = sender as IClientCallback;
                lock (_callBackSet)
                {
                    _callBackSet.Remove(callback);
                }
            }

            void channel_Opened(object sender, EventArgs e)
            {
                IClientCallback callback = sender as IClientCallback;
                lock (_callBackSet)
                {
                    _callBackSet.Add(callback);
                }
            }
        }

        // this is the magic for setting up the WCFEventHook
        private class ClientTrackerEndpointBehavior : IEndpointBehavior
        {
            /// <summary>
            /// Runs once per endpoint as the host opens. It adds a WCFEventHook to the channel
            /// dispatcher so every channel accepted on this endpoint gets the open/close tracking.
            /// </summary>
            public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
            {
                endpointDispatcher.ChannelDispatcher.ChannelInitializers.Add(new WCFEventHook());
            }

            /// <summary>
            /// The remaining IEndpointBehavior members have nothing to do here and are left empty.
            /// </summary>
            public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
            {
            }
            public void ApplyClientBehavior(ServiceEndpoint endpoint, System.ServiceModel.Dispatcher.ClientRuntime clientRuntime)
            {
            }
            public void Validate(ServiceEndpoint endpoint)
            {
            }
        }
        #endregion

        /// <summary>
        /// The log name is set before the source, and Diagnostics receives this same EventLog
        /// object. CanPauseAndContinue must be true, or the pause and continue requests made
        /// through _sc would not reach OnPause and OnContinue.
        /// </summary>
        public FaxConnectorSvc()
        {
            ServiceName = WindowsServiceInstaller.SERVICENAME;
            EventLog.Log = WindowsServiceInstaller.LOGNAME;
            Diagnostics.EventLog = EventLog;
            EventLog.Source = ServiceName;
            CanPauseAndContinue = true;

            InitializeComponent();
            _sc = new ServiceController(ServiceName);
        }

        protected override void OnStart(string[] args)
        {
            // Load Adapter Factory Method
            try
            {
                // GetType is called with throwOnError true and ignoreCase true. GetMethod returns
                // null rather than throwing, hence the explicit throw. Every failure ends as one
                // exception that aborts the service start.
                Assembly assembly = Assembly.Load("Meldanix.Integrations.Fax.Adapter");
                Type FactoryType = assembly.GetType("Meldanix.Integrations.Fax.Adapter.Factory", true, true);
                _factoryMethod = FactoryType.GetMethod("CreateFaxServer");
                if (_factoryMethod == null)
                {
                    throw new Exception();
                }
            }
            catch
            {
                throw new Exception("Failed to load required Meldanix.Integrations.Fax.Adapter.dll assembly.");
            }

            // load the configuration
            loadConfiguration();

            //WCF service needs to be listening for calls no matter what the the service is doing
            startWCFServiceHost();

            // Perform Processing Logic
            _serviceStartedTimer = new System.Threading.Timer(serviceLoaded, null, 2000, System.Threading.Timeout.Infinite);
        }

        /// <summary>
        /// Worked case: if config.xml failed to load, _configuration is null, so
        /// initializeServiceObjects hits an exception and returns false. _processsOnStart keeps its
        /// value, false on first start, and the service pauses. With a new configuration,
        /// initialization returns true without creating objects; if ProcessOnStart is then true,
        /// StartProcessing finds no rules engine and does nothing.
        /// </summary>
        private void serviceLoaded(object sender)
        {
            // setup the object needed to process fax and store in dms
            if (initializeServiceObjects())
            {
                _processsOnStart = _configuration.ProcessOnStart;
            }

            if (_processsOnStart)
            {
                StartProcessing();
            }
            else
            {
                // Sends a pause request to the service control manager, which then calls OnPause.
                _sc.Pause();
            }
        }

        #region WCF Communication
        private void startWCFServiceHost()
        {
            try
            {
                Uri tcpBaseAddress = new Uri("net.tcp://localhost:8008/FaxConfigurationSvc");
                // Hosts this service instance itself rather than a type, which is why the class is
                // marked InstanceContextMode.Single.
                _serviceHost = new ServiceHost(this, new Uri[] { tcpBaseAddress });

                NetTcpBinding tcpBinding = new NetTcpBinding();
                // Both limits are set to int.MaxValue (2147483647) so large configuration strings
                // and lists fit in one message.
                tcpBinding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
                tcpBinding.MaxReceivedMessageSize = 2147483647;

                // The empty relative address puts the endpoint at the base address itself.
                ServiceEndpoint se = _serviceHost.AddServiceEndpoint(typeof(IRemoteConfiguraiton), tcpBinding, "");
                se.Behaviors.Add(new ClientTrackerEndpointBehavior());


                System.ServiceModel.Description.OperationDescriptionCollection operationDescriptions = se.Contract.Operations;
                // Adds a DataContractSerializerOperationBehavior to each operation that lacks one,
                // so that the following Find returns a behavior whose MaxItemsInObjectGraph can be
                // raised.
                foreach (OperationDescription ops in operationDescriptions)
                {
                    //set the ItemsInObjectGraph to the max to ensure all data can be returned
                    if (ops.Behaviors.Find<DataContractSerializerOperationBehavior>() == null)
                        ops.Behaviors.Add(new DataContractSerializerOperationBehavior(ops));
                    ops.Behaviors.Find<System.ServiceModel.Description.DataContractSerializerOperationBehavior>().MaxItemsInObjectGraph = int.MaxValue;
                }

                _serviceHost.Open();
            }
            catch (Exception e)
            {
                Diagnostics.Log.WriteEntry("FaxConnector Service failed to start WCF ServiceHost.", EventLogEntryType.Error,
                                  (int)DiagnosticEventLogCodes.FAILED_START_WCF_HOST);
                // Rethrowing sends the failure out of OnStart, so the service does not start
                // without its WCF host.
                throw e;
            }
        }
        #endregion

        /// <summary>
        /// Requests a stop of the rules engine without waiting for it to reach Idle.
        /// </summary>
        protected override void OnPause()
        {
            // disable all processing
            StopProcessing();
        }

        /// <summary>
        /// Worked case: after serviceLoaded paused the service because of a bad configuration, a
        /// continue request lands here. _processsOnStart is reset and the timer fires serviceLoaded
        /// after 1 s. If initialization fails again, the flag is still false and the service pauses
        /// itself once more; it runs only if initialization succeeds and the configuration's
        /// ProcessOnStart is true.
        /// </summary>
        protected override void OnContinue()
        {
            if ((_configuration != null) && (_rulesEngine != null))
            {
                // enable processing based on rules
                StartProcessing();
            }
            else
            {
                // no configuration or process not setup, set process on start false for bad configuration
                _processsOnStart = false;
                _serviceStartedTimer.Change(1000, System.Threading.Timeout.Infinite);
                if (_configuration == null)
                {
                    Diagnostics.Log.WriteEntry("Configuration is missing or invalid. Pausing Service.", EventLogEntryType.Warning,
                                               (int)DiagnosticEventLogCodes.MISSING_INVALID_CONFIGURATION);
                }
                else
                {
                    Diagnostics.Log.WriteEntry("Configuration is invalid. Verify configuration credentials and that the DMS and Fax server are running. Pausing Service.", EventLogEntryType.Warning,
                                               (int)DiagnosticEventLogCodes.INVALID_CONFIGURATION_DMS_FAX_NOT_RUNNING);
                }
            }
        }

        protected override void OnStop()
        {
            //perform shutdown logic
            if (_rulesEngine != null)
            {
                // The loop keeps OnStop from continuing until the engine reports Idle.
                // Application.DoEvents pumps messages while waiting, and there is no time limit.
                // After that, the fax server is disposed and the WCF host is closed.
                _rulesEngine.Stop();
                while (_rulesEngine.Status.Action != RulesEngineAction.Idle)
                {
                    Application.DoEvents();
                }
            }

            if (_faxServer != null)
            {
                _faxServer.Dispose();
            }

            if (_serviceHost != null)
            {
                _serviceHost.Close();
            }
        }

        #region Configuration
        // Load the config from local stored XML
        private bool loadConfiguration()
        {
            // Parses the string LocalConfiguration read from config.xml. Any exception is logged
            // and leaves _configuration null with a false result, which callers use to skip
            // further setup.
            bool bSuccess = false;
            try
            {
                _configuration = new FaxConnectorServiceConfiguration(LocalConfiguration.Configuration);
                bSuccess = true;
            }
            catch (Exception e)
            {
                Diagnostics.Log.WriteEntry(String.Format("FaxConnector Service failed to load configuration.\nMessage:\n{0}\nInner Exception:'{1}'", e.Message, e.InnerException), EventLogEntryType.Error,
                                  (int)DiagnosticEventLogCodes.FAILED_LOAD_CONFIGURATION);
                _configuration = null;
            }
            return bSuccess;
        }

        // Load service objects to the the main processing
        private bool initializeServiceObjects()
        {
            // Returns false only when an exception escapes. Failed pings are logged but still
            // return true, and a new configuration returns true without creating anything.
            bool bSuccess = true;

            try
            {
                if (!_configuration.IsNew)
                {
                    // The fields and the locals are separate instances. The fields serve the pings
                    // and later WCF queries, while the rules engine gets its own DMS and fax
                    // server pair.
                    _dmsServer = new OnBaseServer(_configuration);
                    OnBaseServer onBaseServer = new OnBaseServer(_configuration);
                    IFaxServer faxServer = (IFaxServer)_factoryMethod.Invoke(null, new object[] { _configuration });
                    _faxServer = (IFaxServer)_factoryMethod.Invoke(null, new object[] { _configuration });
                    _serviceStatus.DMSStatus = _dmsServer.Ping();
                    _serviceStatus.FaxStatus = _faxServer.Ping();

                    //Create a new Rules Engine.
                    _rulesEngine = new RulesEngine(faxServer, onBaseServer, _configuration);
                    // Each activity change of the new engine is broadcast to connected clients
                    // through ActivityChanged.
                    _rulesEngine.ActivityChanged += new RulesEngine.ActivityChangedEventHandler(ActivityChanged);
                    // Rules come from faxrules.xml next to config.xml.
                    _rulesEngine.LoadRules(LocalConfiguration.RulesPath);

                    // Disposing the old heartbeat first keeps a re-initialization, such as the one
                    // after SaveConfiguration, from leaving two heartbeats alive.
                    if (_heartbeat is object)
                    {
                        _heartbeat.Dispose();
                        _heartbeat = null;
                    }


                    //mamking with the HB if the dms server is valid.
                    if (_serviceStatus.DMSStatus == ServerStatus.Valid)
                    {
                        var role = new FaxIntegrationServiceRole(ServiceName);
                        _heartbeat = Meldanix.Common.Core.ProcessMonitor.ProcessMonitor.CreateHeartbeat(role, _configuration.OnBaseURL);
                    }

                    // Example: fax ping invalid and DMS ping valid gives a message listing only
                    // the fax server failure. A heartbeat has still been created, because the DMS
                    // is valid.
                    if ((_serviceStatus.DMSStatus != ServerStatus.Valid) || (_serviceStatus.FaxStatus != ServerStatus.Valid))
                    {
                        string errorDetails = string.Empty;
                        if (_serviceStatus.FaxStatus != ServerStatus.Valid)
                        {
                            errorDetails += "Failed to connect to Fax Server\n";
                        }

                        if (_serviceStatus.DMSStatus != ServerStatus.Valid)
                        {
                            errorDetails += "Failed to connect to DMS Server\n";
                        }

                        Diagnostics.Log.WriteEntry(String.Format("FaxConnector Service failed to initialize service objects.\n{0}\nVerify Server Configuration Settings.", errorDetails), EventLogEntryType.Error,
                                                   (int)DiagnosticEventLogCodes.FAILED_INITIALIZE_SERVER_OBJECTS);
                    }
                }
            }
            catch (Exception e)
            {
                Diagnostics.Log.WriteEntry(String.Format("FaxConnector Service failed to initialize service objects.\nMessage:\n{0}\nInner Exception:'{1}'", e.Message, e.InnerException), EventLogEntryType.Error,
                                  (int)DiagnosticEventLogCodes.FAILED_INITIALIZING_SERVICE);
                bSuccess = false;
            }
            return bSuccess;
        }
        #endregion

        #region IFaxConnectorConfiguration Members
        // Load the current config with a call to the rules engine.
        public FaxConnectorServiceConfiguration GetConfiguration()
        {
            try
            {
                if (_rulesEngine != null)
                {
                    // When an engine exists, the query fields are rebuilt from the engine's
                    // configuration so later lookups such as GetDocumentTypes use it. The value
                    // returned is still _configuration.
                    _dmsServer = new OnBaseServer(_rulesEngine.Configuration);
                    _faxServer = (IFaxServer)_factoryMethod.Invoke(null, new object[] { _rulesEngine.Configuration });
                }
            }
            catch (Exception e)
            {
                Diagnostics.Log.WriteEntry(String.Format("GetConfiguration() Call Failed:\nMessage:\n{0}\nInner Exception\n{1}", e.Message, e.InnerException), EventLogEntryType.Error,
                                   (int)DiagnosticEventLogCodes.CALL_FAILED);
            }

            return _configuration;
        }

        // Test the settings to make sure the connections are valid.
        public ServiceStatus TestConnections(string dmsURI, string dmsUserName, string dmsPassword, string rightFaxServerName, string rightFaxUserName, string rightFaxPassword, bool useNTAuthentication)
        {
            // A new status object replaces the shared one, so GetServiceStatus reports these test
            // results afterwards. The fax server is pinged before the DMS, so if creating or
            // pinging the fax server throws, DMSStatus keeps its default value. _dmsServer and
            // _faxServer are replaced by the tested servers.
            _serviceStatus = new ServiceStatus();
            try
            {
                _serviceStatus.Status = _sc.Status;
                _dmsServer = new OnBaseServer(dmsURI, dmsUserName, dmsPassword);

                // Only the server name and the two credentials are filled in on this temporary
                // configuration before the factory builds a fax server from it.
                FaxConnectorServiceConfiguration config = new FaxConnectorServiceConfiguration();
                config.ServerName = rightFaxServerName;
                config.RightFaxUserName = rightFaxUserName;
                config.RightFaxPassword = rightFaxPassword;
                _faxServer = (IFaxServer)_factoryMethod.Invoke(null, new object[] { config });

                _serviceStatus.FaxStatus = _faxServer.Ping();
                _serviceStatus.DMSStatus = _dmsServer.Ping();

            }
            catch (Exception e)
            {
                Diagnostics.Log.WriteEntry(String.Format("TestConnections() Call Failed:\nMessage:\n{0}\nInner Exception\n{1}", e.Message, e.InnerException), EventLogEntryType.Error,
                                   (int)DiagnosticEventLogCodes.CALL_FAILED);
            }

            return _serviceStatus;
        }

        /// <summary>
        /// Save and store the configuration settings.
        /// </summary>
        public bool SaveConfiguration(FaxConnectorServiceConfiguration config)
        {
            // Sequence: pause if running, wait for the engine to go idle, write the XML to
            // config.xml, reload and re-initialize, then continue only if this call did the
            // pausing. If the reload fails, the method returns false and a service it paused stays
            // paused.
            bool bSuccess = false;

            bool bStopped = false;
            try
            {
                _sc.Refresh();
                if (_sc.Status == ServiceControllerStatus.Running)
                {
                    _sc.Pause();
                    // Blocks until OnPause has run, so the rules engine has been told to stop
                    // before the configuration is replaced.
                    _sc.WaitForStatus(ServiceControllerStatus.Paused);
                    bStopped = true;
                }

                if (_rulesEngine != null)
                {
                    // Waits for work already in progress to finish, pumping messages with
                    // Application.DoEvents, and has no time limit.
                    while (_rulesEngine.Status.Action != RulesEngineAction.Idle)
                    {
                        System.Windows.Forms.Application.DoEvents();
                    }
                }

                LocalConfiguration.Configuration = config.SaveToXML();
                LocalConfiguration.Save();
                Diagnostics.Log.WriteEntry("Configuration Saved.", EventLogEntryType.Information,
                                  (int)DiagnosticEventLogCodes.SAVE_CONFIGURATION);

                if (loadConfiguration())
                {
                    bSuccess = true;
                    // Its result is not checked, so true is returned once the configuration
                    // reloads, even if the servers could not be reached.
                    initializeServiceObjects();
                    if (bStopped)
                    {
                        // The continue request reaches OnContinue, which restarts processing or,
                        // without an engine, schedules a retry through the timer.
                        _sc.Continue();
                    }
                }
            }
            catch (Exception e)
            {
                Diagnostics.Log.WriteEntry(String.Format("Failed to Save Configuration:\nMessage:\n{0}\nInner Exception\n{1}", e.Message, e.InnerException), EventLogEntryType.Error,
                                   (int)DiagnosticEventLogCodes.FAILED_SAVE_CONFIGURATION);
            }

            return bSuccess;
        }

        // Export the current configuration to and XML representation of the config
        public string ExportConfiguration(FaxConnectorServiceConfiguration configToExport)
        {
            string saveString = string.Empty;

            try
            {
                // A null argument gives an empty string instead of an error.
                if (configToExport != null)
                {
                    saveString = configToExport.SaveToXML();
                }
            }
            catch (Exception e)
            {
                Diagnostics.Log.WriteEntry(String.Format("ExportConfiguration() Call Failed:\nMessage:\n{0}\nInner Exception\n{1}", e.Message, e.InnerException), EventLogEntryType.Error,
                                   (int)DiagnosticEventLogCodes.CALL_FAILED);
            }

            return saveString;
        }

        // Import the configuration XML and load all the services for use
        public FaxConnectorServiceConfiguration ImportConfiguration(string configXML)
        {
            // The parsed configuration is returned without being saved. A parse failure returns
            // null; a failure after parsing returns the configuration with only part of the status
            // filled in. The query fields are switched to the imported servers.
            FaxConnectorServiceConfiguration import = null;
            try
            {
                import = new FaxConnectorServiceConfiguration(configXML);
                _serviceStatus = new ServiceStatus();
                _dmsServer = new OnBaseServer(import);
                _faxServer = (IFaxServer)_factoryMethod.Invoke(null, new object[] { import });
                _serviceStatus.DMSStatus = _dmsServer.Ping();
                _serviceStatus.FaxStatus = _faxServer.Ping();
               _serviceStatus.Status = _sc.Status;
            }
            catch (Exception e)
            {

                Diagnostics.Log.WriteEntry(String.Format("ImportConfiguration() Call Failed:\nMessage:\n{0}\nInner Exception\n{1}", e.Message, e.InnerException), EventLogEntryType.Error,
                                   (int)DiagnosticEventLogCodes.FAILED_READ_CONFIGURATION_FILE);
            }

            return import;
        }

        // Get the list of document types from the DMS
        public List<OnBaseServer.DocumentType> GetDocumentTypes()
        {
            // Null when no DMS server exists or the lookup throws, so callers must handle null.
            List<OnBaseServer.DocumentType> docTypes = null;
            try
            {
                if (_dmsServer != null)
                {
                    docTypes = _dmsServer.DocumentTypes;
                }
            }
            catch (Exception e)
            {
                Diagnostics.Log.WriteEntry(String.Format("GetDocumentTypes() Call Failed:\nMessage:\n{0}\nInner Exception\n{1}", e.Message, e.InnerException), EventLogEntryType.Error,
                                   (int)DiagnosticEventLogCodes.CALL_FAILED);
            }
            return docTypes;
        }

        // Get the list of document types for the scan queue ID passed in.
        public List<OnBaseServer.DocumentType> GetDocumentTypesForScanQueue(long scanQueueID)
        {
            // Same null result as GetDocumentTypes when there is no DMS server or the lookup
            // fails.
            List<OnBaseServer.DocumentType> docTypes = null;
            try
            {
                if (_dmsServer != null)
                {
                    docTypes = _dmsServer.GetDocumentTypesForScanQueue(scanQueueID);
                }
            }
            catch (Exception e)
            {
                Diagnostics.Log.WriteEntry(String.Format("GetDocumentTypesForScanQueue() Call Failed:\nMessage:\n{0}\nInner Exception\n{1}", e.Message, e.InnerException), EventLogEntryType.Error,
                                   (int)DiagnosticEventLogCodes.CALL_FAILED);
            }
            return docTypes;
        }

        //Get the list of permission objects from the Fax Server.
        public HashSet<PermissionObject> GetPermissionObjects()
        {
            // Starts as an empty set, so callers get an empty set rather than null when there is
            // no fax server or the lookup fails.
            HashSet<PermissionObject> permissionObjects = new HashSet<PermissionObject>();

            try
            {
                if (_faxServer != null)
                {
                    permissionObjects = _faxServer.PermissionObjects;
                }
            }
            catch (Exception e)
            {
                Diagnostics.Log.WriteEntry(String.Format("GetPermissionObjects() Call Failed:\nMessage:\n{0}\nInner Exception\n{1}", e.Message, e.InnerException), EventLogEntryType.Error,
                                   (int)DiagnosticEventLogCodes.CALL_FAILED);
            }

            return permissionObjects;
        }

        // Get the list of scan queues from the DMS
        public List<OnBaseServer.ScanQueue> GetScanQueues()
        {
            // Null when there is no DMS server or the lookup fails.
            List<OnBaseServer.ScanQueue> scanQueues = null;
            try
            {
                if (_dmsServer != null)
                {
                    scanQueues = _dmsServer.ScanQueues;
                }
            }
            catch (Exception e)
            {
                Diagnostics.Log.WriteEntry(String.Format("GetScanQueues() Call Failed:\nMessage:\n{0}\nInner Exception\n{1}", e.Message, e.InnerException), EventLogEntryType.Error,
                                   (int)DiagnosticEventLogCodes.CALL_FAILED);
            }

            return scanQueues;
        }

        // Get the list of keywords associated with a document type
        public Dictionary<long, OnBaseServer.KeywordRecord> GetKeywordRecordMapForDocumentType(long docTypeID)
        {
            // Keyed by long; null when there is no DMS server or the lookup fails.
            Dictionary<long, OnBaseServer.KeywordRecord> keywords = null;
            try
            {
                if (_dmsServer != null)
                {
                    keywords = _dmsServer.GetKeywordRecordMapForDocumentType(docTypeID);
                }
            }
            catch (Exception e)
            {
                Diagnostics.Log.WriteEntry(String.Format("GetKeywordRecordMapForDocumentType() Call Failed:\nMessage:\n{0}\nInner Exception\n{1}", e.Message, e.InnerException), EventLogEntryType.Error,
                                   (int)DiagnosticEventLogCodes.CALL_FAILED);
            }
            return keywords;
        }

        // Get a list of fax properites that the fax server has
        public List<string> GetFaxProperties()
        {
            // Null when there is no fax server or the lookup fails.
            List<string> list = null;
            try
            {
                if (_faxServer != null)
                {
                    list = _faxServer.FaxPropertiesList;
                }
            }
            catch (Exception e)
            {
                Diagnostics.Log.WriteEntry(String.Format("GetFaxProperties() Call Failed:\nMessage:\n{0}\nInner Exception\n{1}", e.Message, e.InnerException), EventLogEntryType.Error,
                                   (int)DiagnosticEventLogCodes.CALL_FAILED);
            }
            return list;
        }

        // Returns the faxserver currently registered with the service.
        public FaxServerType GetFaxServerType()
        {
            // Reports Unknown when there is no fax server or reading its type fails.
            FaxServerType turnType = FaxServerType.Unknown;
            try
            {
                if (_faxServer != null)
                {
                    turnType = _faxServer.FaxServerType;
                }
            }
            catch (Exception e)
            {
                Diagnostics.Log.WriteEntry(String.Format("GetFaxServerType() Call Failed:\nMessage:\n{0}\nInner Exception\n{1}", e.Message, e.InnerException), EventLogEntryType.Error,
                                   (int)DiagnosticEventLogCodes.CALL_FAILED);
            }
            return turnType;
        }
        #endregion

        #region Processing Control
        // Setup event driven handlers to kick off all processing in the rulesengine.
        public void StartProcessing()
        {
            // Does nothing until initializeServiceObjects has created an engine.
            if (_rulesEngine != null)
            {
                _rulesEngine.Start();
            }
        }

        // Calls to cancel all processing to the rules engine
        public void StopProcessing()
        {
            // Only signals a stop. Callers that must wait, such as OnStop and SaveConfiguration,
            // poll the engine's Status until it reports Idle.
            if (_rulesEngine != null)
            {
                _rulesEngine.Stop();
            }
        }

        // Simple network neutral callback to the client
        public void ActivityChanged(object sender, EventArgs e)
        {
            // The lock is held for the whole broadcast. ToList iterates a copy, so a Remove made
            // during a callback on the same thread, which Monitor's reentrant locking allows,
            // cannot break the loop. A CommunicationException from one client is swallowed so the
            // rest still get the activity text from sender.ToString().
            lock (_callBackSet)
            {
                foreach (IClientCallback callback in _callBackSet.ToList())
                {
                    if ((callback != null) && (sender != null))
                    {
                        try
                        {
                            callback.SetActivity(sender.ToString());
                        }
                        catch (CommunicationException)
                        {
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Gets the last Actions of the rules engine.
        /// </summary>
        public RulesEngineStatus GetRulesEngineStatus()
        {
            // Null when no rules engine exists or reading its status throws.
            RulesEngineStatus status = null;
            try
            {
                if (_rulesEngine != null)
                {
                    status = _rulesEngine.Status;
                }
            }
            catch (Exception e)
            {
                Diagnostics.Log.WriteEntry(String.Format("GetRulesEngineStatus() Call Failed:{0}", e.ToString()), EventLogEntryType.Error,
                                   (int)DiagnosticEventLogCodes.CALL_FAILED);
            }
            return status;
        }

        /// <summary>
        /// Gets the uptime as the coount of ticks since the service was last started.
        /// </summary>
        public long GetUptime()
        {
            // Ticks are 100 ns units; one hour of uptime returns 36,000,000,000.
            TimeSpan ts = DateTime.Now - _startTime;
            return ts.Ticks;
        }

        /// <summary>
        /// Pauses the service.
        /// </summary>
        /// <returns>Service status paused or not</returns>
        public bool PauseService()
        {
            bool bRet = false;
            try
            {
                _sc.Refresh();
                // Only a Running service is paused. True means the request was sent, not that the
                // pause has finished.
                if (_sc.Status == ServiceControllerStatus.Running)
                {
                    _sc.Pause();
                    bRet = true;
                }
            }
            catch (Exception e)
            {
                Diagnostics.Log.WriteEntry(String.Format("Failed to Pause Service.\nInner Exception:{0}", e.Message), EventLogEntryType.Error,
                                   (int)DiagnosticEventLogCodes.FAILED_PAUSE_SERVICE);
            }

            return bRet;
        }

        /// <summary>
        /// Runs a paused service.
        /// </summary>
        /// <returns>Service status running or not</returns>
        public bool RunService()
        {
            bool bRet = false;
            try
            {
                _sc.Refresh();
                // Only a Paused service is continued; the request goes through OnContinue.
                if (_sc.Status == ServiceControllerStatus.Paused)
                {
                    _sc.Continue();
                    bRet = true;
                }
            }
            catch (Exception e)
            {
                Diagnostics.Log.WriteEntry(String.Format("Failed to Run Service.\nInner Exception:{0}", e.Message), EventLogEntryType.Error,
                                   (int)DiagnosticEventLogCodes.FAILED_PAUSE_SERVICE);
            }

            return bRet;
        }

        /// <summary>
        /// Marks faxes as Processed or Failed
        /// </summary>
        /// <param name="markFax">Processed or failed</param>
        /// <param name="permissionObject">Permission object to filter faxes</param>
        /// <param name="startTime">start time to filter faxes</param>
        /// <param name="endTime">stop time to filter faxes</param>
        public void MarkFaxes(bool markFax, PermissionObject permissionObject, DateTime startTime, DateTime endTime)
        {
            // -1 is reported when there is no fax server or marking fails. A temporary fax server
            // is built from the current one's configuration and disposed by the using block,
            // leaving the shared _faxServer untouched.
            int ret = -1;
            try
            {
                if (_faxServer != null)
                {
                    using (IFaxServer faxServer = (IFaxServer)_factoryMethod.Invoke(null, new object[] { _faxServer.Configuration }))
                    {
                        ret = faxServer.MarkFaxes(markFax, permissionObject, startTime, endTime);
                    }
                }
            }
            catch (Exception e)
            {
                Diagnostics.Log.WriteEntry(String.Format("Failed to mark faxes.\nInner Exception:{0}", e.Message), EventLogEntryType.Error,
                                   (int)DiagnosticEventLogCodes.FAILED_MARK_FAXES);
            }
            finally
            {
                // The result goes back through the caller's callback channel, which exists only
                // inside a WCF operation, rather than as a return value.
                IClientCallback callback = System.ServiceModel.OperationContext.Current.GetCallbackChannel<IClientCallback>();
                if (callback != null)
                {
                    callback.FaxResetCompleted(ret);
                }
            }
        }

        //Marks Faxes by passed handle
        public void MarkFaxesByHandles(bool markFax, List<object> faxesToMark)
        {
            // Same pattern as MarkFaxes: -1 by default, and a temporary fax server disposed after
            // marking the given handles.
            int ret = -1;
            try
            {
                if (_faxServer != null)
                {
                    using (IFaxServer faxServer = (IFaxServer)_factoryMethod.Invoke(null, new object[] { _faxServer.Configuration }))
                    {
                        ret = faxServer.MarkFaxesByHandles(markFax, faxesToMark);
                    }
                }
            }
            catch (Exception e)
            {
                Diagnostics.Log.WriteEntry(String.Format("Failed to mark faxes by handle.\nInner Exception:{0}", e.Message), EventLogEntryType.Error,
                                   (int)DiagnosticEventLogCodes.FAILED_MARK_FAXES);
            }
            finally
            {
                IClientCallback callback = System.ServiceModel.OperationContext.Current.GetCallbackChannel<IClientCallback>();
                if (callback != null)
                {
                    callback.FaxResetCompleted(ret);
                }
            }
        }

        /// <summary>
        /// Gets the service status - DMS, Fax, and Service independently.
        /// </summary>
        public ServiceStatus GetServiceStatus()
        {
            // Reports Stopped when there is no controller. Refresh fetches the current state; DMS
            // and fax status are whatever the last ping stored.
            ServiceControllerStatus status = ServiceControllerStatus.Stopped;
            if (_sc != null)
            {
                _sc.Refresh();
                status = _sc.Status;
            }

            _serviceStatus.Status = status;
            return _serviceStatus;
        }

        /// <summary>
        /// Gets the users from the Fax Server configuration.
        /// </summary>
        /// <returns>List of user names</returns>
        public List<string> GetFaxUsers()
        {
            List<string> users = null;

            return users;
        }

        /// <summary>
        /// Returns a fax item XML based on a fax handle.
        /// </summary>
        public string GetFaxXML(object faxHandle)
        {
            // An empty string is returned when there is no fax server, the handle finds no fax, or
            // reading fails. The fax is disposed after its XML is read.
            string faxXML = string.Empty;

            try
            {
                if (_faxServer != null)
                {
                    IFax fax = _faxServer.GetFax(faxHandle);
                    if (fax != null)
                    {
                        faxXML = fax.XML;
                        fax.Dispose();
                    }
                }
            }
            catch (Exception e)
            {
                Diagnostics.Log.WriteEntry(String.Format("Could not retrieve fax XML for: {0}.\n Inner Exception:'{1}'", faxHandle, e.Message), EventLogEntryType.Warning,
                    (int)DiagnosticEventLogCodes.FAILED_FAX_XML_RETRIEVAL);
            }

            return faxXML;
        }


        /// <summary>
        /// test the connection to the wcf server
        /// </summary>
        public void Ping()
        {
            //do nothing
        }

        /// <returns>returns the event log</returns>
        public IEnumerable<EventLogEntry> GetEventLog()
        {
            // The log is found by the same display name the installer creates. First throws when
            // it is absent, which is caught and returns null. Entries are sorted newest first by
            // Index and cut to maxRecords (100). The query is lazy and runs only when the result
            // is enumerated, for example by WCF serialization.
            IEnumerable<System.Diagnostics.EventLogEntry> faxlogs = null;
            try
            {
                // 0. get meldanix fax connector's event log (named "Meldanix Fax Connector")
                var faxLog1 = EventLog.GetEventLogs().Where(log => log.LogDisplayName == "Meldanix Fax Connector").First();

                // 1. Convert the log entries to a list
                var faxlog2 = faxLog1.Entries.Cast<EventLogEntry>();

                // 2. Sort the list by the Index property
                var faxlog3 = faxlog2.OrderByDescending(entry => entry.Index);

                // 3. Send the first X entries.
                faxlogs = faxlog3.Take(maxRecords);

            }
            catch (Exception e)
            {
                Diagnostics.Log.WriteEntry(String.Format("GetEventLog() Call Failed:\nMessage:\n{0}\nInner Exception\n{1}", e.Message, e.InnerException), EventLogEntryType.Error,
                                   (int)DiagnosticEventLogCodes.CALL_FAILED);
            }

            return faxlogs;
        }

        #region Service Dispose, Event Logging, etc.
        private IContainer components = null;

        /// <summary>
        /// Disposes the start-up timer and the heartbeat as well as the component container.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_serviceStartedTimer != null)
                _serviceStartedTimer.Dispose();

            if (disposing && (components != null))
            {
                components.Dispose();
            }

            if (_heartbeat is object)
            {
                _heartbeat.Dispose();
                _heartbeat = null;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the container that Dispose releases.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
        /// <summary>
        ///  Returns the last 100 Log Entries for the Fax Connector
        /// </summary>
        private const int maxRecords = 100;
    }
}
