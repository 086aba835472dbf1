using Meldanix.ConversionFrameworkPluginInterface;
using Meldanix.ThirdPartyConversionFramework.Common.Content;
using Meldanix.ThirdPartyConversionFramework.Common.Interfaces;
using Meldanix.ThirdPartyConversionFramework.Subprocess;
using System.Collections.Generic;

namespace Meldanix.ThirdPartyConversionFramework.OnBaseWorker
{
    /// <summary>
    /// Runs inside the host process and serves the worker's callback requests. Data lookups go to
    /// ITPCFDataAccess, and keywords, notes and extensions go to the delegates passed in.
    /// </summary>
    public class AppServerCallbacks : IAppServerCallbacks
    {
        private ITPCFDataAccess _dataAccess;
        OnBaseKeywordDataForDocumentProvider _keywordsProvider;
        OnBaseNoteDataProvider _notesProvider;
        OnBaseFileExtensionsProvider _fileExtensionsProvider;
        private ITempDataManager _tempDataManager;
        private ITPCFLogger _logger;

        public AppServerCallbacks(ITPCFDataAccess dataAccess, OnBaseKeywordDataForDocumentProvider keywordsDataProvider, OnBaseNoteDataProvider notesProvider, OnBaseFileExtensionsProvider fileExtensionsProvider, ITempDataManager tempDataManager, ITPCFLogger logger)
        {
            _dataAccess = dataAccess;
            _keywordsProvider = keywordsDataProvider;
            _notesProvider = notesProvider;
            _fileExtensionsProvider = fileExtensionsProvider;
            _tempDataManager = tempDataManager;
            _logger = logger;
        }

        /// <summary>
        /// Returns ConversionPluginDatasourceRecord for the specified diskGroup, and all PluginParams specified for the conversion plugin.
        /// </summary>
        public (IConversionPluginRecord, List<IPluginParam>) GetConversionPluginInfo(long conversionDiskGroupNum)
        {
            // If no plugin is configured for the disk group and this returns null, the next line
            // throws before any parameters are read.
            var plugin = _dataAccess.GetConversionPluginForDiskGroup(conversionDiskGroupNum);
            var parameters = _dataAccess.GetPluginParams(plugin.PluginNum);

            return (plugin, parameters);
        }

        /// <summary>
        /// Returns FileAccessPluginDatasourceRecord for the specified diskGroup, and all PluginParams specified for the file acess plugin.
        /// </summary>
        public (IConversionPluginRecord, List<IPluginParam>) GetFileAccessPluginInfo(long conversionDiskGroupNum)
        {
            var plugin = _dataAccess.GetFileAccessPluginForDiskGroup(conversionDiskGroupNum);
            var parameters = _dataAccess.GetPluginParams(plugin.PluginNum);
            return (plugin, parameters);
        }

        /// <summary>
        /// Returns all of the document's keyword values for the specified keyword type.
        /// </summary>
        public List<string> GetKeywords(long documentID, long keywordID)
        {
            // Any exception the provider throws propagates back across the callback pipe. In
            // GetWorkerFileAccessLogic this provider always throws.
            return _keywordsProvider(documentID, keywordID);
        }

        /// <summary>
        /// Returns all of the document's Note records.
        /// </summary>
        public List<INoteData> GetNotes(long documentID)
        {
            return _notesProvider(documentID);
        }

        /// <summary>
        /// Returns mapping of OnBase file extensions to file types.
        /// </summary>
        public Dictionary<string, long> GetOnBaseFileExtensionMap()
        {
            // This returns the same dictionary instance on each call, not a copy.
            return _fileExtensionsProvider();
        }

        /// <summary>
        /// Returns a temp file with the requested extension that can be written to. When the resulting stream is disposed of,
        /// the file will be deleted.
        /// </summary>
        public FileContent GetTempFile(string extension)
        {
            // The caller owns the returned content. Disposing it is what deletes the file.
            return _tempDataManager.GetTempFile(extension);
        }

        /// <summary>
        /// Deletes a file on dispose of stream.
        /// </summary>
        public void ManageTempFile(string filepath)
        {
            // The file's deletion is tied to the temp data manager's cleanup rather than to any
            // stream here.
            _tempDataManager.ManageTempFile(filepath);
        }

        /// <summary>
        /// Logs an entry to the Conversion History monitor.
        /// </summary>
        public void LogToConversionHistory(long diskGroupNum, long itemNum, long action, long extraInfo, string message)
        {
            _dataAccess.InsertHistoryLogEntry(diskGroupNum, itemNum, action, extraInfo, message);
        }

        /// <summary>
        /// Write the specified log statement to the agent logs.
        /// </summary>
        public void WriteDiagnosticLog(TPCFLogLevel logLevel, string message)
        {
            switch (logLevel)
            {
                case TPCFLogLevel.Verbose:
                    _logger.LogVerbose(message);
                    break;
                case TPCFLogLevel.Debug:
                    _logger.LogDebug(message);
                    break;
                case TPCFLogLevel.Information:
                    _logger.LogInformation(message);
                    break;
                case TPCFLogLevel.Warning:
                    _logger.LogWarning(message);
                    break;
                case TPCFLogLevel.Error:
                    _logger.LogError(message);
                    break;
                case TPCFLogLevel.Fatal:
                    _logger.LogFatal(message);
                    break;
                // An unrecognized level is not dropped. It is logged at Error level with a prefix
                // so it can still be seen.
                default:
                    _logger.LogError($"Unknown error type. Message: {message}");
                    break;
            }
        }
    }
}
