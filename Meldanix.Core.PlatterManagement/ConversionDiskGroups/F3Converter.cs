/*
 * Converts one queued document for a disk group in one of two ways. It either only fetches the
 * document's source files through a file-access plugin, or runs a full conversion through a
 * conversion plugin. Convert picks the way from the conversion type, builds a plugin logger tagged
 * with the disk group and document IDs, gets the matching logic from the logic provider and hands
 * off. Both ways then run the same steps in the same order: find the files, produce an
 * IConversionResult, write a history entry, store the results and migrate file identifiers.
 */
using System;
using Meldanix.ConversionFrameworkPluginInterface;
using Meldanix.PlatterManagement.DataObjects;
using Meldanix.PlatterManagement;
using Meldanix.PlatterManagement.F3;
using Meldanix.ThirdPartyConversionFramework.Common.Interfaces;
using Meldanix.ThirdPartyConversionFramework;
using System.IO;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal class F3Converter
    {
        private IF3Context _conversionContext;
        private IF3LoggerFactory _f3LoggerFactory;
        private IF3PluginManager _pluginManager;
        private F3HistoryLogWriter _historyLogWriter;
        private IConversionFileFinder _conversionFileFinder;
        private IStoreResultsHandler _storeResultsHandler;
        private ISourceFileLoader _sourceFileLoader;
        private FileIdentifierMigrationHandler _fileIdentifierHandler;
        private ILogicProvider _logicProvider;
        internal F3Converter(IF3Context conversionContext, IF3LoggerFactory f3LoggerFactory, IF3PluginManager pluginManager,
            F3HistoryLogWriter historyLogWriter, IConversionFileFinder conversionFileFinder, ISourceFileLoader sourceFileLoader,
            IStoreResultsHandler storeResultsHandler, FileIdentifierMigrationHandler fileIdentifierHandler, ILogicProvider logicProvider)
        {
            _conversionContext = conversionContext;
            _f3LoggerFactory = f3LoggerFactory;
            _pluginManager = pluginManager;
            _historyLogWriter = historyLogWriter;
            _conversionFileFinder = conversionFileFinder;
            _sourceFileLoader = sourceFileLoader;
            _storeResultsHandler = storeResultsHandler;
            _fileIdentifierHandler = fileIdentifierHandler;
            _logicProvider = logicProvider;
        }

        /// <summary>
        /// Only ConversionDiskGroupType.FileAccessOnly takes the fetch-only way. Every other value
        /// runs a full conversion, so a new type value would fall into the full path unless this
        /// check changes.
        /// </summary>
        internal virtual void Convert(ConversionDocumentAdapter documentAdapter, Diskgroup diskgroup, ITempDataManager tempDataManager, ConversionDiskGroupType conversionType)
        {
            var trackingInfo = new DocumentTrackingInfo(diskgroup.ID, documentAdapter.DocumentId);

            // Looked up before the branch because both log messages include the file-access
            // plugin's information string, even when the conversion plugin does the work.
            var fileAccessPluginRecord = _pluginManager.GetFileAccessPluginForDiskGroup(documentAdapter.ConversionDiskGroupNum);
            if (conversionType == ConversionDiskGroupType.FileAccessOnly)
            {
                var conversionInfoString = $"Converting Document ID: {documentAdapter.DocumentId} using File Access Plugin: {fileAccessPluginRecord.GetInformationString()}";
                // The logger is built from the file-access plugin record, so fetch-only messages
                // are attributed to that plugin rather than to a conversion plugin.
                var fileAccessLogger = _f3LoggerFactory.GetPluginLogger(trackingInfo, fileAccessPluginRecord, _conversionContext);
                fileAccessLogger.LogInformation(conversionInfoString);
                var fileAccessLogic = _logicProvider.GetFileAccessLogic(documentAdapter.ConversionDiskGroupNum, documentAdapter.DocumentId, tempDataManager, fileAccessLogger);
                FileAccessOnlyConversion(fileAccessLogic, tempDataManager, diskgroup, documentAdapter, fileAccessLogger);
            }
            else
            {
                var convPluginRecord = _pluginManager.GetConversionPluginForDiskGroup(documentAdapter.ConversionDiskGroupNum);
                var conversionInfoString = $"Converting Document ID: {documentAdapter.DocumentId} using Conversion Plugin: {convPluginRecord.GetInformationString()}"
                    + $" with File Access Plugin: {fileAccessPluginRecord.GetInformationString()}";
                var conversionLogger = _f3LoggerFactory.GetPluginLogger(trackingInfo, convPluginRecord, _conversionContext);
                conversionLogger.LogInformation(conversionInfoString);
                var conversionLogic = _logicProvider.GetConversionLogic(documentAdapter.ConversionDiskGroupNum, documentAdapter.DocumentId, tempDataManager, conversionLogger);
                FullConversion(conversionLogic, diskgroup, documentAdapter, conversionLogger);
            }
        }

        /// <summary>
        /// No conversion logic runs here. The files found for the document are loaded from the
        /// source, and the loader's result document is stored as the output.
        /// </summary>
        internal void FileAccessOnlyConversion(ITPCFFileAccessLogic fileAccessLogic, ITempDataManager tempDataManager, Diskgroup diskgroup, ConversionDocumentAdapter documentAdapter, ITPCFLogger pluginLogger)
        {
            var fileList = _conversionFileFinder.FindFilesToConvert(documentAdapter);
            IConversionResult conversionResult = _sourceFileLoader.GetFilesFromSource(fileAccessLogic, tempDataManager, documentAdapter, fileList, pluginLogger);
            // The history entry is keyed by the disk group ID here, while FullConversion passes a
            // plugin record instead.
            _historyLogWriter.WriteHistoryLogEntry_PerformedConversion(diskgroup.ID, documentAdapter.DocumentId);
            // Auxiliary documents are passed as null because loading source files produces only
            // the main document.
            _storeResultsHandler.StoreResults(diskgroup, documentAdapter, pluginLogger, conversionResult.Document, null);
            // Identifier migration runs only after the results are stored.
            _fileIdentifierHandler.MigrateFileIdentifiers(documentAdapter);
        }

        /// <summary>
        /// The plugin record is looked up by diskgroup.ID, while Convert looks it up by the
        /// adapter's ConversionDiskGroupNum.
        /// </summary>
        internal void FullConversion(ITPCFConversionLogic conversionLogic, Diskgroup diskgroup, ConversionDocumentAdapter documentAdapter, ITPCFLogger pluginLogger)
        {
            var convPluginRecord = _pluginManager.GetConversionPluginForDiskGroup(diskgroup.ID);
            var fileList = _conversionFileFinder.FindFilesToConvert(documentAdapter);
            // The adapter combines the disk group and the found file list into the object the
            // plugin logic converts.
            var docToConvert = documentAdapter.AsDocumentToConvert(diskgroup, fileList);
            IConversionResult result = conversionLogic.ConvertDocument(docToConvert);
            _historyLogWriter.WriteHistoryLogEntry_PerformedConversion(convPluginRecord, documentAdapter.DocumentId);
            // Unlike the fetch-only path, this passes the result's AuxDocuments along with the
            // main document.
            _storeResultsHandler.StoreResults(diskgroup, documentAdapter, pluginLogger, result.Document, result.AuxDocuments);
            _fileIdentifierHandler.MigrateFileIdentifiers(documentAdapter);
        }
    }
}
