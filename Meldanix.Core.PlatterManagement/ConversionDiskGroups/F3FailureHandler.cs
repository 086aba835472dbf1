/*
 * Records conversion failures for documents in the failure data store. BeginFailureTracking
 * inserts a ConversionStarted entry, UpdateStoredResultsFailureStatus moves it to
 * StoreResultsStarted, and EndFailureTracking removes it after a run. When a conversion fails,
 * DoFailureTracking maps the exception to an error class and code, stores them, and uses the
 * stored status to decide which queue loses the document.
 */
using System;

using Meldanix.PlatterManagement.F3;
using Meldanix.ThirdPartyConversionFramework.Common;
using Meldanix.ThirdPartyConversionFramework.Common.Interfaces;
using Meldanix.Types;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal class F3FailureHandler : IF3FailureHandler
    {
        private readonly long _failureThreshold;

        private IF3FailureHandlerDataAccess _failureHandlerDataAccess;
        private IF3Context _conversionContext;
        private IF3LoggerFactory _f3LoggerFactory;

        internal F3FailureHandler(ISettingsCache settings, IF3FailureHandlerDataAccess failureHandlerDataAccess, IF3Context conversionContext, IF3LoggerFactory f3LoggerFactory)
        {
            // Falls back to 5 when the settings cache or its Settings object is null.
            _failureThreshold = settings?.Settings?.FailureThreshold ?? 5;

            _failureHandlerDataAccess = failureHandlerDataAccess;
            _conversionContext = conversionContext;
            _f3LoggerFactory = f3LoggerFactory;
        }

        public virtual void BeginFailureTracking(DocumentTrackingInfo documentTrackingInfo, long failurePriority)
        {
            try
            {
                _failureHandlerDataAccess.InsertDocFailure(documentTrackingInfo.DocumentNum, documentTrackingInfo.DiskGroupNum, F3FailureStatus.ConversionStarted, failurePriority);
            }
            catch (CollisionException ce)
            {
                _f3LoggerFactory.GetDocumentLogger(documentTrackingInfo, _conversionContext).LogError(ce.Message);
            }
        }

        public virtual void EndFailureTracking(DocumentTrackingInfo documentTrackingInfo)
        {
            _failureHandlerDataAccess.RemoveDocumentFromFailureQueue(documentTrackingInfo.DocumentNum);
        }

        public virtual void UpdateStoredResultsFailureStatus(DocumentTrackingInfo documentTrackingInfo)
        {
            try
            {
                _failureHandlerDataAccess.UpdateDocFailureStatus(documentTrackingInfo.DocumentNum, F3FailureStatus.StoreResultsStarted);
            }
            catch (DocumentNotFoundException dnfe)
            {
                _f3LoggerFactory.GetDocumentLogger(documentTrackingInfo, _conversionContext).LogError(dnfe.Message);
            }
        }

        public virtual void DoFailureTracking(DocumentTrackingInfo documentTrackingInfo, Exception ex)
        {
            // Type tests run in order and the first match wins, so a type deriving from one tested
            // later must stay above it.
            if (ex is Meldanix.ConversionFrameworkPluginInterface.PluginException pex)
            {
                DoFailureTracking(documentTrackingInfo, pex.Message, Common.Core.Model.PlatterManagement.ErrorClass.ConversionPluginError, pex.ErrorCode);
                return;
            }

            if (ex is ThirdPartyConversionFramework.Common.FrameworkException fex)
            {
                // Framework errors carry no code of their own, so 0 is stored.
                DoFailureTracking(documentTrackingInfo, fex.Message, Common.Core.Model.PlatterManagement.ErrorClass.FrameworkError, 0);
                return;
            }

            if (ex is ThirdPartyConversionFramework.Common.ExceptionFromWorker wex)
            {
                // For worker exceptions the class comes from the original type name and the code
                // from the original error code.
                DoFailureTracking(documentTrackingInfo, wex.Message, DetermineErrorClass(wex.OriginalExceptionType), wex.OriginalErrorCode);
                return;
            }

            if (ex is MeldanixException hex)
            {
                DoFailureTracking(documentTrackingInfo, hex.Message, Common.Core.Model.PlatterManagement.ErrorClass.OtherException, hex.HResult);
                return;
            }

            DoFailureTracking(documentTrackingInfo, ex.Message, Common.Core.Model.PlatterManagement.ErrorClass.GenericException, ex.HResult);
        }

        private void DoFailureTracking(DocumentTrackingInfo documentTrackingInfo, string errorMessage, Common.Core.Model.PlatterManagement.ErrorClass errorClass, long errorCode)
        {
            // The logger is created before the try so the catch can use it.
            ITPCFLogger logger = _f3LoggerFactory.GetDocumentLogger(documentTrackingInfo, _conversionContext);
            try
            {
                _failureHandlerDataAccess.InsertOrUpdateDocErrors(documentTrackingInfo.DocumentNum, errorMessage, errorClass, errorCode);

                F3FailureStatus? status = _failureHandlerDataAccess.GetDocFailureStatus(documentTrackingInfo.DocumentNum);

                // A null status compares unequal, so it takes the else branch like any status
                // other than ConversionStarted.
                if (status == F3FailureStatus.ConversionStarted)
                {
                    _failureHandlerDataAccess.RemoveDocumentFromFailureQueue(documentTrackingInfo.DocumentNum);
                }
                else
                {
                    _failureHandlerDataAccess.RemoveDocumentFromDocQueue(documentTrackingInfo.DocumentNum);
                }
            }
            catch (Exception ex)
            {
                logger.LogError(ex);
                logger.LogError($"Unexpected exception while recording error information for {documentTrackingInfo.DocumentNum}");
            }
        }

        private static Common.Core.Model.PlatterManagement.ErrorClass DetermineErrorClass(string exceptionType)
        {
            // Exact, case-sensitive comparison: "PluginException" gives ConversionPluginError,
            // while null or a qualified name such as "System.IO.IOException" gives
            // GenericException; OtherException is never returned here.
            if (exceptionType == "PluginException")
            {
                return Common.Core.Model.PlatterManagement.ErrorClass.ConversionPluginError;
            }

            if (exceptionType == "FrameworkException")
            {
                return Common.Core.Model.PlatterManagement.ErrorClass.FrameworkError;
            }

            return Common.Core.Model.PlatterManagement.ErrorClass.GenericException;
        }
    }
}
