/*
 * Declares the document transition log: read a document's entries, read one audit entry by log ID,
 * and save a new entry with a bool result. The factory takes a data source name.
 */
namespace Meldanix.Core.Data
{
    public interface ITransitionLogDataAccess
    {
        Meldanix.Data.Legacy.DataObjectList<Meldanix.Core.Batch.Routing.DocumentTransitionLogEntry> GetDocumentLogEntriesByDocument(long documentID);
        Meldanix.Core.Batch.Routing.DocumentSetTransitionLogAuditEntry GetTransitionLogEntryByID(long documentLogID);
        bool Save(Meldanix.Core.Batch.Routing.DocumentTransitionLogEntry documentTransitionLogEntry);
    }

    public interface ITransitionLogDataAccessFactory
    {
        ITransitionLogDataAccess Create(string datasourceName);
    }
}
