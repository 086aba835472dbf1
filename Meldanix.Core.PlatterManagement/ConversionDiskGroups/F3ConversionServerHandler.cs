/*
 * Sends one document's conversion to a remote conversion server and reports whether it succeeded.
 * The handler builds a per-document logger, gets a client for the server URL and sends a
 * ConvertDocumentRequest. An unsuccessful response becomes an ExceptionOnConversionServer, which
 * is logged and turned into a false return.
 */
using System;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal class F3ConversionServerHandler
    {
        private readonly IF3ServiceClientFactory _f3ServiceClientFactory;
        private readonly Meldanix.PlatterManagement.F3.IF3Context _conversionContext;
        private readonly IF3LoggerFactory _loggerFactory;

        public F3ConversionServerHandler(IF3ServiceClientFactory f3ServiceClientFactory, Meldanix.PlatterManagement.F3.IF3Context conversionContext, IF3LoggerFactory loggerFactory)
        {
            _f3ServiceClientFactory = f3ServiceClientFactory;
            _conversionContext = conversionContext;
            _loggerFactory = loggerFactory;
        }

        internal virtual bool ConvertViaServer(string conversionServerUrl, IConvertViaServerDocumentAdapter documentInfo)
        {
            // Log entries for this call are scoped to the document's conversion disk group and ID
            // through DocumentTrackingInfo.
            var documentLogger = _loggerFactory.GetDocumentLogger(
                new DocumentTrackingInfo(documentInfo.ConversionDiskGroupNum, documentInfo.DocumentId),
                _conversionContext);
            documentLogger.LogInformation("Dispatching conversion to {0}", conversionServerUrl);
            var conversionServerClient = _f3ServiceClientFactory.GetF3ServiceClient(conversionServerUrl);

            var request = new ConvertDocumentRequest
            {
                DocumentId = documentInfo.DocumentId,
                ConversionDiskGroupNum = documentInfo.ConversionDiskGroupNum,
                OnlyNeedFiles = documentInfo.OnlyNeedsFiles
            };

            ConvertDocumentResponse response;
            try
            {
                response = conversionServerClient.ConvertDocument(request);
                if (!response.Success)
                {
                    throw new ExceptionOnConversionServer("Error on Conversion Server: " + response.ErrorMessage);
                }
            }
            catch (ExceptionOnConversionServer ex)
            {
                ErrorViewerWriter.Write(ex, null, LogLevel.Error);
                documentLogger.LogInformation($"Error converting document {documentInfo.DocumentId}: {ex.Message}");
                return false;
            }

            // Reaching this line means Success was true, so this return is always true.
            return response.Success;
        }
    }

    /// <summary>
    /// Marks a failure reported in the server's response, which keeps it apart from other
    /// exceptions in the handler's catch.
    /// </summary>
    internal class ExceptionOnConversionServer : Exception
    {
        public ExceptionOnConversionServer(string message)
            : base(message)
        {
        }
    }
}
