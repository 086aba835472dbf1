/*
 * Builds a minutes-side Meeting object from stored agenda and minutes records, serializes it to
 * XML or JSON, and writes motion, vote and attendance changes back. GetMinutesMeeting fills in the
 * header, state, outline, media, voting, attendees, speakers and item types. Sections, items and
 * their per-item data are loaded only when a current outline exists. AddItemEventsToItems merges
 * roll calls, minutes, motions and motion votes into one ordered sequence per item, and saves any
 * sequence number it had to change. Every data call goes through the one Session passed to the
 * constructor, and the two helper modules are created lazily from it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Text;
using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Applications.Minutes.Common;
using Meldanix.Common;
using Meldanix.Core.Applications.AgendaMinutes.Data;
using Meldanix.Core.Scheduler;
using Meldanix.Data.Legacy;
using FenteLor;
using Attendance = Meldanix.Applications.Minutes.Common.Attendance;
using AttendanceStatusType = Meldanix.Applications.Minutes.Common.AttendanceStatusType;
using ItemAudioClip = Meldanix.Applications.Minutes.Common.ItemAudioClip;
using ItemSpeaker = Meldanix.Core.Applications.AgendaMinutes.Data.ItemSpeaker;
using Member = Meldanix.Core.Applications.AgendaMinutes.Data.Member;
using Meeting = Meldanix.Core.Applications.AgendaMinutes.Data.Meeting;
using Minute = Meldanix.Core.Applications.AgendaMinutes.Data.Minute;
using MinutesMotion = Meldanix.Core.Applications.AgendaMinutes.Data.MinutesMotion;
using RollCall = Meldanix.Applications.Minutes.Common.RollCall;
using RollCallItem = Meldanix.Applications.Minutes.Common.RollCallItem;
using Speaker = Meldanix.Core.Applications.AgendaMinutes.Data.Speaker;
using Sponsor = Meldanix.Core.Applications.AgendaMinutes.Data.Sponsor;
using SpeakerLocation = Meldanix.Applications.Minutes.Common.SpeakerLocation;
using EventOrder = Meldanix.Applications.Minutes.Common.EventOrder;
using MeetingType = Meldanix.Applications.Minutes.Common.MeetingType;

namespace Meldanix.Core.Applications.AgendaMinutes.Services
{
    public partial class MinutesModule
    {
        /// <summary>
        /// Set once by the constructor and passed to every data-layer call and to both lazily built
        /// helper modules.
        /// </summary>
        private readonly Session _session;
        private const long ROOT_LEVEL_PARENT_ID = 0;
        /// <summary>
        /// Backing fields for the lazy properties below. They stay null until the property is first
        /// read.
        /// </summary>
        private AgendaUnityFormsModule _agendaUnityFormsModule;
        private Module _agendaModule;

        /// <summary>Initializes a new instance of the <see cref="T:MinutesModule"/> class.</summary>
        /// <param name="session">The session.</param>
        public MinutesModule(Session session)
        {
            _session = session;
        }

        /// <summary>
        /// Creates the helper on first read and reuses it afterwards, so repeated calls on one
        /// MinutesModule share one instance.
        /// </summary>
        private AgendaUnityFormsModule AgendaUnityFormsModule => _agendaUnityFormsModule ?? (_agendaUnityFormsModule = new AgendaUnityFormsModule(_session));
        private Module AgendaModule => _agendaModule ?? (_agendaModule = new Module(_session));

        /// <summary>
        ///   Returns the complete meeting as a XML representation.
        /// </summary>
        /// <param name="meetingID">Meeting ID.</param>
        /// <returns>Meeting XML.</returns>
        public string GetMeetingXML(long meetingID)
        {
            // Builds the whole meeting through GetMinutesMeeting and returns the OuterXml of the
            // node that Serialize produces, so the result includes the root element itself.
            return GetMinutesMeeting(meetingID).Serialize().OuterXml;
        }

        /// <summary>
        ///   Returns the complete meeting as a JSON representation.
        /// </summary>
        /// <param name="meetingID">Meeting ID.</param>
        /// <returns>Meeting JSON.</returns>
        public string GetMeetingJSON(long meetingID)
        {
            var meeting = GetMinutesMeeting(meetingID);
            // The serializer is bound to the minutes Meeting type, the same type that
            // GetMinutesMeeting returns.
            var ser = new DataContractJsonSerializer(typeof(Meldanix.Applications.Minutes.Common.Meeting));
            var meetJSON = string.Empty;
            using (var memoryStream = new MemoryStream())
            {
                // WriteObject writes UTF-8 JSON into the stream, so decoding the buffer as UTF-8
                // below gives back the same text.
                ser.WriteObject(memoryStream, meeting);
                var arr = memoryStream.ToArray();
                meetJSON = Encoding.UTF8.GetString(arr);
            }
            return meetJSON;
        }

        public Meldanix.Applications.Minutes.Common.Meeting GetMinutesMeeting(long meetingId)
        {
            // Loads the stored meeting record. Every later lookup in this method uses the same
            // meetingId.
            var meetingData = Meeting.GetMeeting(_session, meetingId);
            var minutesMeeting = new Meldanix.Applications.Minutes.Common.Meeting(meetingData.ID)
            {
                Flags = meetingData.Flags,
                Location = meetingData.Location,
                Name = meetingData.Name,
                NextMeetingTypeID = meetingData.NextMeetingTypeID,
                Organizer = meetingData.Organization,
                Time = meetingData.Time,
                Type = new MeetingType(meetingData.MeetingTypeID, meetingData.MeetingTypeName),
            };

            // Only the Completed flag is checked. Any other combination of flags gives NotStarted
            // with HasBeenRun false, so no in-progress state is produced here.
            if (FlagUtility.IsFlagSet(meetingData.Flags, AgendaMeetingFlags.Completed))
            {
                minutesMeeting.State = MeetingState.Completed;
                minutesMeeting.HasBeenRun = true;
            }
            else
            {
                minutesMeeting.State = MeetingState.NotStarted;
                minutesMeeting.HasBeenRun = false;
            }

            // A null outline leaves minutesMeeting.Outline unset, which makes the method return
            // early below. A stored Type of 1 maps to New and any other value, for example 2, maps
            // to Old.
            var outline = GetCurrentMeetingOutline(meetingId);
            if (outline != null)
            {
                minutesMeeting.Outline = new MeetingOutline
                {
                    ID = outline.ID,
                    Type = (outline.Type == 1) ? OutlineType.New : OutlineType.Old,
                };
            }

            // Must run after State and HasBeenRun are set, because the media lookup is given
            // HasBeenRun.
            minutesMeeting.Media = GetMediaForMeeting(meetingId, minutesMeeting.HasBeenRun);

            minutesMeeting.Voting = GetVoteStateForMeeting(meetingId);

            // Attendees are added only when the member list has at least one entry.
            var memberList = Member.GetMemberList(_session, meetingId);
            if (memberList.Count > 0)
            {
                AddAttendeesToMeeting(minutesMeeting, memberList);
            }

            var speakerList = Speaker.GetSpeakerList(_session, meetingId);
            var tempSpeakers = minutesMeeting.Speakers;
            AddSpeakersToMeeting(tempSpeakers, speakerList);

            var itemTypeList = Meeting.GetItemTypesAssociatedWithMeetingType(_session, meetingId);
            if (itemTypeList != null)
            {
                var theseItemTypes = minutesMeeting.ItemTypes;
                AddItemTypesToMeeting(theseItemTypes, itemTypeList);
            }

            // A meeting with no current outline has no sections or items to load.
            if (minutesMeeting.Outline == null)
            {
                return minutesMeeting;
            }

            // Sections, items and item forms are all selected by the outline type, not the outline
            // ID.
            var sectionList = Meeting.GetAgendaSectionList(_session, meetingId, minutesMeeting.Outline.Type);
            var itemList = Meeting.GetAgendaItemList(_session, meetingId, minutesMeeting.Outline.Type);
            // itemList is passed by ref, so the title-override call may replace the list before it
            // is used below.
            Meeting.GetMeetingItemTitleOverrideText(_session, ref itemList);
            var itemFormList = AgendaItemFormInstance.GetListForMeeting(_session, meetingId, minutesMeeting.Outline.Type);

            // Sponsors, item events, speakers, fields and attachments are attached only when a
            // section list exists. A null section list leaves Items as it was.
            if (sectionList != null)
            {
                // Each later pass walks this Items collection, so those passes run after
                // AddRootSectionsToMeeting has been handed the sections and items.
                var minutesItems = minutesMeeting.Items;
                AddRootSectionsToMeeting(minutesMeeting, sectionList, itemList, itemFormList, minutesMeeting.Outline.Type);

                var allSponsors = Sponsor.GetMeetingItemSponsors(_session, meetingId, minutesMeeting.Outline.Type);
                if (allSponsors != null)
                {
                    AddSponsorsToItems(minutesItems, allSponsors);
                }

                // Item events are looked up by outline type, while fields and attachments below
                // are looked up by outline ID.
                AddItemEventsToItems(meetingId, minutesMeeting.Outline.Type, minutesItems);

                var allSpeakers = ItemSpeaker.GetMeetingItemSpeakers(_session, meetingId);
                if (allSpeakers != null)
                {
                    AddSpeakersToItems(minutesItems, allSpeakers);
                }

                AddItemFieldsToItems(minutesItems, minutesMeeting.Outline.ID);
                AddItemAttachmentsToItems(minutesItems, minutesMeeting.Outline.ID, meetingId);
            }

            return minutesMeeting;
        }

        private void AddItemEventsToItems(long meetingId, OutlineType outlineType, Items meetingItems)
        {
            // All roll calls, minutes, motions and motion votes for the meeting go into one list.
            // Each item then takes the ones whose ParentID matches its ID.
            var itemEvents = new List<IItemEvent>();

            // Sequences zero is reserved for the Roll Call item.
            itemEvents.AddRange(GetRollCallsForMeeting(meetingId, outlineType));
            itemEvents.AddRange(GetMinutesForMeeting(meetingId, outlineType));
            itemEvents.AddRange(GetMotionsAndVotesForMeeting(meetingId, outlineType));

            foreach (var item in meetingItems)
            {
                // OrderBy is stable, so events with the same stored Sequence keep the order they
                // were added in: roll calls, then minutes, then motions, with each motion vote
                // just before its motion.
                var eventsForThisItem = itemEvents
                    .Where(e => e.ParentID == item.ID)
                    .OrderBy(e => e.EventOrder.Sequence)
                    .ToList();

                // Items with no matching events are skipped and keep whatever Minutes, Motions and
                // RollCall they already had.
                if (eventsForThisItem == null || eventsForThisItem.Count <= 0)
                {
                    continue;
                }

                // The roll call always takes sequence 0, so numbering for the other events starts
                // at 1 when one is present. For example, minute(1), roll call(3), motion(5) sorted
                // gives roll call set to 0, minute kept at 1, and motion changed to 2.
                var shouldStartAt = (eventsForThisItem.Exists(e => e is RollCall)) ? 1 : 0;

                foreach (var e in eventsForThisItem)
                {
                    if (e is Meldanix.Applications.Minutes.Common.Minute)
                    {
                        var thisMinute = (Meldanix.Applications.Minutes.Common.Minute)e;
                        // Only a sequence that differs from its expected slot is changed in memory
                        // and saved, so an item that is already numbered 0..n causes no writes.
                        if (thisMinute.EventOrder.Sequence != shouldStartAt)
                        {
                            thisMinute.EventOrder.Sequence = shouldStartAt;
                            // Clean runs after the assignment, so the object does not look edited
                            // by the user even though its sequence changed and has already been
                            // saved here.
                            thisMinute.EventOrder.Clean(); // clean so we don't mark it as dirty.

                            Minute.UpdateSequence(_session, thisMinute.ID, shouldStartAt);
                        }

                        item.Minutes.Add(thisMinute);
                        shouldStartAt += 1;
                    }
                    else if (e is Motion)
                    {
                        var thisMotion = (Motion)e;
                        if (thisMotion.EventOrder.Sequence != shouldStartAt)
                        {
                            thisMotion.EventOrder.Sequence = shouldStartAt;
                            thisMotion.EventOrder.Clean(); // clean so we don't mark it as dirty.

                            MinutesMotion.UpdateSequence(_session, thisMotion.ID, shouldStartAt);
                        }

                        item.Motions.Add(thisMotion);
                        shouldStartAt += 1;
                    }
                    else if (e is MotionVote)
                    {
                        var thisVote = (MotionVote)e;
                        if (thisVote.EventOrder.Sequence != shouldStartAt)
                        {
                            thisVote.EventOrder.Sequence = shouldStartAt;
                            thisVote.EventOrder.Clean(); // clean so we don't mark it as dirty.

                            // The vote's sequence is saved by MotionID, matching the one motion
                            // vote that GetMotionsAndVotesForMeeting keeps for each motion.
                            MinutesMotionVote.UpdateSequence(_session, thisVote.MotionID, shouldStartAt);
                        }

                        shouldStartAt += 1;
                    }
                    else if (e is RollCall)
                    {
                        // A roll call does not advance shouldStartAt. If one item has several roll
                        // calls, each is saved at 0 and the last one in sort order stays as
                        // item.RollCall.
                        var thisRollCall = (RollCall)e;
                        if (thisRollCall.EventOrder.Sequence != 0)
                        {
                            thisRollCall.EventOrder.Sequence = 0;
                            thisRollCall.EventOrder.Clean(); // clean so we don't mark it as dirty.

                            Meldanix.Core.Applications.AgendaMinutes.Data.RollCall.UpdateSequence(_session, thisRollCall.ID, 0);
                        }

                        item.RollCall = thisRollCall;
                    }
                }
            }
        }

        private List<IItemEvent> GetRollCallsForMeeting(long meetingId, OutlineType outlineType)
        {
            var itemEvents = new List<IItemEvent>();

            var dataAccess = new MinutesDataAccess(_session);
            // The attendance status types are fetched once and reused for every roll call item
            // below.
            var attendaceStatusTypeList = dataAccess.GetAttendanceStatusTypeList();

            var rollCallList = Meldanix.Core.Applications.AgendaMinutes.Data.RollCall.GetMeetingRollCallList(_session, meetingId, outlineType);
            foreach (var rollCallWithItems in rollCallList)
            {
                var itemRollCall = new RollCall(rollCallWithItems.RollCall.ID)
                {
                    ParentID = rollCallWithItems.RollCall.ItemID,
                };

                // EventTime is copied only when BelviZaEmptyTime.IsBelviZaNull is false for the
                // stored time. Otherwise the roll call keeps its default.
                if (!BelviZaEmptyTime.IsBelviZaNull(rollCallWithItems.RollCall.EventTime))
                {
                    itemRollCall.EventTime = rollCallWithItems.RollCall.EventTime;
                }

                AddEventOrderToItemEvent(itemRollCall, rollCallWithItems.RollCall.EventOrderID, rollCallWithItems.RollCall.Sequence);

                // Add RollCall Items
                foreach (var rollCallItem in rollCallWithItems.RollCallItems)
                {
                    var itemRollCallItem = new RollCallItem(false)
                    {
                        MemberID = rollCallItem.MemberID,
                        RoleID = rollCallItem.RoleID,
                        AttendanceType = GetAttendaceStatus(attendaceStatusTypeList, rollCallItem),
                        Sequence = rollCallItem.Sequence,
                    };

                    // Each loaded object is cleaned after its properties are set, so freshly read
                    // data does not count as a pending change.
                    itemRollCallItem.Clean();

                    itemRollCall.RollCallItems.Add(itemRollCallItem);
                }

                itemRollCall.Clean();
                itemEvents.Add(itemRollCall);
            }

            return itemEvents;
        }

        private List<IItemEvent> GetMinutesForMeeting(long meetingId, OutlineType outlineType)
        {
            var itemEvents = new List<IItemEvent>();
            var mList = Minute.GetMeetingMinuteList(_session, meetingId, outlineType);

            foreach (var m in mList)
            {
                var minute = new Meldanix.Applications.Minutes.Common.Minute(m.ID)
                {
                    ParentID = m.AgendaItemID,
                    Text = m.Text,
                    Type = (MinuteType) m.Type,
                };

                if (!BelviZaEmptyTime.IsBelviZaNull(m.EventTime))
                {
                    minute.EventTime = m.EventTime;
                }

                AddEventOrderToItemEvent(minute, m.EventOrderID, m.Sequence);

                minute.Clean();
                itemEvents.Add(minute);
            }

            return itemEvents;
        }

        private List<IItemEvent> GetMotionsAndVotesForMeeting(long meetingId, OutlineType outlineType)
        {
            var itemEvents = new List<IItemEvent>();
            var motions = MinutesMotion.GetMeetingMotionsList(_session, meetingId, outlineType);
            var motionVotes = MinutesMotionVote.GetMeetingMotionVoteList(_session, meetingId, outlineType);
            var votesList = MinutesVote.GetMeetingVotesList(_session, meetingId, outlineType);

            foreach (var motionData in motions)
            {
                var motion = new Meldanix.Applications.Minutes.Common.Motion(motionData.ID)
                {
                    EventTime = BelviZaEmptyTime.IsBelviZaNull(motionData.EventTime) ? DateTime.MinValue : motionData.EventTime,
                    MovedBy = motionData.MovedBy,
                    ParentID = motionData.AgendaItemID,
                    ResultTypeID = motionData.ResultTypeID,
                    Result = (MotionResult)((int)motionData.Results),
                    SecondBy = motionData.SecondBy,
                    Text = motionData.Notes,
                    TypeID = motionData.MotionTypeID,
                    TypeName = motionData.MotionTypeName,
                    MotionSeriesID = motionData.SeriesID,
                    VoteType = (MotionVoteType)Enum.Parse(typeof(MotionVoteType), motionData.VoteType.ToString()),
                };

                AddEventOrderToItemEvent(motion, motionData.EventOrderID, motionData.Sequence);

                // When a motion has several motion-vote rows, only the one with the lowest
                // Sequence is used. The others are ignored.
                var motionVotesForMotion = motionVotes
                    .Where(motionVote => motionVote.MotionID == motionData.ID)
                    .OrderBy(motionVote => motionVote.Sequence);

                if (motionVotesForMotion != null && motionVotesForMotion.Count() > 0)
                {
                    var motionVote = motionVotesForMotion.First();
                    motion.MotionVote = new MotionVote(false)
                    {
                        EventTime = BelviZaEmptyTime.IsBelviZaNull(motionVote.EventTime) ? DateTime.MinValue : motionVote.EventTime,
                        MotionID = motion.ID,
                        ParentID = motion.ParentID,
                    };

                    AddEventOrderToItemEvent(motion.MotionVote, motionVote.EventOrderID, motionVote.Sequence);

                    // Add votes to the vote
                    if (votesList != null && votesList.Count > 0)
                    {
                        // Votes are linked to the motion by MotionID rather than to the chosen
                        // motion-vote row, and are added in ascending vote ID order.
                        var votesForMotionVote = votesList
                            .Where(vote => vote.MotionID == motionData.ID)
                            .OrderBy(vote => vote.ID);

                        AddVotesToMotion(motion.MotionVote, votesForMotionVote);
                    }

                    motion.MotionVote.Clean();
                    // The motion vote is listed as its own event so that AddItemEventsToItems
                    // gives it a sequence slot. It is added before its motion, which decides ties
                    // in sequence.
                    itemEvents.Add(motion.MotionVote);
                }

                motion.Clean();
                itemEvents.Add(motion);
            }

            return itemEvents;
        }

        private void AddVotesToMotion(MotionVote motionVote, IEnumerable<MinutesVote> motionVoteList)
        {
            foreach (var mv in motionVoteList)
            {
                var vote = new Vote(mv.ID)
                {
                    MemberID = mv.MemberID,
                    Flags = 0,
                    Choice = (VoteChoice)Enum.Parse(typeof(VoteChoice), mv.VoteChoice.ToString()),
                    TypeID = mv.VoteTypeID,
                };

                vote.Clean();
                motionVote.Votes.Add(vote);
            }
        }

        private void AddEventOrderToItemEvent(IItemEvent itemEvent, long eventOrderId, long sequence)
        {
            // Replaces any existing EventOrder. Clean then clears the dirty state caused by
            // setting Sequence in the initializer.
            itemEvent.EventOrder = new EventOrder(eventOrderId)
            {
                Sequence = sequence,
            };

            itemEvent.EventOrder.Clean();
        }

        public long GetMeetingTypeIdFromMeetingId(long meetingId)
        {
            // Loads the full meeting record only to read its MeetingTypeID.
            var meetingData = Meeting.GetMeeting(_session, meetingId);
            return meetingData.MeetingTypeID;
        }

        public void UpdateAttendeesWithStatusChange(long meetingId, MemberAttendanceStatusList memberStatusList)
        {
            var memberAttendanceStatusList = new List<MeetingXMember>();

            foreach(var memberStatus in memberStatusList)
            {
                // Each entry becomes one MeetingXMember row, with the new status stored as its
                // integer value.
                memberAttendanceStatusList.Add(new MeetingXMember
                {
                  MeetingID = meetingId,
                  MemberID = memberStatus.MemberId,
                  Status = (int)memberStatus.NewStatus,
                });
            }

            // An empty input list skips the data call entirely.
            if (memberAttendanceStatusList.Count > 0)
            {
                Meldanix.Core.Applications.AgendaMinutes.Data.MeetingXMember.UpdateStatusChange(_session, memberAttendanceStatusList);
            }
        }

        public bool UpdateMotionEventTime(long id, DateTime eventTime)
        {
            var success = false;

            // Only ID and EventTime are set on the record passed to UpdateEventTime.
            var minutesMotion = new MinutesMotion
            {
                ID = id,
                EventTime = eventTime,
            };

            MinutesMotion.UpdateEventTime(_session, minutesMotion);

            return success;
        }

        public bool UpdateMotionTypeAndText(long motionId, long typeID, string typeName, string text)
        {
            var success = false;

            // The record carries only the ID, the type and the text, with the text stored in
            // Notes, matching how GetMotionsAndVotesForMeeting reads Notes into Text.
            var minutesMotion = new MinutesMotion
            {
                ID = motionId,
                MotionTypeID = typeID,
                MotionTypeName = typeName,
                Notes = text,
            };

            MinutesMotion.UpdateTypeAndText(_session, minutesMotion);

            return success;
        }

        public void SetMoverOnMotion(List<long> motionIds, long moverID)
        {
            // Applies one mover to every motion in the list in a single data call. The three
            // methods below work the same way for seconders and clearing.
            MinutesMotion.SetMoverOnMotion(_session, motionIds, moverID);
        }

        public void ClearMoverAndSeconderOnMotion(List<long> motionIds)
        {
            MinutesMotion.ClearMoverAndSeconderOnMotion(_session, motionIds);
        }

        public void SetSeconderOnMotion(List<long> motionIds, long seconderID)
        {
            MinutesMotion.SetSeconderOnMotion(_session, motionIds, seconderID);
        }

        public void ClearSeconderOnMotion(List<long> motionIds)
        {
            MinutesMotion.ClearSeconderOnMotion(_session, motionIds);
        }

        public Tuple<Dictionary<long, IdLink>, List<IdLink>> CompleteMotions(List<Meldanix.Applications.Minutes.Common.Motion> motions)
        {
            // motions must contain at least one entry, because ResultTypeID and VoteType are read
            // from the first one and applied to every ID in a single UpdateResult call.
            var idList = motions.Select(motion => motion.ID).ToList();
            var someMotion = motions.FirstOrDefault();
            var resultTypeId = someMotion.ResultTypeID;
            var voteTypeId = (int)someMotion.VoteType;
            MinutesMotion.UpdateResult(_session, idList, voteTypeId, resultTypeId);

            // After the results are stored, the same list goes through AddMotionVote, and its ID
            // links are returned unchanged.
            return AddMotionVote(motions);
        }

        public Tuple<Dictionary<long, IdLink>, List<IdLink>> AddMotionVote(List<Motion> motions)
        {
            // eventOrderIdLinks is keyed by motion ID. The duplicate check below sees only motions
            // that went through the insert branch, so a repeated motion that takes the upsert
            // branch is processed again.
            var eventOrderIdLinks = new Dictionary<long, IdLink>();
            var voteIdLinks = new List<IdLink>();
            foreach (var motion in motions)
            {
                if (eventOrderIdLinks.ContainsKey(motion.ID))
                {
                    // skip, already encountered this motion
                    continue;
                }
                // A positive EventOrder ID means the motion vote's event order is already stored.
                // Its row is upserted only while the vote is activated, but its votes are still
                // saved below either way.
                if (motion.MotionVote.EventOrder.ID > 0)
                {
                    if (motion.MotionVote.IsActivated())
                    {
                        var motionVote = new MinutesMotionVote()
                        {
                            MotionID = motion.ID,
                            EventOrderID = motion.MotionVote.EventOrder.ID,
                            EventTime = motion.MotionVote.EventTime
                        };

                        MinutesMotionVote.Upsert(_session, motionVote);
                    }
                }
                else
                {
                    // Motion exists but MotionVote doesn't (was deactivated when it was created)
                    var oldId = motion.MotionVote.EventOrder.ID;
                    AddEventOrder(motion.ParentID, motion.MotionVote.EventOrder);
                    eventOrderIdLinks.Add(motion.ID, new IdLink { NewId = motion.MotionVote.EventOrder.ID, OriginalId = oldId });

                    var motionVote = new MinutesMotionVote()
                    {
                        EventOrderID = motion.MotionVote.EventOrder.ID,
                        EventTime = motion.MotionVote.IsActivated() ? motion.MotionVote.EventTime : BelviZaEmptyTime.Value,
                        MotionID = motion.ID,
                        IsNew = true
                    };

                    MinutesMotionVote.Add(_session, motionVote);
                }

                foreach (var vote in motion.MotionVote.Votes)
                {
                    var mv = new MinutesVote()
                    {
                        MemberID = vote.MemberID,
                        MotionID = motion.ID,
                        VoteChoice = (int)vote.Choice,
                        VoteTypeID = vote.TypeID,
                    };

                    // A positive vote ID is updated in place and gets no link. Any other ID is
                    // inserted, and the ID returned by the insert is recorded.
                    if (vote.ID > 0)
                    {   // id already exists, doing an update
                        mv.ID = vote.ID;
                        MinutesVote.Update(_session, mv);
                    }
                    else
                    {   // not present, doing an insert
                        mv.IsNew = true;
                        var voteId = MinutesVote.Add(_session, mv);
                        // OriginalId is the client's non-positive ID. New votes that share one
                        // placeholder, such as 0, produce links that differ only by NewId and by
                        // their order in the list.
                        voteIdLinks.Add(new IdLink() { NewId = voteId, OriginalId = vote.ID });
                    }
                }
            }

            // Item1 maps motion IDs to their new event order links, and Item2 lists the new vote
            // links in the order the votes were inserted.
            return new Tuple<Dictionary<long, IdLink>, List<IdLink>>(eventOrderIdLinks, voteIdLinks);
        }
    }
}
