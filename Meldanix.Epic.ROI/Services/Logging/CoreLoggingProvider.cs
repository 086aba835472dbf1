/*
 * Writes a printed-document audit entry each time a document is released, tagged with a fixed
 * print name, and saves it at once.
 */
using Meldanix.Common;
using Meldanix.Core;
using Meldanix.Core.Audit;

namespace Meldanix.Epic.ROI.Services.Logging
{
    internal sealed class CoreLoggingProvider : ILoggingProvider
    {
        /// <summary>
        /// Fixed print name stored on every audit entry this provider writes.
        /// </summary>
        private const string PRINT_NAME = "EPS";

        public void LogDocumentReleased(Session session, Document document)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(document, nameof(document));

            LogTransactionItem.DocModPrinted docModPrinted = AuditEntry.NewEntry<LogTransactionItem.DocModPrinted>(session);
            docModPrinted.Document = document;
            docModPrinted.PrintName = PRINT_NAME;
            docModPrinted.Save();
        }
    }
}
