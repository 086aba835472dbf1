/*
 * Pulls a document's page files from their source through a file-access logic object and sorts
 * them into a ConversionResult, one rendition per revision and file type. For each page it fetches
 * the data, works out the file type, then finds or creates the matching rendition. It adds the
 * content if the rendition holds images, or sets it if the rendition holds a single file. The file
 * type comes from what the plugin reported, then from the file extension, then from the document's
 * own file type, and the load aborts with a FrameworkException when none of these gives a known
 * type.
 */
using Meldanix.ConversionFrameworkPluginInterface;
using Meldanix.PlatterManagement.F3;
using Meldanix.ThirdPartyConversionFramework.Common;
using Meldanix.ThirdPartyConversionFramework.Common.Interfaces;
using System.Collections.Generic;
using System.IO;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal class SourceFileLoader : ISourceFileLoader
    { 
        private readonly IF3Context _conversionContext;
        private readonly IF3LoggerFactory _f3LoggerFactory;
        private readonly PluginIntfImpl.ConversionFactory _conversionFactory;
        private readonly FileTypeProvider _fileTypeProvider;

        internal SourceFileLoader(PluginIntfImpl.ConversionFactory conversionFactory,
                                FileTypeProvider f3FileTypeHelper, 
                                IF3Context conversionContext, 
                                IF3LoggerFactory f3LoggerFactory)
        {
            _conversionFactory = conversionFactory;
            _fileTypeProvider = f3FileTypeHelper;
            _conversionContext = conversionContext;
            _f3LoggerFactory = f3LoggerFactory;
        }
        
        /// <summary>
        /// Pages are handled in the order given, and an empty sequence returns an empty
        /// ConversionResult. Pages that share a revision and file type land in one rendition: for
        /// example, pages (rev 1, type 5), (rev 1, type 5) and (rev 2, type 5) give two renditions,
        /// the first receiving both rev 1 pages. A rendition that is neither an image nor a
        /// single-file rendition stops the whole load with an exception.
        /// </summary>
        public virtual IConversionResult GetFilesFromSource(ITPCFFileAccessLogic fileAccessLogic, ITempDataManager tempDataManager,
            ISourceFileLoaderConversionDocumentAdapter documentAdapter, IEnumerable<ISourceFileInfo> pages, ITPCFLogger pluginLogger)
        {
            var conversionResult = new ConversionResult();
            var firstPage = true;

            foreach (ISourceFileInfo page in pages)
            {
                //ensure the file access logic is still valid
                if (!firstPage)
                {
                    // Before every page after the first, the file-access logic may be replaced by
                    // a refreshed instance. The first page always uses the instance passed in.
                    fileAccessLogic = _conversionFactory.RefreshFileAccessLogicIfNeeded(fileAccessLogic, documentAdapter.ConversionDiskGroupNum,
                        documentAdapter.DocumentId, tempDataManager, pluginLogger);
                }

                //get the file data for the requested page
                ISourceData pageData = fileAccessLogic.GetSourceFile(page.FileIdentifier);

                (var fileType, string extension) = DetermineFileType(pageData, documentAdapter);

                //if this is the ConversionResult's first file of this rev/ftype combo
                //  then create a new one with the right settings
                IResultRendition result =
                    GetResultRendition(conversionResult, page.DocRevNum, fileType.ID);

                //add the data as appropriate
                if (result is IImageRendition imageResult)
                {
                    imageResult.AddFile(pageData.Content);
                }
                else if (result is ISingleFileRendition fileResult)
                {
                    fileResult.SetFile(pageData.Content);
                }
                else
                {
                    throw new FrameworkException("IResultRendition is unsupported type: " + result.GetType().Name);
                }
                firstPage = false;
            }

            return conversionResult;
        }

        /// <summary>
        /// Because both lookups are get-or-create, a later page with the same revision and file
        /// type reuses the rendition created for an earlier page. The method is virtual, so a
        /// subclass can change how renditions are chosen.
        /// </summary>
        internal virtual IResultRendition GetResultRendition(IConversionResult conversionResult, long docRevNum,
            long fileTypeID)
        {
            return conversionResult.Document.GetOrCreateRevision(docRevNum).GetOrCreateRendition(fileTypeID);
        }

        /// <summary>
        /// Example: the plugin returns FileTypeID 0, no extension, and the FileIdentifier
        /// "page1.tif". The extension becomes ".tif" and is mapped to a file type. If there is no
        /// mapping, a warning is logged and the document's FileTypeId is used instead. The returned
        /// extension falls back to the resolved type's own extension.
        /// </summary>
        private (IFileType, string extension) DetermineFileType(ISourceData sourceData,
            ISourceFileLoaderConversionDocumentAdapter documentAdapter)
        {
            IFileType fileType = null;

            long docTypeFileTypeId = documentAdapter.FileTypeId;
            string extension = sourceData.Content.FileExtension;

            if (string.IsNullOrEmpty(extension))
            {
                // Path.GetExtension returns the extension with its leading dot, or an empty string
                // when the identifier has none.
                extension = Path.GetExtension(sourceData.FileIdentifier);
            }

            //The source data the plugin returned didn't specify a file type.
            long newFtype = sourceData.Content.FileTypeID;
            // A nonzero FileTypeID from the plugin wins outright; in that case the extension is
            // never used for the lookup and is only returned.
            if (newFtype == 0)
            {
                //If the plugin specified a valid extension, 
                //use that extension to determine the new file type ID
                if (StringUtils.IsNotNullOrEmpty(extension))
                {
                    var extToMime = _fileTypeProvider.GetFileTypeToExtensionMimeType(extension);
                    if (extToMime != null)
                    {
                        newFtype = extToMime.FileTypeID;
                    }
                    else
                    {
                        var tracking = new DocumentTrackingInfo(
                            documentAdapter.ConversionDiskGroupNum, documentAdapter.DocumentId);
                        var logger = _f3LoggerFactory.GetDocumentLogger(tracking, _conversionContext);
                        logger.LogWarning("Could not Map Extension {0} to File Type", extension);
                    }
                }
            }

            // if the new ftype still isn't valid, use the ftype from the document.
            if (newFtype == 0)
            {
                // This is the last fallback. If the document's FileTypeId is also unknown to the
                // provider, the lookup below yields null and the load aborts.
                newFtype = docTypeFileTypeId;
            }

            //get the IFileType implementation
            fileType = _fileTypeProvider.GetFileTypeById(newFtype);
            if (fileType == null)
            {
                var tracking = new DocumentTrackingInfo(
                    documentAdapter.ConversionDiskGroupNum,
                    documentAdapter.DocumentId);
                var logger = _f3LoggerFactory.GetDocumentLogger(tracking, _conversionContext);
                logger.LogWarning("File Type number {0} is not valid", newFtype);
                throw new FrameworkException("The resultant FileTypeObj is null during File Type Resolution. Aborting.");
            }

            // if our extension STILL isn't specified, use the default from the FileType object.
            if (StringUtils.IsNullOrEmpty(extension) && (fileType != null))
            {
                // The extension is taken from the file type only when neither the content nor the
                // identifier supplied one.
                extension = fileType.Extension;
            }

            return (fileType, extension);
        }
    }
}
