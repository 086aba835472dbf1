using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types.Emit;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    /// <summary>
    /// Places an agenda item in a section of a meeting at a given sequence.
    /// </summary>
    [ElementClass]
    public class MeetingXAgendaItem : CoreDataObjectContainerSessionBased<ammeetxagendaitem>
    {
        #region ~ Constructors ~

        public MeetingXAgendaItem()
        {
        }

        public MeetingXAgendaItem(Session session, ammeetxagendaitem dataObject)
        {
            this._session = session;
            this.dataObject = dataObject;
        }
        #endregion
        #region Member Variables
        private Session _session;
        #endregion
        #region ~ Properties ~
        [ElementField]
        public long ItemID
        {
            get { return this.dataObject.agendaitemnum; }
            set { this.dataObject.agendaitemnum = value; }
        }

        [ElementField]
        public long SectionID
        {
            get { return this.dataObject.agendasectionnum; }
            set { this.dataObject.agendasectionnum = value; }
        }

        [ElementField]
        public long MeetingID
        {
            get { return this.dataObject.ammeetingnum; }
            set { this.dataObject.ammeetingnum = value; }
        }

        [ElementField]
        public long Sequence
        {
            get { return this.dataObject.seqnum; }
            set { this.dataObject.seqnum = value; }
        }

        #endregion
        #region ~ Methods ~

        /// <summary>
        /// Adds a new link between an agenda item to an agenda section
        /// </summary>
        /// <param name="session">The valid <see cref="Session"/> object to use to make the call to the server</param>
        /// <param name="sectionItemLink">The agenda section item link</param>
        public static void Add(Session session, MeetingXAgendaItem sectionItemLink)
        {
            MinutesDataAccess db = new MinutesDataAccess(session);
            db.AddSectionItemLink(sectionItemLink);
        }

        /// <summary>
        /// Updates the parent ID for a given agenda item at the specified
        /// sequence number.
        /// </summary>
        /// <param name="itemID">The agenda item identifier</param>
        /// <param name="newParentID">The new parent ID</param>
        /// <param name="newSequence">The new sequence requested</param>
        public static void UpdateItemParent(Session session, long itemID, long newParentID, long newSequence)
        {
            MinutesDataAccess db = new MinutesDataAccess(session);
            db.UpdateItemParent(itemID, newParentID, newSequence);
        }

        /// <summary>
        /// Updates the sequence of the specified item.
        /// </summary>
        /// <param name="itemID">The item identifier</param>
        /// <param name="newSequence">The new sequence requested</param>
        public static void UpdateItemSequence(Session session, long itemID, long newSequence)
        {
            MinutesDataAccess db = new MinutesDataAccess(session);
            db.UpdateItemSequence(itemID, newSequence);
        }
        #endregion
    }
}
