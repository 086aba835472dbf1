/*
 * Stores a motion under a section, together with its member votes and a vote record, and places it
 * in the agenda item's ordered event list. When a stored motion loads, its votes are read with
 * member names and vote types; if there are none, the result type whose ammotionstatus is 1 is
 * set. Saving a new motion stamps the time and adds an event-order row, then saves the motion and
 * its dirty votes. If no ammotionvote row exists yet, it then adds a second event-order row and a
 * Vote record. Delete works through the same rows in reverse, ending with the motion itself.
 */
using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Applications.AgendaMinutes.Common.Model;
using Meldanix.Common.Canvas;
using Meldanix.Entity;
using Meldanix.Localization;
using Meldanix.Types;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Applications.AgendaMinutes.Entity
{
    public class MotionEntity : AmEntityItem<Motion>, ITreeItemEntity
    {
        #region AmEntityItem Overrides

        public override IEnumerable<DataValidator> Validations
        {
            get
            {
                // A motion must have a MotionTypeId.
                yield return new DataValidator("MotionTypeId", true, Strings.GetString("STR_AM_MOTION_TYPE_REQUIRED"));
            }
        }

        public override bool OnItemInitialized()
        {
            // An ID above zero marks a motion that is already stored; a new motion has no votes to
            // read.
            if(ID > 0)
            {
                // The dotted column paths pull joined values into each vote row: the member's
                // first and last name and the vote type's choice and name. The rows are sorted by
                // first name.
                var query = CreateUnnamedQuery("amvote");
                query.AddColumn("ammembernum.firstname");
                query.AddColumn("ammembernum.lastname");
                query.AddColumn("amvotetypenum.amvotechoice");
                query.AddColumn("amvotetypenum.amvotetypename");

                query.AddConstraint("motionnum", ID);
                query.AddSort("ammembernum.firstname");

                MotionVoteCollection votes = new MotionVoteCollection(query.Execute().ToElementList());
                // When there are no votes, the default result type is the one with ammotionstatus
                // 1, looked up as a single row.
                if(!votes.HasItems())
                {
                    //No votes are in the database, getting the required motion result type id
                    var motionStatusIDQuery = CreateUnnamedQuery("ammotionrslttype");
                    motionStatusIDQuery.AddColumn("ammtnrslttypenum");
                    motionStatusIDQuery.AddConstraint("ammotionstatus", 1L);
                    EntityItem motionStatusType = motionStatusIDQuery.ExecuteForSingleResult();
                    SetValue("ammtnrslttypenum", motionStatusType.ID);
                }

                // The vote list is set even when it is empty, so the model always receives a votes
                // value after loading.
                SetValue("votes", votes.BackingElementList);
            }

            return base.OnItemInitialized();
        }

        public override bool Save()
        {
            if(IsNew)
            {
                //Setting the event data
                DateTime eventTime = DataSource.GetDataSourceTime(Session.DataSourceName);
                SetValue("ameventtime", eventTime);
                Model.Date = eventTime;

                //Adding an event order
                long seq = GetNextSequenceNumberForAgendaItem(Model.AgendaItemId);
                // SaveAgendaItemSequence returns the ID of the new event-order row, which this
                // motion then references.
                long eventOrderAssociationID = SaveAgendaItemSequence(seq, Model.AgendaItemId);
                SetValue("amaieventordernum", eventOrderAssociationID);
                Model.AgendaItemEventOrderID = eventOrderAssociationID;
            }

            var retVal = base.Save();
            // When the motion fails to save, the votes and the vote record are skipped, because
            // both need the motion's ID.
            if (!retVal)
            {
                return retVal;
            }

            var votes = Model.Votes;
            foreach(var vote in votes)
            {
                // Only changed votes are written. Each one gets this motion's ID, which for a new
                // motion exists only after base.Save.
                if(vote.IsDirty)
                {
                    vote.MotionId = ID;
                    SaveItem(vote);
                }
            }

            //Adding a vote event when the motion has none yet
            var queryMotionVote = CreateUnnamedQuery("ammotionvote");
            queryMotionVote.AddConstraint("ammotionnum", ID);
            EntityItem motionVote = queryMotionVote.ExecuteForSingleResult();
            // The sequence is worked out again after the motion's own row exists, so the vote
            // record follows it. If existing numbers are 0 to 2, the motion gets 3 and the vote
            // record gets 4.
            if (motionVote == null)
            {
                long seqOrder = GetNextSequenceNumberForAgendaItem(Model.AgendaItemId);
                long eventOrderAssociationID = SaveAgendaItemSequence(seqOrder, Model.AgendaItemId);

                DateTime eventTime = DataSource.GetDataSourceTime(Session.DataSourceName);
                // The Vote is marked new and points at the motion, the second event-order row and
                // the current data source time.
                var voteItem = new Vote()
                {
                    IsNew = true,
                    MotionID = ID,
                    AgendaItemEventOrderID = eventOrderAssociationID,
                    Date = eventTime
                };

                SaveItem(voteItem);
            }

            return retVal;
        }

        //Deleting all associated vote items
        private void DeleteRelatedVotes(long motionID)
        {
            // Removes every amvote row for the motion.
            var query = CreateUnnamedQuery("amvote");
            query.AddConstraint("motionnum", motionID);
            query.ExecuteForDelete();
        }

        //Delete all motion vote items related to this motion
        private long DeleteRelatedMotionVotes(long motionID)
        {
            // Returns 0 when no ammotionvote row exists or it has no event-order value. The caller
            // reads 0 as nothing to delete.
            var eventOrderAssociationID = 0L;
            object eventOrderAssociationValue;

            var retrieveEventOrderQuery = CreateUnnamedQuery("ammotionvote");
            retrieveEventOrderQuery.AddConstraint("ammotionnum", motionID);
            EntityItem eventOrder = retrieveEventOrderQuery.ExecuteForSingleResult();

            if (eventOrder != null && eventOrder.TryGetValue("amaieventordernum", out eventOrderAssociationValue))
            {
                // The event-order ID is read before the delete because the row is gone afterward.
                eventOrderAssociationID = Convert.ToInt64(eventOrderAssociationValue);
            }

            // The same query is reused for the delete, which removes every ammotionvote row for
            // the motion.
            retrieveEventOrderQuery.ExecuteForDelete();

            return eventOrderAssociationID;
        }

        //Delete the event order specified
        private void DeleteRelatedEventOrder(long eventOrderID)
        {
            var query = CreateUnnamedQuery("amaieventorder");
            query.AddConstraint("amaieventordernum", eventOrderID);
            query.ExecuteForDelete();
        }

        /// <summary>
        /// The order is votes, then the vote record and its event order, then the motion's own
        /// event order, and last the motion.
        /// </summary>
        public override bool Delete()
        {
            //Delete any votes which are associated with this motion
            DeleteRelatedVotes(ID);

            //Delete the AI event order association with the motion vote event
            var eventOrderAssociationID = DeleteRelatedMotionVotes(ID);
            if (eventOrderAssociationID > 0)
            {
                DeleteRelatedEventOrder(eventOrderAssociationID);
            }

            //Deleting the AI event order
            DeleteRelatedEventOrder(Model.AgendaItemEventOrderID);

            //Deleting the item
            return base.Delete();
        }

        #endregion

        #region ITreeItemEntity

        /// <summary>
        /// The tree parent of a motion is its section.
        /// </summary>
        public long ParentId { get { return Model.SectionID; } set { Model.SectionID = value; } }

        #endregion

        #region

        /// <summary>
        /// Returns 0 for an agenda item with no event orders, otherwise the highest sequence number
        /// plus one.
        /// </summary>
        private long GetNextSequenceNumberForAgendaItem(long agendaItemID)
        {
            var sequenceNumber = 0L;

            var query = CreateUnnamedQuery("amaieventorder");
            query.AddConstraint("agendaitemnum", agendaItemID);

            var orderCollection = new AgendaItemEventOrderCollection(query.Execute().ToElementList());
            if (orderCollection != null && orderCollection.HasItems())
            {
                sequenceNumber = orderCollection.Max(order => order.SequenceNumber) + 1;
            }

            return sequenceNumber;
        }

        /// <summary>
        /// Saves an event-order row for the agenda item at the given sequence and returns the new
        /// row's ID.
        /// </summary>
        private long SaveAgendaItemSequence(long sequence, long agendaItemID)
        {
            var aiSeq = new AgendaItemEventOrder
            {
                AgendaItemID = agendaItemID,
                SequenceNumber = sequence
            };

            long eventOrderAssociationID = SaveItem(aiSeq);

            return eventOrderAssociationID;
        }

        #endregion
    }
}
