/*
 * Runs a conversion by sending it to a conversion server instead of converting in-process. It
 * copies the document id, conversion disk group number and files-only flag into a
 * ConvertViaServerDocumentAdapter and returns whatever the server handler reports for the URL
 * fixed at construction.
 */
namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal class ServerF3ConversionExecutor : IF3ConversionExecutor
    {
        private readonly string _conversionServerUrl;
        private readonly F3ConversionServerHandler _f3ConversionServerHandler;

        public ServerF3ConversionExecutor(string conversionServerUrl,
                                           F3ConversionServerHandler f3ConversionServerHandler)
        {
            _conversionServerUrl = conversionServerUrl;
            _f3ConversionServerHandler = f3ConversionServerHandler;
        }
        /// <summary>
        /// Only those three fields reach the server handler; nothing else on the
        /// ConversionDocumentInfo is passed along here.
        /// </summary>
        public bool ProcessDocumentConversion(ConversionDocumentInfo conversionDocumentInfo)
        {
            ConvertViaServerDocumentAdapter docAdapter = new ConvertViaServerDocumentAdapter
            {
                DocumentId = conversionDocumentInfo.DocumentID,
                ConversionDiskGroupNum = conversionDocumentInfo.ConversionDiskGroupNum,
                OnlyNeedsFiles = conversionDocumentInfo.OnlyNeedsFiles
            };

            return _f3ConversionServerHandler.ConvertViaServer(_conversionServerUrl, docAdapter);
        }
    }
}
