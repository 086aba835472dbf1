using Meldanix.Applications.Minutes.Common;
using Meldanix.Core.Applications.AgendaMinutes.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using RollCall = Meldanix.Applications.Minutes.Common.RollCall;
using RollCallItem = Meldanix.Applications.Minutes.Common.RollCallItem;
using AttendanceStatusType = Meldanix.Core.Applications.AgendaMinutes.Data.AttendanceStatusType;

namespace Meldanix.Core.Applications.AgendaMinutes.Services
{
    public partial class MinutesModule
    {
        /// <summary>
        /// Deletes roll calls.
        /// </summary>
        /// <param name="rollCallDeletes">The roll call deletes.</param>
        private void DeleteRollCalls(List<DeleteObject> rollCallDeletes)
        {
            List<long> rollCallIds = rollCallDeletes.Select(deleteObject => deleteObject.ObjectId).ToList();
            DeleteRollCalls(rollCallIds);
        }

        /// <summary>
        /// Deletes roll calls.
        /// </summary>
        /// <param name="rollCallIds">The roll call ids.</param>
        private void DeleteRollCalls(List<long> rollCallIds)
        {
            Data.RollCall.Delete(_session, rollCallIds);
        }

        /// <summary>
        /// Updates the roll call.
        /// </summary>
        /// <param name="itemID">The agenda item id the roll call is attached to.</param>
        /// <param name="rollCall">The roll call.</param>
        private void UpdateRollCall(long itemID, RollCall rollCall, SaveType saveType)
        {
            Data.RollCall.Update(
                _session,
                new Data.RollCall
                {
                    ID = rollCall.ID,
                    ItemID = itemID,
                    EventTime = rollCall.EventTime == DateTime.MinValue ? (DateTime)BelviZaEmptyTime.Value : rollCall.EventTime,
                    EventOrderID = rollCall.EventOrder.ID
                }
            );

            if (rollCall.EventOrder.IsAltered)
            {
                UpdateEventOrder(itemID, rollCall.EventOrder);
            }
            // The roll call is cleaned before its items are saved; the items carry their own
            // change state and are handled one by one below.
            rollCall.Clean();
            UpdateRollCallItems(rollCall, saveType);
        }

        /// <summary>
        /// Updates the roll call items.
        /// </summary>
        /// <param name="rollCall">The roll call the items are attached to.</param>
        private void UpdateRollCallItems(RollCall rollCall, SaveType saveType)
        {
            AttendanceStatusTypeList listAttendanceTypes = GetAttendaceTypeList();

            int sortOrder = 0;
            foreach (RollCallItem minutesRollCallItem in rollCall.RollCallItems)
            {
                Data.RollCallItem dataRollCallItem = new Data.RollCallItem();
                dataRollCallItem.RollCallID = rollCall.ID;
                dataRollCallItem.MemberID = minutesRollCallItem.MemberID;
                dataRollCallItem.RoleID = minutesRollCallItem.RoleID;
                // Sequence is the item's position in the collection, counted across every item
                // including deleted ones, so later items keep their slot when an earlier one is
                // removed.
                dataRollCallItem.Sequence = sortOrder;

                // Attendance is matched by the enum's general-format name against the stored
                // Description, ignoring case; a renamed enum member or description breaks the
                // match and falls to the zero-ID branch below.
                AttendanceStatusType dataAttendanceType = listAttendanceTypes.Find(attendanceType => string.Equals(minutesRollCallItem.AttendanceType.ToString("G"), attendanceType.Description, StringComparison.OrdinalIgnoreCase));
                if (dataAttendanceType != null)
                {
                    dataRollCallItem.AttendanceTypeID = dataAttendanceType.ID;
                }
                else
                {
                    // this shouldn't happen but in case it does log it so we can track it down.
                    dataRollCallItem.AttendanceTypeID = 0;
                    DiagnosticsLogger.WriteTraceMessage("Roll call status in roll call #{0} for member #{1} has a status that doesn't exist: {2}", rollCall.ID, minutesRollCallItem.MemberID, minutesRollCallItem.AttendanceType.ToString("G"));
                }

                // On a meeting-create save every item is inserted regardless of its change state,
                // and the stored Sequence is copied back so the client sees the order it was
                // given.
                if (saveType == SaveType.CreateMinutesMeeting)
                {
                    // this has to be a new one. 
                    Data.RollCallItem.Add(_session, dataRollCallItem);
                    minutesRollCallItem.Sequence = dataRollCallItem.Sequence;
                }
                else
                {
                    // figure out which one we need to do. 
                    if (minutesRollCallItem.IsNew)
                    {
                        Data.RollCallItem.Add(_session, dataRollCallItem);
                        minutesRollCallItem.SetAsSaved();
                    }
                    else if (minutesRollCallItem.IsDeleted)
                    {
                        // Deletion is keyed by roll call and member, not by an item ID, so a
                        // member appears at most once per roll call for this to remove the right
                        // row.
                        Data.RollCallItem.Delete(_session, dataRollCallItem.RollCallID, dataRollCallItem.MemberID);
                    }
                    else if (minutesRollCallItem.IsAltered)
                    {
                        Data.RollCallItem.Update(_session, dataRollCallItem);
                    }

                    // Deleted items are left dirty so they still read as deleted; cleaning them
                    // would hide the deletion from any later pass over the same collection.
                    if (!minutesRollCallItem.IsDeleted)
                    {
                        minutesRollCallItem.Clean();
                    }
                }


                sortOrder += 1;
            }
        }

        private AttendanceStatusTypeList GetAttendaceTypeList()
        {
            MinutesDataAccess DataAccess = new MinutesDataAccess(_session);
            return DataAccess.GetAttendanceStatusTypeList();
        }

        /// <summary>
        /// Updates the Item Sponsors
        /// </summary>
        /// <param name="itemID">The ItemId to validate against</param>
        /// <param name="itemSponsors">The sponsors collection</param>
        private void UpdateItemSponsors(long itemID, ItemSponsors itemSponsors, SaveType savetype, bool forceDelete)
        {
            foreach (ItemSponsor sponsor in itemSponsors)
            {
                if (savetype == SaveType.CreateMinutesMeeting)
                {
                    // On a meeting-create save deleted or force-deleted sponsors are skipped
                    // rather than deleted, since nothing has been stored for them yet.
                    if (!sponsor.IsDeleted && !forceDelete)
                        AddSponsor(itemID, sponsor);
                }
                else if ( sponsor.IsDeleted || forceDelete )
                    DeleteSponsor(itemID, sponsor.MemberID);
                else if (sponsor.IsNew)
                {
                    AddSponsor(itemID, sponsor);
                    sponsor.Clean();
                }
            }
        }

        /// <summary>
        /// Updates the Public Item Speakers
        /// </summary>
        /// <param name="ItemID">The ItemId to validate against</param>
        /// <param name="itemSpeakers">The speakers collection</param>
        private void UpdatePublicSpeakers(long itemID, PublicItemSpeakers itemSpeakers, SaveType savetype, bool forceDelete)
        {
            foreach (PublicItemSpeaker speaker in itemSpeakers)
            {
                if (savetype == SaveType.CreateMinutesMeeting)
                {
                    if (!speaker.IsDeleted && !forceDelete)
                        AddPublicSpeaker(itemID, speaker);
                }
                else
                {
                    // forceDelete removes every speaker whatever its own state, as used when the
                    // parent item is being removed.
                    if (speaker.IsDeleted || forceDelete)
                        ItemSpeaker.Delete(_session, speaker.ID);
                    else if (speaker.IsNew)
                        AddPublicSpeaker(itemID, speaker);
                    else if (speaker.IsAltered)
                        UpdatePublicSpeaker(itemID, speaker);

                    // After a forced delete of an unflagged speaker this still runs, so the
                    // speaker is cleaned though its row is gone.
                    if (!speaker.IsDeleted)
                    {
                        speaker.Clean();
                    }
                }
            }
        }

        /// <summary>
        /// Inserts a public item speaker
        /// </summary>
        /// <param name="ItemID">The ItemId to validate against</param>
        /// <param name="itemSpeaker">The new speaker</param>
        private long AddPublicSpeaker(long itemID, PublicItemSpeaker itemSpeaker)
        {
            // Sequence is always stored as 0 for public speakers, so their order is not kept by
            // this field.
            ItemSpeaker speakerToAdd = new ItemSpeaker
            {
                ItemId = itemID,
                ConstituentId = itemSpeaker.ConstituentId,
                MemberId = 0,
                RemainingTime = (long)itemSpeaker.RemainingTime.TotalSeconds,
                ElapsedTime = (long)itemSpeaker.ElapsedTime.TotalSeconds,
                OriginalTime = (long)itemSpeaker.OriginalTime.TotalSeconds,
                StartTime = itemSpeaker.EventTime,
                Datecreated = itemSpeaker.DateCreated,
                SequenceNum = 0,
                Notes = itemSpeaker.Notes,
                Position = (int)itemSpeaker.Position
            };

            ItemSpeaker.Add(_session, speakerToAdd);
            long newSpeakerId = speakerToAdd.ItemSpeakerId;

            // The ID assigned by the insert is copied back so later updates and deletes target the
            // stored row.
            itemSpeaker.SetId(speakerToAdd.ItemSpeakerId);
            itemSpeaker.Clean();

            return newSpeakerId;
        }

        /// <summary>
        /// Updates a public item speaker
        /// </summary>
        /// <param name="ItemID">The ItemId to validate against</param>
        /// <param name="itemSpeaker">The speaker to update</param>
        private void UpdatePublicSpeaker(long itemID, PublicItemSpeaker speaker)
        {
            ItemSpeaker speakerToEdit = new ItemSpeaker
            {
                ItemSpeakerId = speaker.ID,
                ItemId = itemID,
                ConstituentId = speaker.ConstituentId,
                MemberId = 0,
                RemainingTime = (long)speaker.RemainingTime.TotalSeconds,
                ElapsedTime = (long)speaker.ElapsedTime.TotalSeconds,
                OriginalTime = (long)speaker.OriginalTime.TotalSeconds,
                StartTime = speaker.EventTime,
                Datecreated = speaker.DateCreated,
                SequenceNum = 0,
                Notes = speaker.Notes,
                Position = (int)speaker.Position
            };

            ItemSpeaker.Update(_session, speakerToEdit);
            speaker.Clean();
        }

        /// <summary>
        /// Updates the Member Item Speakers
        /// </summary>
        /// <param name="ItemID">The ItemId to validate against</param>
        /// <param name="itemSpeakers">The speakers collection</param>
        private void UpdateMemberSpeakers(long itemID, MemberItemSpeakers itemSpeakers, SaveType savetype, bool forceDelete)
        {
            foreach (MemberItemSpeaker speaker in itemSpeakers)
            {
                if (savetype == SaveType.CreateMinutesMeeting)
                {
                    if(!speaker.IsDeleted && !forceDelete)
                        AddMemberSpeaker(itemID, speaker);
                }
                else
                {
                    if (speaker.IsDeleted || forceDelete)
                        ItemSpeaker.Delete(_session, speaker.ID);
                    else if (speaker.IsNew)
                        AddMemberSpeaker(itemID, speaker);
                    else if (speaker.IsAltered)
                        UpdateMemberSpeaker(itemID, speaker);
                    if (!speaker.IsDeleted)
                    {
                        speaker.Clean();
                    }
                }

            }
        }

        /// <summary>
        /// Inserts a member item speaker
        /// </summary>
        /// <param name="ItemID">The ItemId to validate against</param>
        /// <param name="itemSpeaker">The new speaker</param>
        private long AddMemberSpeaker(long itemID, MemberItemSpeaker speaker)
        {
            ItemSpeaker speakerToAdd = new ItemSpeaker
            {
                ItemId = itemID,
                MemberId = speaker.MemberID,
                ElapsedTime = (long)speaker.ElapsedTime.TotalSeconds,
                Flags = speaker.Flags,
                StartTime = speaker.EventTime == DateTime.MinValue ? (DateTime)BelviZaEmptyTime.Value : speaker.EventTime,
                Datecreated = speaker.DateCreated,
                SequenceNum = speaker.Sequence,
                Notes = speaker.Notes,
                OriginalTime = 0, //normally 0 for positive time timer direction ( remainingtime - elapsedtime) works for negative countdown types
                RemainingTime = 0, //normally 0 for positive time timer direction ( remainingtime - elapsedtime) works for negative countdown types
                ConstituentId = 0,
                Position = 0
            };

            ItemSpeaker.Add(_session, speakerToAdd);
            long newSpeakerId = speakerToAdd.ItemSpeakerId;

            speaker.SetId(speakerToAdd.ItemSpeakerId);
            speaker.Clean();

            return newSpeakerId;
        }

        /// <summary>
        /// Updates a member item speaker
        /// </summary>
        /// <param name="ItemID">The ItemId to validate against</param>
        /// <param name="itemSpeaker">The speaker to update</param>
        private void UpdateMemberSpeaker(long itemID, MemberItemSpeaker speaker)
        {
            ItemSpeaker speakerToEdit = new ItemSpeaker
            {
                ItemSpeakerId = speaker.ID,
                ItemId = itemID,
                MemberId = speaker.MemberID,
                ElapsedTime = (long)speaker.ElapsedTime.TotalSeconds,
                Flags = speaker.Flags,
                StartTime = speaker.EventTime == DateTime.MinValue ? (DateTime)BelviZaEmptyTime.Value : speaker.EventTime,
                Datecreated = speaker.DateCreated,
                SequenceNum = speaker.Sequence,
                Notes = speaker.Notes,
                OriginalTime = 0, //normally 0 for positive time timer direction ( remainingtime - elapsedtime) works for negative countdown types
                RemainingTime = 0, //normally 0 for positive time timer direction ( remainingtime - elapsedtime) works for negative countdown types
                ConstituentId = 0,
                Position = 0
            };

            ItemSpeaker.Update(_session, speakerToEdit);
            speaker.Clean();
        }

        /// <summary>
        /// Updates the motions.
        /// </summary>
        /// <param name="itemID">The item ID.</param>
        /// <param name="motions">The motions.</param>
        private void UpdateItemMotionsAndVotes(long itemID, Motions motions, SaveType saveType, bool forceDelete)
        {
            foreach (Motion motion in motions)
            {
                if (saveType == SaveType.CreateMinutesMeeting)
                {
                    if (!motion.IsDeleted && !forceDelete)
                    {
                        AddMotion(itemID, motion);
                    }
                }
                else
                {
                    if (motion.IsDeleted || forceDelete)
                    {
                        // Each deleted motion is removed with its own single-ID call.
                        DeleteMotions(new List<long> { motion.ID });
                    }
                    else if (motion.IsNew)
                    {
                        AddMotion(itemID, motion);
                    }
                    else if (motion.IsAltered)
                    {
                        UpdateMotion(itemID, motion);
                    }
                    if (!motion.IsDeleted)
                    {
                        motion.Clean();
                    }

                }

                // only do the vote if the motion isn't deleted. 
                if (!motion.IsDeleted && !forceDelete && motion.MotionVote != null)
                {
                    UpdateMotionVote(itemID, motion.ID, motion.MotionVote, saveType);
                }
            }
        }

        /// <summary>
        /// Adds the motion.
        /// </summary>
        /// <param name="itemID">The item ID.</param>
        /// <param name="motion">The motion.</param>
        /// <returns>The new ID of the Motion and EventOrder created in Minutes as a Tuple</returns>
        private Tuple<long, long> AddMotion(long itemID, Motion motion)
        {
            Tuple<long, long> newIdLink = new Tuple<long, long>(0, 0);

            // The event order is stored first because the motion row keeps its ID.
            AddEventOrder(itemID, motion.EventOrder);

            Data.MinutesMotion dataMotion = new Data.MinutesMotion
            {
                ID = 0,
                MotionTypeID = motion.TypeID,
                AgendaItemID = itemID,
                Notes = motion.Text,
                VoteType = (int)motion.VoteType,
                MovedBy = motion.MovedBy,
                SecondBy = motion.SecondBy,
                ResultTypeID = motion.ResultTypeID,
                EventTime = motion.IsActivated() ? motion.EventTime : (DateTime)BelviZaEmptyTime.Value,
                EventOrderID = motion.EventOrder.ID,
                SeriesID = motion.MotionSeriesID
            };
            long realID = MinutesMotion.Add(_session, dataMotion);
            // The pair holds the new motion ID and the event order ID after AddEventOrder has run,
            // so callers can map old IDs to new.
            newIdLink = new Tuple<long, long>(realID, motion.EventOrder.ID);

            motion.SetId(realID);
            motion.Clean();
            return newIdLink;
        }

        /// <summary>
        /// Adds a collection motions.
        /// </summary>
        /// <param name="motions">The motions.</param>
        /// <returns>A tuple containing 2 collections.
        /// The first collection contains the created Minutes ids of the Motions.
        /// The second collection contains the created Minutes ids of the Event Orders.
        /// </returns>
        public Tuple<List<IdLink>, List<IdLink>> AddMotions(List<Motion> motions)
        {
            List<IdLink> motionIdLinks = new List<IdLink>();
            List<IdLink> eventOrderIdLinks = new List<IdLink>();

            foreach (Motion motion in motions)
            {
                // Both old IDs are read before AddMotion, because it replaces the motion's ID and
                // may change the event order's.
                long originalId = motion.ID;
                long eventOrderId = motion.EventOrder.ID;

                // ParentID is used as the agenda item the motion belongs to.
                Tuple<long, long> newMotionIdLink = AddMotion(motion.ParentID, motion);
                motionIdLinks.Add(new IdLink { OriginalId = originalId, NewId = newMotionIdLink.Item1 });
                eventOrderIdLinks.Add(new IdLink { OriginalId = eventOrderId, NewId = newMotionIdLink.Item2 });
            }
            return new Tuple<List<IdLink>, List<IdLink>>(motionIdLinks, eventOrderIdLinks);
        }

        /// <summary>
        /// Creates a database motion series entry.
        /// </summary>
        /// <param name="meetingId">The meeting of the series</param>
        /// <param name="motions">The motions in the series</param>
        /// <returns>The database motion series id</returns>
        public long CreateMotionSeries(long meetingId, List<Motion> motions)
        {
            long newId = 0;

            // A series is only created for two or more motions; with zero or one the result is 0
            // and nothing is stored.
            if (motions.Count > 1)
            {
                // The first motion supplies every default value for the series.
                Motion baseMotion = motions.FirstOrDefault();

                Data.MinutesMotionSeries dataSeries = new Data.MinutesMotionSeries
                {
                    MeetingID = meetingId,
                    DefaultText = baseMotion.Text,
                    EventTime = baseMotion.EventTime,
                    MotionTypeID = baseMotion.TypeID,
                    MovedBy = baseMotion.MovedBy,
                    SecondedBy = baseMotion.SecondBy,
                    VoteType = (int)baseMotion.VoteType,
                    MotionResultTypeID = baseMotion.ResultTypeID,
                };
                newId = Data.MinutesMotionSeries.Add(_session, dataSeries);
            }

            return newId;
        }

        /// <summary>
        /// Deletes motions.
        /// </summary>
        /// <param name="motionIds">The motion ids.</param>
        public void DeleteMotions(List<long> motionIds)
        {
            Data.MinutesMotion.Delete(_session, motionIds);
        }

        /// <summary>
        /// Deletes motions.
        /// </summary>
        /// <param name="motionDeletes">The motion deletes.</param>
        private void DeleteMotions(List<DeleteObject> motionDeletes)
        {
            List<long> motionIds = motionDeletes.Select(deleteObject => deleteObject.ObjectId).ToList();
            DeleteMotions(motionIds);
        }
        /// <summary>
        /// Deletes the motion votes.
        /// </summary>
        /// <param name="motionVoteDeletes">The motion vote deletes.</param>
        private void DeleteMotionVotes(List<Meldanix.Applications.Minutes.Common.DeleteObject> motionVoteDeletes)
        {
            List<long> motionIds = motionVoteDeletes.Select(deleteObject => deleteObject.ObjectId).ToList();
            DeleteMotionVotes(motionIds);
        }

        /// <summary>
        /// Deletes motion votes based on the motion ids.
        /// </summary>
        /// <param name="motionIds">The motion ids.</param>
        public void DeleteMotionVotes(List<long> motionIds)
        {
            Data.MinutesMotionVote.DeleteByMotionIds(_session, motionIds);
        }

        /// <summary>
        /// Deletes the minutes.
        /// </summary>
        /// <param name="minuteDeletes">The minute deletes.</param>
        private void DeleteMinutes(List<DeleteObject> minuteDeletes)
        {
            List<long> minuteIds = minuteDeletes.Select(deleteObject => deleteObject.ObjectId).ToList();
            DeleteMinutes(minuteIds);
        }

        /// <summary>
        /// Deletes the minutes based on the ids.
        /// </summary>
        /// <param name="minuteIds">The minute ids.</param>
        public void DeleteMinutes(List<long> minuteIds)
        {
            Data.Minute.Delete(_session, minuteIds);
        }

        /// <summary>
        /// Deletes the sections.
        /// </summary>
        /// <param name="sectionDeletes">The section deletes.</param>
        private void DeleteSections(List<DeleteObject> sectionDeletes)
        {
            foreach (DeleteObject sectionToDelete in sectionDeletes)
            {
                DeleteSection(sectionToDelete);
            }
        }

        /// <summary>
        /// Deletes the section.
        /// </summary>
        /// <param name="sectionToDelete">The section to delete.</param>
        public void DeleteSection(DeleteObject sectionToDelete)
        {
            MinutesDataAccess DataAccess = new MinutesDataAccess(_session);
            // Children are looked up by the section's ParentId, which holds the section key, while
            // ObjectId is the agenda item row of the section.
            foreach (Data.AgendaItem childItem in DataAccess.GetAgendaSectionChildren(sectionToDelete.ParentId))
            {
                if (childItem.IsSection)
                {
                    DeleteObject subDeleteObject = new DeleteObject();
                    subDeleteObject.ObjectId = childItem.ID;
                    // For a nested section the child's SectionID becomes the ParentId used to find
                    // its own children on recursion.
                    subDeleteObject.ParentId = childItem.SectionID;
                    subDeleteObject.ObjectType = MinutesObjectType.Section;
                    DeleteSection(subDeleteObject);
                }
                else
                {
                    DeleteMinutesItem(childItem.ID);
                }
            }

            // Children go first, then the section record, then the section's own item, so nothing
            // is left pointing at a removed section.
            DeleteMinutesSection(sectionToDelete.ParentId);
            DeleteMinutesItem(sectionToDelete.ObjectId);

        }

        /// <summary>
        /// Deletes the items.
        /// </summary>
        /// <param name="itemDeletes">The item deletes.</param>
        private void DeleteItems(List<DeleteObject> itemDeletes)
        {
            List<long> itemIds = itemDeletes.Select(deleteObject => deleteObject.ObjectId).ToList();
            foreach (long itemId in itemIds)
            {
                DeleteMinutesItem(itemId);
            }
        }

        /// <summary>
        /// Updates the motion.
        /// </summary>
        /// <param name="itemID">The item ID.</param>
        /// <param name="motion">The motion.</param>
        private void UpdateMotion(long itemID, Motion motion)
        {
            Data.MinutesMotion dataMotion = new Data.MinutesMotion
                {
                    ID = motion.ID,
                    MotionTypeID = motion.TypeID,
                    AgendaItemID = itemID,
                    Notes = motion.Text,
                    VoteType = (int)motion.VoteType,
                    MovedBy = motion.MovedBy,
                    SecondBy = motion.SecondBy,
                    ResultTypeID = motion.ResultTypeID,
                    EventTime = motion.IsActivated() ? motion.EventTime : (DateTime)BelviZaEmptyTime.Value,
                    EventOrderID = motion.EventOrder.ID
                };
            Data.MinutesMotion.Update(_session, dataMotion);

            // The event order is only rewritten when it has changed itself; a motion change alone
            // leaves it as stored.
            if (motion.EventOrder.IsAltered)
            {
                UpdateEventOrder(itemID, motion.EventOrder);
            }
            motion.Clean();
        }

        /// <summary>
        /// Updates the motion vote.
        /// </summary>
        /// <param name="itemID">The item ID.</param>
        /// <param name="motionID">The motion ID.</param>
        /// <param name="motionVote">The motion vote.</param>
        private void UpdateMotionVote(long itemID, long motionID, MotionVote motionVote, SaveType saveType)
        {
            Data.MinutesMotionVote dataMotionVote = new Data.MinutesMotionVote
            {
                MotionID = motionID,
                EventTime = motionVote.IsActivated() ? motionVote.EventTime : (DateTime)BelviZaEmptyTime.Value,
                EventOrderID = motionVote.EventOrder.ID
            };

            // if its meeting based save, no need to worry about if its deleted or not. 
            if (saveType == SaveType.CreateMinutesMeeting)
            {
                // On create the vote gets a fresh event order, and its new ID replaces the one set
                // above.
                AddEventOrder(itemID, motionVote.EventOrder);
                dataMotionVote.EventOrderID = motionVote.EventOrder.ID;
                Data.MinutesMotionVote.Add(_session, dataMotionVote);
            }
            else
            {
                if (motionVote.IsDeleted)
                {
                    // remove the event order and then the motion vote
                    DeleteEventOrder(dataMotionVote.EventOrderID);
                    Data.MinutesMotionVote.DeleteByMotionIds(_session, new List<long> { motionVote.MotionID });
                }
                else if (motionVote.IsNew)
                {
                    // add the motion vote
                    AddEventOrder(itemID, motionVote.EventOrder);
                    dataMotionVote.EventOrderID = motionVote.EventOrder.ID;
                    Data.MinutesMotionVote.Add(_session, dataMotionVote);
                }
                else if (motionVote.IsAltered)
                {
                    Data.MinutesMotionVote.Update(_session, dataMotionVote);

                    if (motionVote.EventOrder.IsAltered)
                    {
                        UpdateEventOrder(itemID, motionVote.EventOrder);
                    }
                }
                if (!motionVote.IsDeleted)
                {
                    motionVote.Clean();
                }
            }

            // Individual votes are saved only while the motion vote survives; a deleted motion
            // vote leaves its votes unvisited.
            if (!motionVote.IsDeleted)
            {
                foreach (Vote vote in motionVote.Votes)
                {
                    UpdateVote(motionID, vote, saveType);
                }
            }

        }

        /// <summary>
        /// Updates the vote.
        /// </summary>
        /// <param name="motionID">The motion ID.</param>
        /// <param name="vote">The vote.</param>
        private void UpdateVote(long motionID, Vote vote, SaveType saveType)
        {
            Data.MinutesVote dataVote = new Data.MinutesVote();
            // Only a positive ID is carried over; anything else leaves the data object's default.
            if (vote.ID > 0)
            {
                dataVote.ID = vote.ID;
            }
            dataVote.MotionID = motionID;
            dataVote.MemberID = vote.MemberID;
            dataVote.VoteTypeID = vote.TypeID;

            // for meetings just add them. 
            if (saveType == SaveType.CreateMinutesMeeting)
            {
                // A meeting-create save always inserts, so any ID the vote carried is discarded
                // and replaced by the new one.
                dataVote.ID = 0; // just making sure the dataobj has 0
                dataVote.ID = Data.MinutesVote.Add(_session, dataVote);
                vote.SetId(dataVote.ID);
                vote.Clean();
            }
            else
            {
                // A deleted vote is not cleaned, so it keeps its deleted state.
                if (vote.IsDeleted)
                {
                    Data.MinutesVote.Delete(_session, dataVote);
                }
                else if (vote.IsNew)
                {
                    dataVote.ID = Data.MinutesVote.Add(_session, dataVote);
                    vote.SetId(dataVote.ID);
                }
                else if (vote.IsAltered)
                {
                    Data.MinutesVote.Update(_session, dataVote);
                }
                if (!vote.IsDeleted)
                {
                    vote.Clean();
                }
            }

        }

    }
}
