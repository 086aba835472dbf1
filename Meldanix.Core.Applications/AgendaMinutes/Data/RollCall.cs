/*
 * Wraps an amrollcall row for a roll call tied to an agenda item and an event order, with the
 * event time and flags on the row and a sequence number held in a field. As with motion votes, the
 * two-argument constructor copies the sequence from an amaieventorder record, and a virtual column
 * binds it to seqnum. Each static method creates a MinutesDataAccess on the session and delegates
 * to it. Add returns the ID, and the event-time update maps DateTime.MinValue to an empty-time
 * value first.
 */
using System;
using System.Collections.Generic;
using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    [VirtualColumn("seqnum", DataType.Int, Property = nameof(_sequence))]
    public class RollCall : CoreDataObjectContainerSessionBased<amrollcall>
    {
        /// <summary>
        /// Not part of the amrollcall row, and it stays 0 until the event-order constructor or the
        /// setter fills it.
        /// </summary>
        private long _sequence;
        public long Sequence
        {
            get
            {
                return _sequence;
            }

            set
            {
                _sequence = value;
            }
        }

        public long ID
        {
            get { return dataObject.amrollcallnum; }
            set { dataObject.amrollcallnum = value; }
        }

        public long ItemID
        {
            get { return dataObject.agendaitemnum; }
            set { dataObject.agendaitemnum = value; }
        }

        public long EventOrderID
        {
            get { return dataObject.amaieventordernum; }
            set { dataObject.amaieventordernum = value; }
        }

        public DateTime EventTime
        {
            get { return dataObject.ameventtime; }
            set { dataObject.ameventtime = value; }
        }

        public long Flags
        {
            get { return dataObject.flags; }
            set { dataObject.flags = value; }
        }

        public RollCall()
        {
        }

        public RollCall(amrollcall rollcall, amaieventorder eventOrder)
        {
            dataObject = rollcall;
            _sequence = eventOrder.seqnum;
        }

        public static long Add(Session session, RollCall rollCall)
        {
            var dataAccess = new MinutesDataAccess(session);
            dataAccess.AddRollCall(rollCall);
            // The ID is read after AddRollCall returns, so it is whatever that call left on the
            // object.
            return rollCall.ID;

        }

        public static void Update(Session session, RollCall rollCall)
        {
            var dataAccess = new MinutesDataAccess(session);
            dataAccess.UpdateRollCall(rollCall);
        }

        public static void UpdateRollCallEventTime(Session session, long rollCallId, DateTime eventTime)
        {
            var dataAccess = new MinutesDataAccess(session);
            // DateTime.MinValue, the default for an unset DateTime, is replaced by
            // BelviZaEmptyTime.Value before saving, and any other time passes through unchanged.
            var eventTimeToSet = eventTime == DateTime.MinValue ? BelviZaEmptyTime.Value : eventTime;
            dataAccess.UpdateRollCallEventTime(rollCallId, eventTimeToSet);
        }

        public static void UpdateSequence(Session session, long rollCallId, long newSequence)
        {
            var dataAccess = new MinutesDataAccess(session);
            dataAccess.UpdateRollCallSequence(rollCallId, newSequence);
        }

        public static void Delete(Session session, List<long> rollCallIds)
        {
            var dataAccess = new MinutesDataAccess(session);
            dataAccess.DeleteRollCall(rollCallIds);
        }

        public static RollCallWithItemsList GetMeetingRollCallList(Session session, long meetingID, OutlineType outlineType)
        {
            var dataAccess = new MinutesDataAccess(session);
            return dataAccess.GetMeetingRollCallList(meetingID, outlineType);
        }
    }
}
