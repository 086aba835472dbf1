using Meldanix.Core.Applications.AgendaMinutes.Services;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    /// <summary>
    /// This class represents a list of supporting document objects
    /// </summary>
    public class SupportingDocumentList : DataObjectList<SupportingDocument>
    {
        /// <summary>
        /// Gets the supporting documents list for this meeting outline
        /// </summary>
        public static SupportingDocumentList GetForMeetingOutline(Session session, long outlineId)
        {
            // Documents are synced before reading, so the list reflects the latest attachments;
            // moving the read first would return stale rows.
            AgendaUnityFormsModule module = new AgendaUnityFormsModule(session);
            module.SyncSupportingDocumentsForMeetingOutline(outlineId);

            MinutesDataAccess myData = new MinutesDataAccess(session);
            // Reads after the sync above has finished.
            return myData.GetItemDocumentListByOutlineId(outlineId);
        }

        /// <summary>
        /// Gets the supporting documents for this particular agenda item
        /// </summary>
        /// <param name="agendaItemId">Agenda item id</param>
        /// <param name="excludeAgendaPackets">Whether to exclude agenda packets</param>
        /// <param name="excludeMarkedDeleted">Whether to exclude items that have been marked as deleted</param>
        public static SupportingDocumentList GetForAtendaItem(Session session, long agendaItemId, bool excludeAgendaPackets = false,
          bool excludeMarkedDeleted = true, bool syncSupportingDocuments = true)
        {
            // The sync can be skipped when the caller has just synced, so it is not done twice.
            if (syncSupportingDocuments)
            {
                AgendaUnityFormsModule module = new AgendaUnityFormsModule(session);
                // Must finish before the read below for the result to include newly synced
                // documents.
                module.SyncSuppportingDocumentsForAgendaItem(agendaItemId);
            }

            DataAccess myData = new DataAccess(session);
            // Deleted-marked rows are left out by default, but agenda packets are included by
            // default.
            return myData.GetSupportingDocumentList(agendaItemId, excludeAgendaPackets, excludeMarkedDeleted);
        }
    }
}
