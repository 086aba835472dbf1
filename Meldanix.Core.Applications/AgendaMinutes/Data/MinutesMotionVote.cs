/*
 * Wraps an ammotionvote row as a session-based data object that exposes its motion, event-order
 * and event-time columns, plus a sequence number held outside the row. The two-argument
 * constructor copies that sequence from a separate amaieventorder record. Each static method
 * builds a new MinutesDataAccess on the given session and passes its arguments straight to one
 * call, so the persistence rules live in that class.
 */
using System.Collections.Generic;
using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    /// <summary>
    /// Declares seqnum as an Int virtual column bound to the private _sequence field, which is why
    /// Sequence has a backing field instead of reading dataObject.
    /// </summary>
    [VirtualColumn("seqnum", DataType.Int, Property = nameof(_sequence))]
    public class MinutesMotionVote : CoreDataObjectContainerSessionBased<ammotionvote>
    {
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

        public long MotionID
        {
            get
            {
                return dataObject.ammotionnum;
            }

            set
            {
                dataObject.ammotionnum = value;
            }
        }

        public long EventOrderID
        {
            get
            {
                return dataObject.amaieventordernum;
            }

            set
            {
                dataObject.amaieventordernum = value;
            }
        }

        public System.DateTime EventTime
        {
            get
            {
                return dataObject.ameventtime;
            }

            set
            {
                dataObject.ameventtime = value;
            }
        }

        public MinutesMotionVote()
        {
        }

        public MinutesMotionVote(ammotionvote motionVote, amaieventorder eventOrder)
        {
            dataObject = motionVote;
            // Only seqnum is copied from the event order and the event order itself is not kept,
            // so later changes to it don't reach Sequence.
            _sequence = eventOrder.seqnum;
        }

        public static void Add(Session session, MinutesMotionVote motionVote)
        {
            var dataAccess = new MinutesDataAccess(session);
            dataAccess.AddMinutesMotionVote(motionVote);
        }

        public static void Update(Session session, MinutesMotionVote motionVote)
        {
            var dataAccess = new MinutesDataAccess(session);
            dataAccess.UpdateMinutesMotionVote(motionVote);
        }

        public static void Upsert(Session session, MinutesMotionVote motionVote)
        {
            var dataAccess = new MinutesDataAccess(session);
            dataAccess.UpsertMotionVote(motionVote);
        }

        /// <summary>
        /// Takes a motion ID and the new value rather than an instance, so this call does not
        /// update Sequence on a MinutesMotionVote already in memory.
        /// </summary>
        public static void UpdateSequence(Session session, long motionId, long newSequence)
        {
            var dataAccess = new MinutesDataAccess(session);
            dataAccess.UpdateMotionVoteSequence(motionId, newSequence);
        }

        public static void DeleteByMotionIds(Session session, List<long> motionIds)
        {
            var dataAccess = new MinutesDataAccess(session);
            dataAccess.DeleteMinutesMotionVoteList(motionIds);
        }

        public static MinutesMotionVoteList GetMeetingMotionVoteList(Session session, long meetingID, OutlineType outlineType)
        {
            var dataAccess = new MinutesDataAccess(session);
            return dataAccess.GetMeetingMotionVoteList(meetingID, outlineType);
        }
    }
}
