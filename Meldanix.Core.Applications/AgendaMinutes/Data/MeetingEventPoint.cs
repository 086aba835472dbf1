using System;
using System.Linq;
using Meldanix.Data.Legacy;
using Meldanix.Core.Media.Data;
using Meldanix.Applications.AgendaMinutes.Common;
using FenteLor;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    /// <summary>
    /// A media event point that also carries the agenda item, the section and whether it is a
    /// section, so a video position can be tied to a place on the agenda.
    /// </summary>
    public class MeetingEventPoint : MediaEventPoint
    {
        #region Private variables
        private long _agendaItemID;
        private long _agendaSectionID;
        private bool _IsSection;
        #endregion
        #region Constructors
        /// <summary>
        /// Default constructor for MeetingEventPoint
        /// </summary>
        public MeetingEventPoint()
            : base()
        {
        }

        /// <summary>
        /// Constructor with the session
        /// </summary>
        /// <param name="session">The session being used to retrieve data</param>
        public MeetingEventPoint(Session session)
            : base(session)
        {
        }

        /// <summary>
        /// Constructor used when a complete meeting Event Point is received.
        /// </summary>
        /// <param name="session">Session being used</param>
        /// <param name="eventPointDataObject">Event Point data object</param>
        /// <param name="agendaItemDataObject">Agenda Item data object</param>
        /// <param name="meetAgendaItemDataObject">Meeting-Agenda Item data object</param>
        /// <param name="agendaDocumentType">Type of agenda document. Might've been generated from an agenda, minutes, or generation template</param>
        public MeetingEventPoint(Session session, mpeventpoint eventPointDataObject, amagendaitem agendaItemDataObject, ammeetxagendaitem meetAgendaItemDataObject, PublishType agendaDocumentType) : base(session, eventPointDataObject)
        {
            //if this is true, we are looking at the event point from the minutes creation, we will need to get the source agenda item and section from the meeting data
            if (agendaDocumentType == PublishType.MinutesDocument)
            {
                _agendaItemID = agendaItemDataObject.sourceagendaitemnum;
            }
            else
            {
                _agendaItemID = agendaItemDataObject.agendaitemnum;
            }
            // The section always comes from the meeting link record, whatever the document type.
            _agendaSectionID = meetAgendaItemDataObject.agendasectionnum;
            // Only a stored value of exactly 1 counts as a section; any other value reads as
            // false.
            _IsSection = (agendaItemDataObject.issection== 1);
        }
        #endregion
        #region Properties
        /// <summary>
        /// Gets or sets the Agenda Item ID associated with this MediaEventPoint
        /// </summary>
        public long AgendaItemID
        {
            get { return _agendaItemID; }
            set { _agendaItemID = value; }
        }

        /// <summary>
        /// Gets or sets the Agenda Section ID associated with this MediaEventPoint
        /// </summary>
        public long AgendaSectionID
        {
            get { return _agendaSectionID; }
            set { _agendaSectionID = value; }
        }

        /// <summary>
        /// Is this a Section Item?
        /// </summary>
        public bool IsSection
        {
            get { return _IsSection; }
            set { _IsSection = value; }
        }
        #endregion
    }
}
