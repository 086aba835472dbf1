/*
 * Converts one document in-process on a conversion disk group. ConvertLocally logs the start and
 * takes a per-document lock, and only while it holds the lock does it run ConvertLocallyInternal.
 * That method validates the document and disk group, then hands the work to the F3 converter with
 * a temp-data manager scoped to the call. Any exception from locking, validation or conversion is
 * caught in ConvertLocally and written to the history log, the error viewer and the document log.
 * It is also passed to the failure handler, so callers only ever see true or false.
 */
using Meldanix.PlatterManagement.F3;
using Meldanix.ThirdPartyConversionFramework.Common;
using Meldanix.ThirdPartyConversionFramework.Common.Interfaces;
using Meldanix.Logging;
using Meldanix.PlatterManagement.DataObjects;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal class PlaceholderRenditionHandler
    {
        private readonly IF3Context _conversionContext;
        private readonly IF3LoggerFactory _loggerFactory;
        private readonly F3Converter _f3Converter;
        private readonly IF3FailureHandler _failureHandler;
        private readonly F3HistoryLogWriter _historyLogWriter;
        private readonly IF3DocumentLockFactory _f3DocumentLockHandler;
        private readonly TempDataManagerFactory _tempDataManagerFactory;

        internal PlaceholderRenditionHandler(IF3Context conversionContext,
                                           IF3LoggerFactory loggerFactory,
                                           F3Converter f3Converter,
                                           IF3FailureHandler failureHandler,
                                           F3HistoryLogWriter historyLogWriter,
                                           IF3DocumentLockFactory f3DocumentLockHandler,
                                           TempDataManagerFactory tempDataManagerFactory)
        {
            _conversionContext = conversionContext;
            _loggerFactory = loggerFactory;
            _f3Converter = f3Converter;
            _failureHandler = failureHandler;
            _historyLogWriter = historyLogWriter;
            _f3DocumentLockHandler = f3DocumentLockHandler;
            _tempDataManagerFactory = tempDataManagerFactory;
        }

        /// <summary>
        /// Returns true whenever no exception escapes, including when TryLock returns false: in
        /// that case nothing is converted, no failure is tracked, and the caller still gets true.
        /// Returns false only after failure tracking has run.
        /// </summary>
        internal virtual bool ConvertLocally(ConversionDocumentAdapter documentInfo,
            ConversionDiskGroupType conversionType, Diskgroup diskgroup)
        {
            // The logger is created before the try block so the catch block can write to the same
            // document log.
            var logger = _loggerFactory.GetDocumentLogger(new DocumentTrackingInfo(documentInfo), _conversionContext);

            try
            {
                if (documentInfo.OnlyNeedsFiles)
                {
                    logger.LogInformation($"Re-converting document {documentInfo.DocumentId} to re-generate temp files.");
                }
                else
                {
                    logger.LogInformation($"Converting document {documentInfo.DocumentId}.");
                }

                // The using block disposes the lock when conversion returns or throws, and that
                // happens before the catch block below runs, so failure handling takes place with
                // the lock already released.
                using (IF3DocumentLock docLock = _f3DocumentLockHandler.CreateF3DocumentLock(documentInfo))
                {
                    if (docLock.TryLock())
                    {
                        ConvertLocallyInternal(documentInfo, conversionType, diskgroup, logger);
                        //In the event that an error occurs here, the conversion failure needs to be handled (failed count incremented, etc.).
                        //  For direct conversions that were converted via the server, the ConversionFailureHandler's End method will do the failure tracking, but we don't want that in a direct conversion.
                    }
                }
                return true;
            }
            catch (System.Exception ex)
            {
                _historyLogWriter.WriteHistoryLogEntry_Error(documentInfo.ConversionDiskGroupNum, documentInfo.DocumentId, ex.Message);
                ErrorViewerWriter.Write(ex);
                logger.LogInformation($"Error converting document {documentInfo.DocumentId}: {ex.Message}");

                // Failure tracking runs for every caught exception, whichever step threw it: a
                // validation check, the lock or the converter.
                _failureHandler.DoFailureTracking(new DocumentTrackingInfo(documentInfo), ex);

                return false;
            }
        }

        /// <summary>
        /// The checks run in a fixed order, and each throws a FrameworkException that
        /// ConvertLocally catches: the document type must be renditionable, the disk group must
        /// exist and be a conversion disk group, and the conversion type must not be None. A
        /// temp-data manager is created only after every check passes.
        /// </summary>
        private void ConvertLocallyInternal(ConversionDocumentAdapter documentInfo, ConversionDiskGroupType conversionType, Diskgroup diskgroup, ITPCFLogger logger)
        {
            if (!documentInfo.IsRenditionable)
            {
                throw new FrameworkException($"Document Type {documentInfo.DocumentTypeName} ({documentInfo.DocumentTypeId}) is not renditionable.");
            }

            if (diskgroup == null)
            {
                throw new FrameworkException($"Disk Group {documentInfo.ConversionDiskGroupNum} cannot be found in the database.");
            }

            if (!diskgroup.IsConversionDiskGroup())
            {
                throw new FrameworkException($"Disk Group {documentInfo.ConversionDiskGroupNum} is not a Conversion Disk Group.");
            }

            if (documentInfo.OnlyNeedsFiles)
            {
                // For a re-conversion that only regenerates temp files, the adapter is replaced by
                // the one GatherAuxDocInfo returns. That replacement is what the None check's
                // message and the converter see.
                documentInfo = documentInfo.GatherAuxDocInfo();
            }

            if (conversionType == ConversionDiskGroupType.None)
            {
                throw new FrameworkException($"No plugins configured for Conversion DiskGroup #{documentInfo.ConversionDiskGroupNum}");
            }

            // The temp-data manager is disposed when Convert returns or throws, so it is scoped to
            // this one conversion.
            using (var tempDataManager = _tempDataManagerFactory.Create(logger))
            {
                _f3Converter.Convert(documentInfo, diskgroup, tempDataManager, conversionType);
            }
        }
    }
}
