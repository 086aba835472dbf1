using Meldanix.ConversionFrameworkPluginInterface;
using Meldanix.ThirdPartyConversionFramework.Common;
using Meldanix.ThirdPartyConversionFramework.Common.Content;
using Meldanix.ThirdPartyConversionFramework.Common.Interfaces;
using System;
using System.Collections.Generic;
using System.IO;

namespace Meldanix.ThirdPartyConversionFramework.Implementations
{
    /// <summary>
    /// Provides conversion plugin developers with core conversion framework-related functions.
    /// See the class code for running information.
    /// </summary>
    public class LocalFrameworkFunctionality : ConversionFrameworkPluginInterface.IFrameworkFunctionality
    {
        /// <summary>
        /// Extension keys are stored without a leading dot, so callers' extensions are normalised
        /// to that form before lookup.
        /// </summary>
        private readonly Dictionary<string, long> _onbaseExtensionMap;
        private ITempDataManager _tempDataManager;
        private ITPCFDataAccess _dataAcccess;
        private ITPCFLogger _logger;
        private long _diskGroupNum;
        private long _documentID;

        /// <summary>
        /// Called on the main app's end, when the framwork calls 
        /// <see cref="ConverterPluginBase.PrepareForConversion"/>.
        /// </summary>
        /// <param name="onbaseExtensionMap"></param>
        /// <param name="dataAcccess"></param>
        /// <param name="logger"></param>
        /// <param name="diskGroupNum"></param>
        /// <param name="documentID"></param>
        public LocalFrameworkFunctionality(
            Dictionary<string, long> onbaseExtensionMap,
            ITempDataManager tempDataManager,
            ITPCFDataAccess dataAcccess,
            ITPCFLogger logger,
            long diskGroupNum,
            long documentID
        )
        {
            _onbaseExtensionMap = onbaseExtensionMap;
            _tempDataManager = tempDataManager;
            _dataAcccess = dataAcccess;
            _logger = logger;
            _diskGroupNum = diskGroupNum;
            _documentID = documentID;
        }

        /// <summary>
        /// Maps file extensions to OnBase FileTypeIDs.
        /// </summary>
        /// <param name="extension"></param>
        /// <returns></returns>
        public long MapExtensionToOnBaseFileType(string extension)
        {
            // ".pdf" and "pdf" both become "pdf". Only one leading dot is removed, so "..pdf"
            // becomes ".pdf". A null extension throws.
            if (extension.StartsWith("."))
            {
                extension = extension.Substring(1);
            }

            if (_onbaseExtensionMap.TryGetValue(extension, out long fileType))
            {
                return fileType;
            }
            else
            {
                // Zero means the extension is not in the map; callers must treat it as "no file
                // type" rather than a real ID.
                return 0;
            }
        }

        /// <summary>
        /// Writes to the OnBase FileConverter History for the document.
        /// </summary>
        /// <param name="action"></param>
        /// <param name="extraInfo"></param>
        /// <param name="message"></param>
        public void LogToConversionHistory(long action, long extraInfo, string message)
        {
            // The history entry is tied to the disk group and document given at construction, so
            // one instance must serve only that document.
            _dataAcccess.InsertHistoryLogEntry(_diskGroupNum, _documentID, action, extraInfo, message);
        }

        /// <summary>
        /// Writes to the OnBase diagnostic logs.
        /// </summary>
        /// <param name="message"></param>
        public void LogToDiagnostic(string message)
        {
            _logger.LogInformation("Plugin: " + message);
        }

        /// <summary>
        /// Make an <see cref="IContent"/> from a temp path that will be 
        /// automatically deleted at the end of the conversion.
        /// </summary>
        /// <param name="fullNameAndPath"></param>
        /// <returns></returns>
        public IContent MakeContentFromTempFile(string fullNameAndPath)
        {
            // The extension is taken with its leading dot, so "C:\t\a.tif" gives ".tif".
            FileContent content = new FileContent(fullNameAndPath, true);
            content.FileExtension = Path.GetExtension(fullNameAndPath);

            // Registering the path with the temp data manager is what makes this file temporary.
            // The other file-based factory skips this step.
            _tempDataManager.ManageTempFile(fullNameAndPath);

            return content;
        }

        /// <summary>
        /// Make an <see cref="IContent"/> from a path that will not 
        /// get deleted at the end of the conversion.
        /// </summary>
        /// <param name="fullNameAndPath"></param>
        /// <returns></returns>
        public IContent MakeContentFromNonDeletableFile(string fullNameAndPath)
        {
            FileContent content = new FileContent(fullNameAndPath, false);
            content.FileExtension = Path.GetExtension(fullNameAndPath);
            return content;
        }

        /// <summary>
        /// Makes an <see cref="IContent"/> instance from a stream. 
        /// If no file extension is provided, the FileProcessingLibrary 
        /// will not be able to detect the FileType.
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="extension"></param>
        /// <returns></returns>
        public IContent MakeContentFromStream(Stream stream, string extension)
        {
            // The stream goes through the temp data manager so its MemoryContent is cleaned up
            // with the other temp data. Only the extension is set here, so file type detection
            // depends on it.
            MemoryContent content = _tempDataManager.EnsureCleanupOfStream(stream);
            content.FileExtension = extension;
            return content;
        }


        /// <summary>
        /// Makes an <see cref="IContent"/> instance from a stream. Does not use the FileProcessingLibrary 
        /// for file detection.
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="fileTypeID"></param>
        /// <returns></returns>
        public IContent MakeContentFromStream(Stream stream, long fileTypeID)
        {
            MemoryContent content = _tempDataManager.EnsureCleanupOfStream(stream);
            // Only the file type ID is set here, with no extension, so this overload depends on
            // the caller passing a correct ID.
            content.FileTypeID = fileTypeID;
            return content;
        }
    }
}
