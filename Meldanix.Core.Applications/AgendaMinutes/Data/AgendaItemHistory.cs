/*
 * Wraps an agenda item history row and maps each column to a typed property. A single static Add
 * writes a new entry through a DataAccess bound to the session. Callers fill the ids, user,
 * description, creation time, history type and flags before calling Add. The class applies no
 * defaults or checks of its own.
 */
namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    /// <summary>
    /// One history record of an agenda item, with source and destination meeting and item ids and
    /// the user who acted.
    /// </summary>
    public class AgendaItemHistory : Meldanix.Data.Legacy.DataObjectContainer<FenteLor.amaihistory>
    {
        /// <summary>
        /// Sets no data object here, so one must be in place before any property is read or set.
        /// </summary>
        public AgendaItemHistory()
        {
        }

        /// <summary>
        /// Stores the given row as the data object; every property setter writes directly into it.
        /// </summary>
        public AgendaItemHistory(FenteLor.amaihistory itemHistoryDataObject)
        {
            dataObject = itemHistoryDataObject;
        }

        /// <summary>
        /// Id is the history row's own key column, separate from the agenda item id further down.
        /// </summary>
        public long Id
        {
            get { return dataObject.amaihistorynum; }
            set { dataObject.amaihistorynum = value; }
        }

        public long MeetingId
        {
            get { return dataObject.ammeetingnum; }
            set { dataObject.ammeetingnum = value; }
        }

        public long SectionId
        {
            get { return dataObject.agendasectionnum; }
            set { dataObject.agendasectionnum = value; }
        }

        public long AgendaItemId
        {
            get { return dataObject.agendaitemnum; }
            set { dataObject.agendaitemnum = value; }
        }

        public long DestinationMeetingId
        {
            // Destination meeting and item stay 0 when the entry records no move.
            get { return dataObject.destmeetingnum; }
            set { dataObject.destmeetingnum = value; }
        }

        public long DestinationAgendaItemId
        {
            get { return dataObject.destagendaitemnum; }
            set { dataObject.destagendaitemnum = value; }
        }

        public long UserId
        {
            get { return dataObject.usernum; }
            set { dataObject.usernum = value; }
        }

        public string Description
        {
            get { return dataObject.description; }
            set { dataObject.description = value; }
        }

        /// <summary>
        /// DateCreated is taken as given; nothing here stamps the current time, so callers set it
        /// before Add.
        /// </summary>
        public System.DateTime DateCreated
        {
            get { return dataObject.datecreated; }
            set { dataObject.datecreated = value; }
        }

        /// <summary>
        /// HistoryType and Flags are plain numbers passed through unchanged; this class gives them
        /// no meaning.
        /// </summary>
        public long HistoryType
        {
            get { return dataObject.historytype; }
            set { dataObject.historytype = value; }
        }

        public long Flags
        {
            get { return dataObject.flags; }
            set { dataObject.flags = value; }
        }

        /// <summary>
        /// Only adding is offered; history entries are not updated or deleted here.
        /// </summary>
        public static void Add(Meldanix.Core.Session session, AgendaItemHistory agendaItemHistory)
        {
            // A new DataAccess is built from the session on each call.
            DataAccess dataAccess = new DataAccess(session);
            dataAccess.AddAgendaItemHistory(agendaItemHistory);
        }
    }
}
