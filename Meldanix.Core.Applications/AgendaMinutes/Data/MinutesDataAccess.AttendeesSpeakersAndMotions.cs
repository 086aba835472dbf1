using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
	/// <summary>
	/// minutes data access methods
	/// </summary>
	internal partial class MinutesDataAccess : DataAccessBase
    {
        #region Meeting Attendee Methods
        /// <summary>
        /// update role when member is an attendee of the meeting
        /// </summary>
        /// <param name="meetingId">meeting</param>
        /// <param name="memberId">member</param>
        /// <param name="roleId">the new role id</param>
        public void UpdateMeetingAttendeeRole(long meetingId, long memberId, long roleId)
        {
            // The arguments follow the query's parameter order: first the new value, then the
            // meeting and member keys that pick the row.
            _updateMeetingXMemberRole.Execute(NewDataOperation(), roleId, meetingId, memberId);
        }

        /// <summary>
        /// update sequence when member is an attendee of the meeting
        /// </summary>
        /// <param name="meetingId">meeting</param>
        /// <param name="memberId">member</param>
        /// <param name="sequence">the new sequence</param>
        public void UpdateMeetingAttendeeSequence(long meetingId, long memberId, long sequence)
        {
            // The new sequence comes first, followed by the meeting and member keys.
            _updateMeetingXMemberSequence.Execute(NewDataOperation(), sequence, meetingId, memberId);
        }

        /// <summary>
        /// update attendance status when member is an attendee of the meeting
        /// </summary>
        /// <param name="meetingId">meeting</param>
        /// <param name="memberId">member</param>
        /// <param name="status">the new attendance status</param>
        public void UpdateMeetingAttendeeStatus(long meetingId, long memberId, long status)
        {
            // The new status comes first, followed by the meeting and member keys.
            _updateMeetingXMemberStatus.Execute(NewDataOperation(), status, meetingId, memberId);
        }

        /// <summary>
        /// Update role for many meeting ids
        /// </summary>
        /// <param name="meetingXMember">meeting attendee</param>
        /// <param name="meetingIDs">meetings</param>
        public void UpdateManyAttendeesInMeeting(MeetingXMember meetingXMember, List<long> meetingIDs)
        {
            // Only the role is written. It goes to the given member in every meeting in the list,
            // and the meeting id on the object itself is not used.
            InClauseList inClause = new(meetingIDs);
            _updateMeetXMemberFutureQuery.Execute(NewDataOperation(), meetingXMember.RoleID, meetingXMember.MemberID, inClause);
        }

        /// <summary>
        /// delete attendees when member is an attendee of the meeting
        /// </summary>
        /// <param name="meetingId">meeting</param>
        /// <param name="memberIds">members</param>
        public void DeleteAttendeesFromMeeting(long meetingId, List<long> memberIds)
        {
            // One IN list removes every listed member from this single meeting.
            InClauseList inClause = new(memberIds);
            _deleteMeetingXMembersQuery.Execute(NewDataOperation(), meetingId, inClause);
        }

        /// <summary>
        /// delete attendee when member is an attendee of the meeting
        /// </summary>
        /// <param name="meetingXMember">meeting attendee</param>
        public void DeleteAttendeeFromMeeting(MeetingXMember meetingXMember)
        {
            // The row is matched by its meeting and member ids only; other fields on the object
            // are ignored.
            _deleteMeetingXMemberQuery.Execute(NewDataOperation(), meetingXMember.MeetingID, meetingXMember.MemberID);
        }

        /// <summary>
        /// Calls update or insert depending on if entry exists
        /// </summary>
        /// <param name="meetingXMember">meeting attendee</param>
        public void UpsertMemberInMeeting(MeetingXMember meetingXMember)
        {
            // The member and meeting pair identifies an attendee row. The count decides between
            // update and insert. The check and the write run on separate data operations, one
            // after the other.
            DataOperation dop = NewDataOperation();
            WhereClause where = new();
            where.Add(ammeetingxmember.Columns.AMMEMBERNUM, meetingXMember.MemberID, Connector.And);
            where.Add(ammeetingxmember.Columns.AMMEETINGNUM, meetingXMember.MeetingID);
            long count = dop.SelectCount<ammeetingxmember>(where);
            if (count > 0)
            {
                // The update matches on the same member and meeting pair that was counted, so any
                // count above zero is treated as an existing attendee.
                UpdateAttendeeInMeeting(meetingXMember);
                return;
            }

            AddAttendeeToMeeting(meetingXMember);
        }
        #endregion

        #region Speaker Methods
        /// <summary>
        /// add a speaker
        /// </summary>
        /// <param name="speaker">speaker to add</param>
		public void AddSpeaker(Speaker speaker)
        {
            Insert(speaker);
        }

        /// <summary>
        /// update speaker
        /// </summary>
        /// <param name="speaker">speaker to update</param>
        public void UpdateSpeaker(Speaker speaker)
        {
            // The speaker's id is passed last as the row key. Every other listed field is
            // overwritten with the object's current values, including the created date.
            _updateSpeakerQuery.Execute(NewDataOperation(), speaker.Firstname, speaker.Lastname, speaker.Middlename, speaker.Title, speaker.Address1, speaker.Address2, speaker.City, speaker.State, speaker.Zipcode, speaker.Emailaddress, speaker.Ward, speaker.Datecreated, speaker.ID);
        }

        /// <summary>
        /// delete speaker
        /// </summary>
        /// <param name="speaker">speaker to delete</param>
        public void DeleteSpeaker(Speaker speaker)
        {
            _deleteSpeakerQuery.Execute(NewDataOperation(), speaker.ID);
        }

        /// <summary>
        /// add speaker to meeting
        /// </summary>
        /// <param name="meetingXSpeaker">speaker in meeting</param>
        public void AddSpeakerToMeeting(MeetingXSpeaker meetingXSpeaker)
        {
            Insert(meetingXSpeaker);
        }

        /// <summary>
        /// update speaker in a meeting
        /// </summary>
        /// <param name="meetingXSpeaker">speaker</param>
        public void UpdateSpeakerInMeeting(MeetingXSpeaker meetingXSpeaker)
        {
            // The row is matched by meeting and speaker ids. Only the time values and the notes
            // are changed.
            _updateMeetingXSpeakerQuery.Execute(NewDataOperation(), meetingXSpeaker.RemainingTime, meetingXSpeaker.ElapsedTime, meetingXSpeaker.SpeakerNotes, meetingXSpeaker.MeetingID, meetingXSpeaker.SpeakerID);
        }

        /// <summary>
        /// delete speaker in a meeting
        /// </summary>
        /// <param name="meetingXSpeaker">speaker</param>
        public void DeleteSpeakerFromMeeting(MeetingXSpeaker meetingXSpeaker)
        {
            _deleteMeetingXSpeakerQuery.Execute(NewDataOperation(), meetingXSpeaker.MeetingID, meetingXSpeaker.SpeakerID);
        }

        /// <summary>
        /// add speaker to an agenda item
        /// </summary>
        /// <param name="itemspeaker">speaker for an item</param>
        public void AddItemSpeaker(ItemSpeaker itemspeaker)
        {
            Insert(itemspeaker);
        }

        /// <summary>
        /// update speaker in an agenda item
        /// </summary>
        /// <param name="speaker">speaker</param>
        public void UpdateItemSpeaker(ItemSpeaker speaker)
        {
            // Every stored field of the item speaker is rewritten. The item speaker id, passed
            // last, picks the row.
            _updateItemSpeakerQuery.Execute(NewDataOperation(), speaker.ItemId, speaker.ConstituentId, speaker.MemberId, 
                speaker.RemainingTime, speaker.ElapsedTime, speaker.OriginalTime, speaker.StartTime, speaker.Datecreated, 
                speaker.SequenceNum, speaker.Position, speaker.Notes, speaker.ItemSpeakerId);
        }


        /// <summary>
        /// Only the position, remaining time and notes are written. The elapsed time and start time
        /// are left as stored.
        /// </summary>
        public void UpdateItemSpeakerInfo(ItemSpeaker speaker)
        {
            _updateItemSpeakerInfoQuery.Execute(NewDataOperation(), speaker.Position, speaker.RemainingTime, speaker.Notes, speaker.ItemSpeakerId);
        }

        public void UpdateItemSpeakerPosition(ItemSpeaker speaker)
        {
            _updateItemSpeakerPositionQuery.Execute(NewDataOperation(), speaker.Position, speaker.ItemSpeakerId);
        }

        public void UpdateItemSpeakerTimeAndNotes(ItemSpeaker speaker)
        {
            // The start time is written along with both time values and the notes. The position is
            // not touched.
            _updateItemSpeakerTimeQuery.Execute(NewDataOperation(), speaker.RemainingTime, speaker.ElapsedTime, speaker.StartTime, speaker.Notes, speaker.ItemSpeakerId);
        }

        public void UpdateItemSpeakerNotes(ItemSpeaker speaker)
        {
            _updateItemSpeakerNotesQuery.Execute(NewDataOperation(), speaker.Notes, speaker.ItemSpeakerId);
        }

        /// <summary>
        /// Same query as the overload above, for callers that have only the id and the text.
        /// </summary>
        public void UpdateItemSpeakerNotes(long itemSpeakerId, string notes)
        {
            _updateItemSpeakerNotesQuery.Execute(NewDataOperation(), notes, itemSpeakerId);
        }

        public void UpdateItemSpeakerFlags(long itemSpeakerId, long flags)
        {
            _updateItemSpeakerFlagsQuery.Execute(NewDataOperation(), flags, itemSpeakerId);
        }

        /// <summary>
        /// Flags and sequence are written in one statement, so the two are changed together.
        /// </summary>
        public void UpdateItemSpeakerFlagsAndSequence(long itemSpeakerId, long flags, long sequence)
        {
            _updateItemSpeakerFlagsAndSequenceQuery.Execute(NewDataOperation(), flags, sequence, itemSpeakerId);
        }

        /// <summary>
        /// On start, only the start time and the elapsed time are written.
        /// </summary>
        public void UpdateMemberSpeakerOnStart(long itemSpeakerId, DateTime startTime, long elapsedTime)
        {
            _updateItemSpeakerOnMemberStartQuery.Execute(NewDataOperation(), startTime, elapsedTime, itemSpeakerId);
        }

        /// <summary>
        /// On stop, the notes and the elapsed time are written. The start time stays as it was.
        /// </summary>
        public void UpdateMemberSpeakerOnStop(long itemSpeakerId, string notes, long elapsedTime)
        {
            _updateItemSpeakerOnMemberStopQuery.Execute(NewDataOperation(), notes, elapsedTime, itemSpeakerId);
        }

        /// <summary>
		/// delete speaker in an agenda item
		/// </summary>
        /// <param name="ItemSpeakerID">speakerID</param>
        public void DeleteItemSpeaker(long ItemSpeakerID)
        {
            _deleteItemSpeakerQuery.Execute(NewDataOperation(), ItemSpeakerID);
        }

        /// <summary>
        /// Removes every speaker on the given item, not just one.
        /// </summary>
        public void DeleteItemSpeakers(long itemId)
        {
            _deleteItemSpeakersByItemIdQuery.Execute(NewDataOperation(), itemId);
        }
        #endregion

        #region Agenda Item Methods
        /// <summary>
        /// add an event to an eventOrder
        /// </summary>
        /// <param name="eventOrder">the event to add</param>
        /// <returns>the ID of the added data</returns>
        public long AddEventOrder(EventOrder eventOrder)
        {
            // The id returned is whatever Insert has set on the object, so the caller gets the new
            // row's id.
            Insert(eventOrder);
            return eventOrder.ID;
        }

        /// <summary>
        /// update an eventOrder
        /// </summary>
        /// <param name="eventOrder">the event to update</param>
        public void UpdateEventOrder(EventOrder eventOrder)
        {
            // Only the agenda item and sequence can change. The event order id picks the row.
            _updateEventOrderQuery.Execute(NewDataOperation(), eventOrder.AgendaItemID, eventOrder.Sequence, eventOrder.ID);
        }

        /// <summary>
        /// delete an eventOrder
        /// </summary>
        /// <param name="eventOrder">the event to delete</param>
        public void DeleteEventOrder(EventOrder eventOrder)
        {
            _deleteEventOrderQuery.Execute(NewDataOperation(), eventOrder.ID);
        }
        #endregion

        #region Roll Call Methods
        /// <summary>
        /// add a roll call
        /// </summary>
        /// <param name="rollCall">the roll call</param>
        /// <returns>the ID of the added data</returns>
        public long AddRollCall(RollCall rollCall)
        {
            // Returns the id that Insert placed on the roll call.
            Insert(rollCall);
            return rollCall.ID;
        }

        /// <summary>
        /// update a roll call
        /// </summary>
        /// <param name="rollcall">the roll call</param>
        public void UpdateRollCall(RollCall rollcall)
        {
            // The item, event order and event time are rewritten; the roll call id is the key.
            _updateRollCallQuery.Execute(NewDataOperation(), rollcall.ItemID, rollcall.EventOrderID, rollcall.EventTime, rollcall.ID);
        }

        /// <summary>
        /// update a roll call event time
        /// </summary>
        /// <param name="rollCallId">the roll call</param>
        /// <param name="eventTime">the new event time</param>
        public void UpdateRollCallEventTime(long rollCallId, DateTime eventTime)
        {
            _updateRollCallEventTimeQuery.Execute(NewDataOperation(), eventTime, rollCallId);
        }

        /// <summary>
        /// update a roll call sequence
        /// </summary>
        /// <param name="rollCallId">the roll call</param>
        /// <param name="newSequence">the new sequence</param>
        public void UpdateRollCallSequence(long rollCallId, long newSequence)
        {
            _updateRollCallSequenceQuery.Execute(NewDataOperation(), newSequence, rollCallId);
        }

        /// <summary>
        /// delete a roll call
        /// </summary>
        /// <param name="rollCallIds">the roll calls</param>
        public void DeleteRollCall(List<long> rollCallIds)
        {
            // Rows that hang off the roll calls are removed first: the event order, then the roll
            // call items. The roll call rows go last. All three queries share one IN list of roll
            // call ids.
            InClauseList inClause = new(rollCallIds);
            _deleteEventOrderByRollCall.Execute(NewDataOperation(), inClause);
            _deleteRollCallItemsQuery.Execute(NewDataOperation(), inClause);
            _deleteRollCallQuery.Execute(NewDataOperation(), inClause);
        }

        /// <summary>
        /// add an item to a roll call
        /// </summary>
        /// <param name="rollCallItem">the roll call</param>
        public void AddRollCallItem(RollCallItem rollCallItem)
        {
            Insert(rollCallItem);
        }

        /// <summary>
        /// update a roll call item
        /// </summary>
        /// <param name="rollCallItem">the new roll call item</param>
        public void UpdateRollCallItem(RollCallItem rollCallItem)
        {
            // A roll call item is keyed by its roll call id and member id, not by an id of its
            // own. Role, attendance type and sequence are the values that change.
            _updateRollCallItemQuery.Execute(NewDataOperation(), rollCallItem.RoleID, rollCallItem.AttendanceTypeID
                , rollCallItem.Sequence, rollCallItem.RollCallID, rollCallItem.MemberID);
        }

		/// <summary>
		/// delete a roll call item
		/// </summary>
        /// <param name="rollCallId">the roll call</param>
        /// <param name="memberId">the member roll call item</param>
        public void DeleteRollCallItem(long rollCallId, long memberId)
        {
            _deleteRollCallItemQuery.Execute(NewDataOperation(), rollCallId, memberId);
        }
        #endregion

        #region Attendance Status Methods
        /// <summary>
        /// Add an attendancestatustype
        /// </summary>
        /// <param name="attendanceStatusType">The name of a new attendance status</param>
        /// <returns>the ID of the added data</returns>
        public long AddAttendanceType(AttendanceStatusType attendanceStatusType)
        {
            // Returns the id that Insert placed on the new status type.
            Insert(attendanceStatusType);
            return attendanceStatusType.ID;
        }

        /// <summary>
        /// Delete an attendance status
        /// </summary>
        /// <param name="attendanceStatusType">the attendancestatus</param>
        public void DeleteAttendanceType(AttendanceStatusType attendanceStatusType)
        {
            _deleteAttendanceTypeQuery.Execute(NewDataOperation(), attendanceStatusType.ID);
        }
        #endregion

        #region Organization Methods
        /// <summary>
        /// add member to organization
        /// </summary>
        /// <param name="organizationXMember">member in organization</param>
        public void AddMemberToOrganization(OrganizationXMember organizationXMember)
        {
            Insert(organizationXMember);
        }

        /// <summary>
        /// update member in organization
        /// </summary>
        /// <param name="organizationXMember">member in organization</param>
        public void UpdateMemberInOrganization(OrganizationXMember organizationXMember)
        {
            // Only the role changes. The organization and member ids locate the row.
            _updateMemberXOrganizationQuery.Execute(NewDataOperation(), organizationXMember.RoleID, organizationXMember.OrganizationID, organizationXMember.MemberID);
        }

        /// <summary>
        /// delete member in organization
        /// </summary>
        /// <param name="organizationXMember">member in organization</param>
        public void DeleteMemberFromOrganization(OrganizationXMember organizationXMember)
        {
            _deleteOrganizationXMemberQuery.Execute(NewDataOperation(), organizationXMember.OrganizationID, organizationXMember.MemberID);
        }

        /// <summary>
        /// Calls update or insert depending on if entry exists
        /// </summary>
        /// <param name="organizationXMember">member in organization</param>
        public void UpsertMemberInOrganization(OrganizationXMember organizationXMember)
        {
            // The member and organization pair identifies the row. Any count above zero updates
            // the existing row's role; otherwise a new row is inserted.
            DataOperation dop = NewDataOperation();
            WhereClause where = new();
            where.Add(amorganxmember.Columns.AMMEMBERNUM, organizationXMember.MemberID, Connector.And);
            where.Add(amorganxmember.Columns.AMORGANNUM, organizationXMember.OrganizationID);
            long count = dop.SelectCount<amorganxmember>(where);
            if (count > 0)
            {
                UpdateMemberInOrganization(organizationXMember);
                return;
            }

            AddMemberToOrganization(organizationXMember);
        }
        #endregion

        #region Sponsor Methods
        /// <summary>
        /// add sponsor to agenda item
        /// </summary>
        /// <param name="sponsor">sponsor</param>
        public void AddItemSponsor(Sponsor sponsor)
        {
            Insert(sponsor);
        }

        /// <summary>
        /// delete sponsor in agenda item
        /// </summary>
        /// <param name="sponsor">member in agenda item</param>
        public void DeleteItemSponsor(Sponsor sponsor)
        {
            // A sponsor is matched by its item and member, so that pair names one sponsor row.
            _deleteItemSponsorQuery.Execute(NewDataOperation(), sponsor.ItemID, sponsor.MemberID);
        }
        #endregion

        #region Motion Methods
        /// <summary>
        /// Add a motion
        /// </summary>
        /// <param name="motion">Motion to add</param>
        public void AddMotion(MinutesMotion motion)
        {
            Insert(motion);
        }

        /// <summary>
        /// Add a series motion
        /// </summary>
        /// <param name="motionSeries">Series Motion to add</param>
        public void AddMotionSeries(MinutesMotionSeries motionSeries)
        {
            Insert(motionSeries);
        }

        /// <summary>
        /// update a motion
        /// </summary>
        /// <param name="motion">motion</param>
        public void UpdateMotion(MinutesMotion motion)
        {
            // All motion fields, including mover, seconder, vote type and result, are overwritten
            // from the object. The motion id picks the row.
            _updateMotionQuery.Execute(NewDataOperation(), motion.AgendaItemID, motion.MotionTypeID, motion.Notes, motion.MovedBy, motion.SecondBy, motion.VoteType, motion.ResultTypeID, motion.EventTime, motion.ID);
        }


        /// <summary>
        /// update a motion event time
        /// </summary>
        /// <param name="motionId">the motion</param>
        /// <param name="eventTime">the new event time</param>
        public void UpdateMotionEventTime(long motionId, DateTime eventTime)
        {
            _updateMotionEventTimeQuery.Execute(NewDataOperation(), eventTime, motionId);
        }

        /// <summary>
        /// update the motion type and text
        /// </summary>
        /// <param name="motionId">the motion</param>
        /// <param name="typeId">the new motion type</param>
        /// <param name="text">the new text</param>
        public void UpdateMotionTypeAndText(long motionId, long typeId, string text)
        {
            _updateMotionTypeAndTextQuery.Execute(NewDataOperation(), typeId, text, motionId);
        }

        /// <summary>
        /// update a motion parent
        /// </summary>
        /// <param name="motionId">the motion</param>
        /// <param name="newParentId">the new parent id</param>
        /// <param name="newSequence">the new sequence</param>
        public void UpdateMotionParent(long motionId, long newParentId, long newSequence)
        {
            // The motion's parent is set first. Then its event order row is moved to the same
            // parent at the new sequence, so the two stay in step. Changing one without the other
            // would leave the motion and its ordering under different parents.
            _updateMotionParentQuery.Execute(NewDataOperation(), newParentId, motionId);
            _updateMotionEventOrderQuery.Execute(NewDataOperation(), newParentId, newSequence, motionId);
        }

        /// <summary>
        /// update a motion sequence
        /// </summary>
        /// <param name="motionId">the motion</param>
        /// <param name="newSequence">the new sequence</param>
        public void UpdateMotionSequence(long motionId, long newSequence)
        {
            _updateMotionSequenceQuery.Execute(NewDataOperation(), newSequence, motionId);
        }

        /// <summary>
        /// Set a mover on a motion
        /// </summary>
        /// <param name="motionIds">the motionIds</param>
        /// <param name="moverId">the new mover id</param>
        public void SetMoverOnMotion(List<long> motionIds, long moverId)
        {
            InClauseList inClause = new(motionIds);
            // One statement sets the same mover on every motion in the list.
            _setMoverOnMotionQuery.Execute(NewDataOperation(), moverId, inClause);
        }

        /// <summary>
        /// Clear a mover and seconder on a motion
        /// </summary>
        /// <param name="motionIds">the motionIds</param>
        public void ClearMoverAndSeconderOnMotion(List<long> motionIds)
        {
            InClauseList inClause = new(motionIds);
            // The mover and the seconder are cleared together on every listed motion.
            _clearMoverAndSeconderOnMotion.Execute(NewDataOperation(), inClause);
        }

        /// <summary>
        /// Set a seconder on a motion
        /// </summary>
        /// <param name="motionIds">the motionIds</param>
        /// <param name="seconderId">the new seconder id</param>
        public void SetSeconderOnMotion(List<long> motionIds, long seconderId)
        {
            InClauseList inClause = new(motionIds);
            _setSeconderOnMotionQuery.Execute(NewDataOperation(), seconderId, inClause);
        }

        /// <summary>
        /// Clear a seconder on a motion
        /// </summary>
        /// <param name="motionIds">the motionIds</param>
        public void ClearSeconderOnMotion(List<long> motionIds)
        {
            InClauseList inClause = new(motionIds);
            _clearSeconderOnMotion.Execute(NewDataOperation(), inClause);
        }

        /// <summary>
        /// Set a vote type on a motion
        /// </summary>
        /// <param name="motionIds">the motionIds</param>
        /// <param name="voteType">the new vote type</param>
        /// <param name="resultTypeId">the motion result type id</param>
        public void UpdateMotionResult(List<long> motionIds, long voteType, long resultTypeId)
        {
            InClauseList inClause = new(motionIds);
            // The vote type and result are written to every listed motion at once.
            _updateMotionResultQuery.Execute(NewDataOperation(), voteType, resultTypeId, inClause);
        }

        /// <summary>
        /// Delete a motion
        /// </summary>
        /// <param name="motionIDs">the motion ids</param>
        public void DeleteMotion(List<long> motionIDs)
        {
            // The same IN list of motion ids is reused by every step below, so the event-order,
            // motion and vote deletes all cover exactly the ids passed in.
            InClauseList inClause = new(motionIDs);
            
            // Delete motion event order
            _deleteMotionEventOrderQuery.Execute(NewDataOperation(), inClause);

            // Get motion series IDs
            List<long> motionSeriesIds = _getMotionSeriesNumQuery.ExecuteList<ammotion>(NewDataOperation(), inClause)
                .Where(x => x.ammotionseriesnum > 0)
                .Select(x => x.ammotionseriesnum)
                .ToList();

            // Delete motions
            _deleteMotionQuery.Execute(NewDataOperation(), inClause);

            // Remove lone motion series
            if (motionSeriesIds.Count > 0)
            {
                // This runs after the motions are deleted, so any series number it still finds is
                // used by a motion that was not in this delete and must be kept.
                InClauseList motionSeriesInClause = new(motionSeriesIds);
                DataObjectList<ammotion> remainingMotionSeriesList = _getRemainingMotionSeriesQuery.ExecuteList<ammotion>(NewDataOperation(), motionSeriesInClause);

                List<long> remainingMotionSeriesNumList = remainingMotionSeriesList.Select(x => x.ammotionseriesnum).ToList();

                // Only series that no remaining motion uses are deleted. For example, if series 7
                // and 9 were read and only 9 is still in use, only 7 is removed. A duplicate
                // number stays duplicated in the list, which does not change which rows match the
                // IN clause.
                List<long> motionSeriesDeleteList = motionSeriesIds.Where(x => !remainingMotionSeriesNumList.Contains(x)).ToList();

                // If every series is still in use, the delete is skipped.
                if (motionSeriesDeleteList.Count > 0)
                {
                    InClauseList deleteSeriesInClause = new(motionSeriesDeleteList);
                    _deleteMotionSeriesQuery.Execute(NewDataOperation(), deleteSeriesInClause);
                }
            }

            // Delete votes associated with motions
            _deleteMotionVoteEventOrderQuery.Execute(NewDataOperation(), inClause);
            // Votes are removed after the motions, in two separate queries, and both use the
            // motion id list.
            _deleteMotionVoteQuery.Execute(NewDataOperation(), inClause);
            _deleteMotionVotesQuery.Execute(NewDataOperation(), inClause);
        }
        #endregion

        #region Minutes Vote Methods
        /// <summary>
        /// Add a motion vote
        /// </summary>
        /// <param name="motionVote">Motion vote to add</param>
        public void AddMinutesMotionVote(MinutesMotionVote motionVote)
        {
            Insert(motionVote);
        }

        /// <summary>
        /// Update a motion vote
        /// </summary>
        /// <param name="motionVote">Motion vote to update</param>
        public void UpdateMinutesMotionVote(MinutesMotionVote motionVote)
        {
            // Only the event time is updated, for the row with this motion and event order.
            _updateMotionVoteQuery.Execute(NewDataOperation(), motionVote.EventTime, motionVote.MotionID, motionVote.EventOrderID);
        }

        /// <summary>
        /// Calls update or insert depending on if entry exists
        /// </summary>
        /// <param name="motionVote">The motion vote</param>
        public void UpsertMotionVote(MinutesMotionVote motionVote)
        {
            // A motion vote is identified by its motion id and event order id. The update below
            // matches on the same two values and only rewrites the event time.
            DataOperation dop = NewDataOperation();
            WhereClause where = new();
            where.Add(ammotionvote.Columns.AMMOTIONNUM, motionVote.MotionID, Connector.And);
            where.Add(ammotionvote.Columns.AMAIEVENTORDERNUM, motionVote.EventOrderID);
            long count = dop.SelectCount<ammotionvote>(where);
            if (count > 0)
            {
                UpdateMinutesMotionVote(motionVote);
                return;
            }

            AddMinutesMotionVote(motionVote);
        }

        /// <summary>
        /// update a motion vote sequence
        /// </summary>
        /// <param name="motionId">the motion</param>
        /// <param name="newSequence">the new sequence</param>
        public void UpdateMotionVoteSequence(long motionId, long newSequence)
        {
            // The new sequence is applied to the vote's event order row for the given motion.
            _updateMotionVoteEventOrderQuery.Execute(NewDataOperation(), newSequence, motionId);
        }

        /// <summary>
        /// Delete a motion vote
        /// </summary>
        /// <param name="motionIds">the motionIds for votes</param>
        public void DeleteMinutesMotionVoteList(List<long> motionIds)
        {
            InClauseList inClause = new(motionIds);
            // The result type is read before anything is deleted. After the vote rows are gone,
            // its id is written onto the motions as their result.
            ammotionrslttype nullResultTypeId = _getMotionResultTypeIdQuery.Execute<ammotionrslttype>(NewDataOperation());

            // The vote items go first, then the vote's event order, then the vote itself. After
            // that, the motions keep no result from the removed votes.
            _deleteVoteItemsQuery.Execute(NewDataOperation(), inClause);
            _deleteMotionVoteEventOrderQuery.Execute(NewDataOperation(), inClause);
            _deleteMotionVoteQuery.Execute(NewDataOperation(), inClause);
            _updateMotionResultsQuery.Execute(NewDataOperation(), nullResultTypeId.ammtnrslttypenum, inClause);
        }
        #endregion

        #region Vote Methods
        /// <summary>
        /// Add a minutes vote
        /// </summary>
        /// <param name="minutesVote">Minutes vote to add</param>
        public void AddMinutesVote(MinutesVote minutesVote)
        {
            Insert(minutesVote);
        }

        /// <summary>
        /// Update a minutes vote
        /// </summary>
        /// <param name="minutesVote">Minutes vote to update</param>
        public void UpdateMinutesVote(MinutesVote minutesVote)
        {
            // The vote choice and type are rewritten; the vote id is the key.
            _updateMinutesVoteQuery.Execute(NewDataOperation(), minutesVote.VoteChoice, minutesVote.VoteTypeID, minutesVote.ID);
        }

        /// <summary>
        /// Delete a minutes vote
        /// </summary>
        /// <param name="minutesVote">minutes vote to delete</param>
        public void DeleteMinutesVote(MinutesVote minutesVote)
        {
            _deleteMinutesVoteQuery.Execute(NewDataOperation(), minutesVote.ID);
        }
        #endregion

        #region Minute Methods
        /// <summary>
        /// Add a minute
        /// </summary>
        /// <param name="minute">Minute to add</param>
        public void AddMinute(Minute minute)
        {
            Insert(minute);
        }

        /// <summary>
        /// Update a minute
        /// </summary>
        /// <param name="minute">Minute to update</param>
        public void UpdateMinute(Minute minute)
        {
            // Text, item, event time, type and flags are all overwritten; the minute id is the
            // key.
            _updateMinuteQuery.Execute(NewDataOperation(), minute.Text, minute.AgendaItemID, minute.EventTime, minute.Type, minute.Flags, minute.ID);
        }

        /// <summary>
        /// update a minute text
        /// </summary>
        /// <param name="minuteId">the minute</param>
        /// <param name="newText">the new text</param>
        public void UpdateMinuteText(long minuteId, string newText)
        {
            _updateMinuteTextQuery.Execute(NewDataOperation(), newText, minuteId);
        }

        /// <summary>
        /// update a minute type
        /// </summary>
        /// <param name="minuteId">the minute</param>
        /// <param name="newType">the new type</param>
        public void UpdateMinuteType(long minuteId, long newType)
        {
            _updateMinuteTypeQuery.Execute(NewDataOperation(), newType, minuteId);
        }

        /// <summary>
        /// update a minute event time
        /// </summary>
        /// <param name="minuteId">the minute</param>
        /// <param name="eventTime">the new event time</param>
        public void UpdateMinuteEventTime(long minuteId, DateTime eventTime)
        {
            _updateMinuteEventTimeQuery.Execute(NewDataOperation(), eventTime, minuteId);
        }

        /// <summary>
        /// update a minute parent
        /// </summary>
        /// <param name="minuteId">the minute</param>
        /// <param name="newParentId">the new parent id</param>
        /// <param name="newSequence">the new sequence</param>
        public void UpdateMinuteParent(long minuteId, long newParentId, long newSequence)
        {
            // As with motions, the minute's parent and its event order row are both moved to the
            // new parent. The new sequence is only applied to the event order.
            _updateMinuteParentQuery.Execute(NewDataOperation(), newParentId, minuteId);
            _updateMinuteEventOrderQuery.Execute(NewDataOperation(), newParentId, newSequence, minuteId);
        }
        #endregion
    }
}
