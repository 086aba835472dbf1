/*
 * Records a document-viewed audit entry for the document behind a rendition.
 */
using Meldanix.Common;
using Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces;
using Meldanix.Core;
using Meldanix.Core.Audit;

namespace Meldanix.Canvas.Foundation.Services.Providers
{
    internal sealed class LoggingProvider : ILoggingProvider
    {
        public void LogDocumentView(IRendition rendition)
        {
            Guard.VerifyArgumentNotNull(rendition, nameof(rendition));

            var document = (Document)rendition.Document;
            // The entry is created in the document's own session and persisted straight away by
            // Save.
            var log = AuditEntry.NewEntry<Meldanix.Core.Audit.LogTransactionItem.DocModViewed>(document.Session);
            log.Document = document;
            log.Save();
        }
    }
}
