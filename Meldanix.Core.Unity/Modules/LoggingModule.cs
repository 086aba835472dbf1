/*
 * Writes audit entries for scripted actions on a document, on a note within a document, or on a
 * folder, each with a free-text message, using the module's Session. Each overload creates its own
 * log type through AuditEntry.NewEntry, sets the target object and message, then saves it.
 */
using Meldanix.Core.Audit;
using static Meldanix.Core.Audit.LogTransactionItem;

namespace Meldanix.Core.Unity.Modules
{
    internal class LoggingModule : UnityModuleBase
    {
        internal LoggingModule(Session session) : base(session) { }

        internal UnityScriptDocumentLog CreateLog(
            Document document,
            string message)
        {
            // Each overload saves its entry at once and returns it already persisted.
            var log = Meldanix.Core.Audit.AuditEntry.NewEntry<UnityScriptDocumentLog>(Session);
            log.Document = document;
            log.CustomMessage = message;
            log.Save();

            return log;
        }

        /// <summary>
        /// The note entry records both the note and its document, and is returned through the wider
        /// TransactionLogAuditEntry type rather than as UnityScriptNoteLog.
        /// </summary>
        internal TransactionLogAuditEntry CreateLog(
            Document document,
            Note note,
            string message)
        {
            var log = Meldanix.Core.Audit.AuditEntry.NewEntry<UnityScriptNoteLog>(Session);
            log.Document = document;
            log.Note = note;
            log.CustomMessage = message;
            log.Save();

            return log;
        }

        internal TransactionLogAuditEntry CreateLog(
            Folder folder,
            string message)
        {
            var log = Meldanix.Core.Audit.AuditEntry.NewEntry<UnityScriptFolderLog>(Session);
            log.Folder = folder;
            log.CustomMessage = message;
            log.Save();
            return log;
        }
    }
}
