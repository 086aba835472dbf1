/*
 * Wraps an amagendaoutline record so callers read and write outline fields through typed
 * properties, and routes lookups and inserts through a data-access object built from the session
 * on each call. Every property reads or writes straight through to the wrapped dataObject field
 * and keeps no state of its own. Clone copies the wrapper memberwise and then replaces the shared
 * record reference with the result of dataObject.Clone().
 */
using System;
using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types;
using Convert = System.Convert;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    public class AgendaOutline : DataObjectContainer<amagendaoutline>, ICloneable
    {
        public AgendaOutline()
        {
        }

        /// <summary>
        /// Adopts the given record as the backing dataObject that every property below reads and
        /// writes.
        /// </summary>
        public AgendaOutline(amagendaoutline agendaOutlineDataObject)
        {
            dataObject = agendaOutlineDataObject;
        }

        public long ID
        {
            get { return dataObject.agendaoutlinenum; }

            set { dataObject.agendaoutlinenum = value; }
        }

        public string Name
        {
            get { return dataObject.agendaoutlinename; }

            set { dataObject.agendaoutlinename = value; }
        }

        public long MeetingID
        {
            get { return dataObject.ammeetingnum; }

            set { dataObject.ammeetingnum = value; }
        }

        public long Flags
        {
            get { return dataObject.flags; }

            set { dataObject.flags = value; }
        }

        public long Type
        {
            get { return dataObject.amoutlinetype; }

            set { dataObject.amoutlinetype = value; }
        }

        /// <summary>
        /// Casts the raw Type value to OutlineType with no range check, so a stored number that
        /// matches no member still comes back as that number.
        /// </summary>
        public OutlineType OutlineType => (OutlineType) Type;

        /// <summary>
        /// Builds an AgendaOutlineTemp, not an AgendaOutline, from only the number and name keys,
        /// so Flags keeps its starting value. A null name value throws on ToString.
        /// </summary>
        public static AgendaOutlineTemp FromElement(Element elm)
        {
            return new AgendaOutlineTemp
                   {
                       AgendaOutlineID = Convert.ToInt64(elm["agendaoutlinenum"]),
                       Name = elm["agendaoutlinename"].ToString()
                   };
        }

        #region Public Static Methods

        /// <summary>
        /// Each lookup creates a fresh data-access object for the session. GetOutlineByID and Add
        /// use MinutesDataAccess, while the section and item lookups below use DataAccess.
        /// </summary>
        public static AgendaOutline GetOutlineByID(Session session, long outlineID)
        {
            var dal = new MinutesDataAccess(session);
            return dal.GetAgendaOutlineByID(outlineID);
        }

        public static AgendaOutline GetBySectionId(Session session, long sectionId)
        {
            var dal = new DataAccess(session);
            return dal.GetAgendaOutlineBySectionId(sectionId);
        }

        public static AgendaOutline GetByItemId(Session session, long itemId)
        {
            var dal = new DataAccess(session);
            return dal.GetAgendaOutlineByItemId(itemId);
        }

        /// <summary>
        /// Returns whatever AddAgendaOutline returns, with no change.
        /// </summary>
        public static long Add(Session session, AgendaOutline outline)
        {
            var dal = new MinutesDataAccess(session);
            return dal.AddAgendaOutline(outline);
        }

        #endregion

        #region ICloneable Members

        public object Clone()
        {
            // MemberwiseClone copies every wrapper field, including the dataObject reference, so
            // the next line must replace it.
            var clone = (AgendaOutline) MemberwiseClone();
            clone.dataObject = (amagendaoutline) dataObject.Clone();
            return clone;
        }

        #endregion
    }
}
