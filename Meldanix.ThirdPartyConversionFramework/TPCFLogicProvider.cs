using Meldanix.ConversionFrameworkPluginInterface;
using Meldanix.ThirdPartyConversionFramework.Common;
using Meldanix.ThirdPartyConversionFramework.Common.Interfaces;
using Meldanix.ThirdPartyConversionFramework.Common.MessageProtocol;
using Meldanix.ThirdPartyConversionFramework.Common.Pipe.Implementation;
using Meldanix.ThirdPartyConversionFramework.Common.Pipe.Interfaces;
using Meldanix.ThirdPartyConversionFramework.Implementations;
using Meldanix.ThirdPartyConversionFramework.OnBaseWorker;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.ThirdPartyConversionFramework
{
    /// <summary>
    /// Used to get instances of <c>ITPCFConversionLogic</c> and <c>ITPCFFileAccessLogic</c>.
    /// </summary>
    public class TPCFLogicProvider
    {
        private string _dataSourceName;
        private string _workerDirectory;
        private ITPCFDataAccess _dataAccess;

        /// <summary>
        /// These loaders are kept per provider, so plugins they cache are reused by every logic
        /// object this provider hands out.
        /// </summary>
        private CachingConversionPluginLoader _conversionPluginLoader;
        private CachingFileAccessPluginLoader _fileAccessPluginLoader;

        private Dictionary<string, long> _fileExtensionFileTypeMap;

        private ITPCFFactory _factory;

        private IF3WorkerSettings _settings;

        public TPCFLogicProvider(string dataSourceName, string workerDirectory, Dictionary<string, long> fileExtensionFileTypeMap, ITPCFDataAccess dataAccess, IF3WorkerSettings settings, ITPCFLogger logger)
        {
            _dataSourceName = dataSourceName;
            _workerDirectory = workerDirectory;
            _dataAccess = dataAccess;
            _fileExtensionFileTypeMap = fileExtensionFileTypeMap;
            _factory = new TPCFFactory(_dataSourceName, _workerDirectory, settings, logger);
            _settings = settings;

            _conversionPluginLoader = new CachingConversionPluginLoader( _dataAccess);
            _fileAccessPluginLoader = new CachingFileAccessPluginLoader( _dataAccess);
        }

        /// <summary>
        /// Returns an instance of <c>ITPCFFileAccessLogic</c> that will read and write data directly from the plugin in-memory.
        /// </summary>
        public ITPCFFileAccessLogic GetLocalFileAccessLogic(long diskGroupNum, long documentID, ITempDataManager tempDataManager, ITPCFLogger logger)
        {
            // The plugin record is looked up again on each call. Only loading the plugin goes
            // through the caching loader.
            IConversionPluginRecord record = _dataAccess.GetFileAccessPluginForDiskGroup(diskGroupNum);

            FileAccessPlugin plugin = _fileAccessPluginLoader.LoadPlugin(record, logger);
            IFrameworkFunctionality frameworkFunctionality = GetLocalFrameworkFunctionality(diskGroupNum, documentID, tempDataManager, logger);
            ISourceDataBuilder sourceDataBuilder = new SourceDataBuilder(frameworkFunctionality);

            return new LocalFileAccessLogic(plugin, frameworkFunctionality, sourceDataBuilder, logger);
        }

        /// <summary>
        /// Returns an instance of <c>ITPCFFileAccessLogic</c> that will invoke operations by creating a sub-process
        /// and calling the desired operations.
        /// </summary>
        public ITPCFFileAccessLogic GetWorkerFileAccessLogic(long diskGroupNum, long documentID, ITempDataManager tempDataManager, ITPCFLogger logger)
        {
            // Creating a worker here assumes we are an Enterprise or ISYS context where we're allowed to access the DB directly
            // These are the supplied callbacks that the worker will call into to make things happen instead of calling
            // directly into DB operations.

            // providers for data that need to be marshalled over by the AppServerCallbackWorker
            // provides data thru AS queries during IFrameworkFunctionality.SetKeywordValue
            OnBaseKeywordDataForDocumentProvider keywordDataProvider = (docID, keywordID) =>
            {
                throw new NotImplementedException();
            };
            OnBaseNoteDataProvider noteProvider = (docID) =>
            {
                throw new NotImplementedException();
            };
            OnBaseFileExtensionsProvider fileExtensionsProvider = () =>
            {
                return _fileExtensionFileTypeMap;
            };

            // callbacks for actions that must be called thru AppServer
            IAppServerCallbacks callbacks = new AppServerCallbacks(_dataAccess,
                keywordDataProvider,
                noteProvider,
                fileExtensionsProvider,
                tempDataManager,
                logger);

            // create random worker identifier for sub-process-to-appserver comms
            string appServerWorkerIdentifier = $"TPCFCallbackWorker{Guid.NewGuid().ToString()}";
            // The same timeout is used for two things: it is the callback worker's cancellation
            // deadline, and it is passed to the returned logic object.
            TimeSpan callbackTimeout = TimeSpan.FromSeconds(_settings.WorkerSubConnectionTimeoutSeconds);

            // launch callback worker to handle sub-process-to-appserver comms in the background (it will execute until all connections are disconnected)
            IPacketTransportServer<TPCFMessage> serverConnection = _factory.GetServerConnection(appServerWorkerIdentifier);

            // This task runs without being awaited and without any observation of its faults, so
            // an exception inside Serve never reaches the caller.
            Task.Factory.StartNew(() =>
            {
                // The token source starts counting when the task begins. The worker is cancelled
                // once callbackTimeout has passed, whether or not any connection is still open.
                using (CancellationTokenSource cts = new CancellationTokenSource(callbackTimeout))
                {
                    using (CallbackWorker worker = new CallbackWorker(serverConnection, callbacks, logger, cts.Token))
                    {
                        worker.Serve();
                    }
                }
            });

            // create sub-process worker via dispatcher
            string conversionWorkerIdentifier = _factory.GetDispatcher().CreateConnection(appServerWorkerIdentifier);

            return new WorkerFileAccessLogic(_factory, diskGroupNum, documentID, conversionWorkerIdentifier, callbackTimeout, logger);
        }

        /// <summary>
        /// Returns an instance of <c>ITPCFConversionLogic</c> that will invoke conversion operations in-memory.
        /// </summary>
        public ITPCFConversionLogic GetLocalConversionLogic(long diskGroupNum, long documentID, ITempDataManager tempDataManager, ITPCFLogger logger)
        {
            IConversionPluginRecord record = _dataAccess.GetConversionPluginForDiskGroup(diskGroupNum);

            ConversionPlugin plugin = _conversionPluginLoader.LoadPlugin(record, logger);
            IFrameworkFunctionality frameworkFunctionality = GetLocalFrameworkFunctionality(diskGroupNum, documentID, tempDataManager, logger);
            // This builds a second, separate framework functionality and source data builder for
            // the file-access side, so conversion and file access do not share that state.
            ITPCFFileAccessLogic fileOperations = GetLocalFileAccessLogic(diskGroupNum, documentID, tempDataManager, logger);

            return new LocalConversionLogic(diskGroupNum, frameworkFunctionality, _fileExtensionFileTypeMap, _dataAccess, plugin, fileOperations, logger);
        }

        /// <summary>
        /// Returns an instance of <c>ITPCFConversionLogic</c> that will invoke conversion operations by creating a sub-process
        /// and calling the desired conversion operations.
        /// </summary>
        public ITPCFConversionLogic GetWorkerConversionLogic(
            OnBaseKeywordDataForDocumentProvider keywordDataProvider,
            OnBaseNoteDataProvider noteProvider,
            ITempDataManager tempDataManager,
            ITPCFLogger logger)
        {

            // The map is handed out by reference, so the worker side sees this provider's live
            // dictionary.
            OnBaseFileExtensionsProvider fileExtensionsProvider = () =>
            {
                return _fileExtensionFileTypeMap;
            };

            // callbacks for actions that must be called thru AppServer
            IAppServerCallbacks callbacks = new AppServerCallbacks(_dataAccess,
                keywordDataProvider,
                noteProvider,
                fileExtensionsProvider,
                tempDataManager,
                logger);

            // create random worker identifier for sub-process-to-appserver comms
            string appServerWorkerIdentifier = $"TPCFCallbackWorker{Guid.NewGuid().ToString()}";
            TimeSpan callbackTimeout = TimeSpan.FromSeconds(_settings.WorkerSubConnectionTimeoutSeconds);

            // launch callback worker to handle sub-process-to-appserver comms in the background (it will execute until all connections are disconnected)
            IPacketTransportServer<TPCFMessage> pipe = _factory.GetServerConnection(appServerWorkerIdentifier);

            Task.Factory.StartNew(() =>
            {
                using (CancellationTokenSource cts = new CancellationTokenSource(callbackTimeout))
                {
                    // The CallbackWorker is disposed before the token source, because the using
                    // blocks unwind in reverse order.
                    using (CallbackWorker worker = new CallbackWorker(pipe, callbacks, logger, cts.Token))
                    {
                        worker.Serve();
                    }
                }

            });

            // create sub-process worker via dispatcher
            string conversionWorkerIdentifier = _factory.GetDispatcher().CreateConnection(appServerWorkerIdentifier);

            return new WorkerConversionLogic(_factory, conversionWorkerIdentifier, callbackTimeout, logger);
        }

        /// <summary>
        /// Returns an instance of <c>IFrameworkFunctionality</c> that will update a document directly in-memory.
        /// </summary>
        private IFrameworkFunctionality GetLocalFrameworkFunctionality(long diskGroupNum, long documentID, ITempDataManager tempDataManager, ITPCFLogger logger)
        {
            return new LocalFrameworkFunctionality(_fileExtensionFileTypeMap, tempDataManager, _dataAccess, logger, diskGroupNum, documentID);
        }
    }
}
