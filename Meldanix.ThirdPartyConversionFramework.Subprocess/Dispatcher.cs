using Meldanix.ThirdPartyConversionFramework.Common.Interfaces;
using Meldanix.ThirdPartyConversionFramework.Common.MessageProtocol;
using Meldanix.ThirdPartyConversionFramework.Common.Pipe.Implementation;
using Meldanix.ThirdPartyConversionFramework.Common.Pipe.Interfaces;
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace Meldanix.ThirdPartyConversionFramework.Subprocess
{
    /// <summary>
    /// Used to create a single instance *per AppServer* that will manage the worker sub-process
    /// whenever conversion is desired.
    /// </summary>
    public class Dispatcher : IDisposable
    {
        /// <summary>
        /// There is one worker process per dispatcher. Every sub-worker connection is multiplexed
        /// through _subProcessConnection.
        /// </summary>
        private string _dataSourceName;

        private string _workerExecutableLocation;
        private string _namedPipeName;
        private Process _subProcess;
        private IPacketTransportClient<TPCFMessage> _subProcessConnection;

        private IF3WorkerSettings _settings;
        private ITPCFLogger _logger;

        private object _lockObject = new object();

        private bool _started = false;

        private readonly TimeSpan _mainConnectionTimeout;

        public Dispatcher(string dataSourceName, string workerDirectory, IF3WorkerSettings settings, ITPCFLogger logger)
        {
            // The worker executable must match the host's bitness, because the plugins it loads
            // are in-process and must share the same architecture. ARM hosts are rejected.
            if (RuntimeInformation.ProcessArchitecture == Architecture.X86)
            {
                _workerExecutableLocation = System.IO.Path.Combine(workerDirectory, @"x86\Meldanix.ThirdPartyConversionFramework.Worker.exe");
            }
            else if (RuntimeInformation.ProcessArchitecture == Architecture.X64)
            {
                _workerExecutableLocation = System.IO.Path.Combine(workerDirectory, @"x64\Meldanix.ThirdPartyConversionFramework.Worker.exe");
            }
            else
            {
                throw new Exception("Unsupported processor architecture");
            }
            _dataSourceName = dataSourceName;
            _settings = settings;
            _logger = logger;

           
            _mainConnectionTimeout = TimeSpan.FromSeconds(_settings.WorkerMainConnectionTimeoutSeconds);


            // Connecting here makes the first failure to start the worker show up in the
            // constructor. _started is set only on success, so the log in EnsureConnected can tell
            // a first start from a restart.
            EnsureConnected();
            _started = true;
        }

        /// <summary>
        /// Creates a connection to the worker process sub-worker rather than main-worker.
        /// 
        /// Used to create sub-agent worker processes for running conversions against. The caller (e.g. AppServer) should
        /// keep the returned object alive as long as it were using a conversion plugin. Once the object is disposed the 
        /// worker process will terminate itself.
        /// 
        /// If the Main Worker already exists and is connected it will be reused so any already loaded plugins
        /// will be available.
        /// 
        /// If the Main Worker process needs to be created the caller might experience a delay while the main worker
        /// process is created.
        /// 
        /// </summary>
        public string CreateConnection(string appserverCallbackworkerPipe)
        {
            // check parent exe, establish new connection with it if needed
            EnsureConnected();

            CreateSubworkerResult result = null;

            // send a message to parent exe to launch a sub-worker
            lock (_lockObject)
            {
                var cmd = new CreateSubworkerParameters
                {
                    ServerCallbackConnectionID = appserverCallbackworkerPipe
                };

                result = _subProcessConnection.SendReceiveMessage<CreateSubworkerParameters, CreateSubworkerResult>(cmd);
            }

            // The connection check and the send happen under separate locks. If the worker exits
            // between them, the send fails rather than restarting the worker.
            return result.SubworkerID;
        }

        /// <summary>
        /// Connects with the external main worker process. Starts the process if it is needed.
        /// </summary>
        internal void EnsureConnected()
        {
            lock (_lockObject)
            {
                try
                {
                    // if the sub process has exited, create a new one
                    if (_subProcess == null || _subProcess.HasExited)
                    {
                        if (_started)
                        {
                            _logger.LogWarning("The TPCFWorker process has unexpectedly stopped. Restarting.");
                        }
                        else
                        {
                            _logger.LogInformation($"TPCFWorker process started. Executable location: {_workerExecutableLocation}");
                        }
                        // Old handles are disposed before new ones are created. Disposing the
                        // Process object does not stop a worker process that is still running.
                        _subProcess?.Dispose();
                        _subProcessConnection?.Dispose();

                        // Create a new process...
                        // Launch the worker process with named pipe name to communicate on, and impersonation
                        _namedPipeName = $"TPCFMainConnection{Guid.NewGuid().ToString()}";

                        var startInfo = new ProcessStartInfo()
                        {
                            FileName = _workerExecutableLocation,
                            Arguments = _namedPipeName,
                            UseShellExecute = false,
                            Verb = "runas",
                        };
                        _subProcess = Process.Start(startInfo);


                        // create the subprocess connection
                        _subProcessConnection = new LocalPipeClient<TPCFMessage>(_namedPipeName,_settings);

                        // connect to the pipe
                        bool success = _subProcessConnection.Connect(_mainConnectionTimeout);
                        // If the connection fails, the worker process that was just started is
                        // stopped. The next EnsureConnected call will then start a new one.
                        if (!success)
                        {
                            throw new Exception("Could not connect to worker process.");
                        }

                        // initialize the worker process
                        var initCmd = new InitializeSubprocessParameters
                        {
                            SubprocessDataSourceName = _dataSourceName
                        };

                        // The result is thrown away. Only a failure here matters, which surfaces
                        // as an exception.
                        _subProcessConnection.SendReceiveMessage<InitializeSubprocessParameters, InitializeSubprocessResults>(initCmd);
                    }
                }
                catch (Exception exception)
                {
                    _logger.LogError($"TPCF Dispatcher Fatal Error. Cannot communicate with worker executable: {_workerExecutableLocation}");
                    _logger.LogError(exception);
                    try
                    {
                        if (_subProcess != null && !_subProcess.HasExited)
                        {
                            _subProcess.Kill();
                        }
                    }
                    catch (Exception)
                    {
                    }
                    _subProcess?.Dispose();
                    _subProcess = null;
                    throw;
                }
            }
        }

        public void Dispose()
        {
            _subProcess?.Dispose();
            _subProcessConnection?.Dispose();
        }
    }
}
