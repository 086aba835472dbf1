/*
 * Manages a meeting's attendees and roll calls, and rewrites member and constituent IDs held in
 * agenda items. The public entry points (UpdateAttendees, UpdateAttendeesOnRollCall, AddRollCall,
 * UpdateRollCallItems) each check the user's write privileges first. They then pass the work to
 * private helpers, which write through data-layer types using the shared _session. When an
 * attendee is a newly created member, its client-side ID is replaced by the stored ID. Pending
 * role and sequence changes are re-pointed to the new ID before they are applied, so adding
 * members must come before those updates. Roll call attendance values are matched to stored
 * attendance status types by name, and 0 is used when no name matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Applications.Minutes.Common;
using Meldanix.Common.Core.AgendaMinutes;
using Meldanix.Common.Core.Configuration;
using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Core.Applications.AgendaMinutes.Data;
using Meldanix.Logging;
using RollCall = Meldanix.Applications.Minutes.Common.RollCall;
using RollCallItem = Meldanix.Core.Applications.AgendaMinutes.Data.RollCallItem;
using AttendanceStatusType = Meldanix.Core.Applications.AgendaMinutes.Data.AttendanceStatusType;
using Member = Meldanix.Core.Applications.AgendaMinutes.Data.Member;

namespace Meldanix.Core.Applications.AgendaMinutes.Services
{
	public partial class MinutesModule
	{
		/// <summary>
		/// Each supporting document that resolves through Document.FromID becomes an ItemAttachment
		/// with a generated AutoName. Documents that do not resolve are only logged, so
		/// item.Attachments can end up with fewer entries than were passed in.
		/// </summary>
		private void AddItemAttachmentsToItem(Item item, IEnumerable<SupportingDocument> supportingDocuments, long meetingId)
		{
			foreach (SupportingDocument supportingDocument in supportingDocuments)
			{
				Document document = Document.FromID(_session, supportingDocument.DocumentId);

				// user may not have rights to see this document, which is fine, so just spit out a log message with the details
				if (document != null)
				{
					string autoName = Meldanix.Common.Core.AutoNameUtility.Generate(document, Meldanix.Common.Core.AutoNameUtility.RealTimeSymbolOption.Process, true, true, true);
					item.Attachments.Add(new ItemAttachment
					{
						DocumentID = supportingDocument.DocumentId,
						DocumentTypeID = supportingDocument.AgendaItemDocumentTypeID,
						Flags = supportingDocument.Flags,
						Sequence = supportingDocument.SequenceNumber,
						AutoName = autoName
					});
				}
				else
				{
					DiagnosticsLogger.WriteTraceMessage(string.Format("User {0} doesn't have rights to view document {1} attached to item {2} in meeting {3}", _session.User.Name, supportingDocument.DocumentId, item.ID, meetingId));
				}
			}
		}

		private SupportingDocumentList GetSupportingDocumentsForItem(long itemId)
		{
			// for minutes we want all supporting documents. this would include file types that are deleted for agenda. also for some file types
			// that are deleted, we still want to keep track of them because they represent consequences to minutes definitions like links.
			return SupportingDocumentList.GetForAtendaItem(_session, itemId, false, false, true);
		}

		/// <summary>
		/// Builds a new MinutesDataAccess over the current session on every call, so nothing is
		/// cached between calls.
		/// </summary>
		public List<long> GetOrganizationsFutureMeetingList(DateTime meetingTime, long organizationID)
		{
			MinutesDataAccess minutesDataAccess = new MinutesDataAccess(_session);
			return minutesDataAccess.GetFutureMeetingListForOrganization(meetingTime, organizationID);
		}

		public MeetingXMemberList GetOrganizationMembersFutureMeetingList(DateTime meetingTime, long organizationID, long memberID)
		{
			MinutesDataAccess minutesDataAccess = new MinutesDataAccess(_session);
			return minutesDataAccess.GetFutureMeetingListForMember(meetingTime, organizationID, memberID);
		}

		/// <summary>
		/// Adds the member to every future meeting of the organization where it is not already a
		/// member. It then aligns the member's role on the future meetings it already belongs to.
		/// The caller's meetingXMember object is changed in place.
		/// </summary>
		private void AddMemberToFutureMeetings(Meldanix.Applications.Minutes.Common.Meeting meeting, long organizationID, MeetingXMember meetingXMember)
		{
			// Add all organizations's future meeting
			List<long> futureMeetingList = GetOrganizationsFutureMeetingList(meeting.Time, organizationID);

			// get meetings already associated with the member
			MeetingXMemberList membersMeetingList = GetOrganizationMembersFutureMeetingList(meeting.Time, organizationID, meetingXMember.MemberID);

			// Must run before the insert loop, because otherwise meetings the member already
			// attends would be added a second time. It removes their IDs from futureMeetingList in
			// place.
			FilterMembersMeetingsFromFutureMeetingList(futureMeetingList, membersMeetingList);

			foreach (long meetingId in futureMeetingList)
			{
				// The same object is reused for every insert, with only MeetingID changed. After
				// the loop, MeetingID holds the last future meeting's ID rather than the value
				// passed in.
				meetingXMember.MeetingID = meetingId;
				MeetingXMember.Add(_session, meetingXMember);
			}

			// go through the members list and update any records if they have different roles - this will enforce that a member, on the organization level will have the 
			// same role on all associated meetings (future meetings as defined by the current meeting date)
			if (membersMeetingList.Count > 0)
			{
				List<long> updateMeetingIds = new List<long>();
				for (int i = 0; i < membersMeetingList.Count; i++)
				{
					// Only memberships whose role differs are collected. Example: the incoming
					// role is 3 and existing memberships have roles 3 and 5, so only the meeting
					// with role 5 goes into updateMeetingIds.
					if (membersMeetingList[i].RoleID != meetingXMember.RoleID)
					{
						updateMeetingIds.Add(membersMeetingList[i].MeetingID);
					}
				}

				// The batch update is skipped entirely when no role differs.
				if (updateMeetingIds.Count > 0)
				{
					MeetingXMemberList.Update(_session, meetingXMember, updateMeetingIds);
				}
			}
		}

		/// <summary>
		/// List.Remove drops only the first matching ID and does nothing for an ID that is absent.
		/// A meeting ID listed twice in futureMeetingList would therefore survive one removal.
		/// </summary>
		private void FilterMembersMeetingsFromFutureMeetingList(List<long> futureMeetingList, MeetingXMemberList membersMeetingList)
		{
			foreach (MeetingXMember member in membersMeetingList)
			{
				futureMeetingList.Remove(member.MeetingID);
			}
		}

		/// <summary>
		/// Replaces origID with newID in the ConstituentId of the public speakers on every item.
		/// Items flagged as having no public speakers, and items whose speaker list is null, are
		/// skipped.
		/// </summary>
		private void UpdateConstituentIdInItemPublicSpeakers(Items items, long origID, long newID)
		{
			foreach (Item item in items)
			{
				if (!item.HasPublicSpeakers)
				{
					continue;
				}

				PublicItemSpeakers speakers = item.PublicSpeakers;
				if (speakers != null)
				{
					foreach (PublicItemSpeaker speaker in speakers)
					{
						if (speaker.ConstituentId == origID)
						{
							speaker.ConstituentId = newID;
						}
					}
				}
			}
		}

		/// <summary>
		/// The order of steps matters: removals, then additions, then re-pointing of pending
		/// changes to stored IDs, then the role and sequence updates. The returned links let the
		/// client swap its temporary member IDs for stored ones.
		/// </summary>
		public List<IdLink> UpdateAttendees(long meetingId, List<Attendee> addedAttendees, List<long> removedAttendeeIds,
			List<LongItemPropertyChange> attendeesWithRoleChange, List<LongItemPropertyChange> attendeesWithSequenceChange)
		{
			if (!UserHasWriteOrHigherPrivileges(meetingId))
			{
				throw new InvalidMeetingRightsException(
					string.Format("User does not have Write privileges to meeting: Meeting ID {0}", meetingId));
			}

			// Removal runs before addition, and addition upserts. A member that appears in both
			// lists therefore ends up attending.
			RemoveMembersFromMeeting(meetingId, removedAttendeeIds);
			List<IdLink> newMembers = AddMembersToMeeting(meetingId, addedAttendees);

			// Example: the client sends a new member with temporary ID -5 and it is saved as 812.
			// A role or sequence change recorded against -5 is rewritten to 812 before it is
			// applied. Find rewrites only the first matching change in each list.
			if (newMembers.Count > 0)
			{
				foreach (IdLink newMemberLink in newMembers)
				{
					LongItemPropertyChange changedAttendee =
						attendeesWithRoleChange.Find(x => x.PropertyOwnerId == newMemberLink.OriginalId);
					if (changedAttendee != null)
					{
						changedAttendee.PropertyOwnerId = newMemberLink.NewId;
					}

					LongItemPropertyChange changedAttendeeSeq =
						attendeesWithSequenceChange.Find(x => x.PropertyOwnerId == newMemberLink.OriginalId);
					if (changedAttendeeSeq != null)
					{
						changedAttendeeSeq.PropertyOwnerId = newMemberLink.NewId;
					}
				}
			}

			UpdateAttendesWithRoleChange(meetingId, attendeesWithRoleChange);
			UpdateAttendesWithSequenceChange(meetingId, attendeesWithSequenceChange);

			return newMembers;
		}

		/// <summary>
		/// An empty list skips the database call.
		/// </summary>
		private void RemoveMembersFromMeeting(long meetingId, List<long> memberIds)
		{
			if (memberIds.Count > 0)
			{
				MeetingXMember.DeleteList(_session, meetingId, memberIds);
			}
		}

		/// <summary>
		/// A new member first gets a Member record built from its name and title. Every attendee,
		/// new or existing, then gets a MeetingXMember record with its role and sequence through
		/// Upsert.
		/// </summary>
		private List<IdLink> AddMembersToMeeting(long meetingId, List<Attendee> addedAttendees)
		{
			List<IdLink> newMembers = new List<IdLink>();

			foreach (Attendee attendee in addedAttendees)
			{
				if (attendee.Member.IsNew)
				{
					// create Member object
					Member newMemberToCreate = new Member
												{
													FirstName = attendee.Member.Name.First,
													MiddleName = attendee.Member.Name.Middle,
													LastName = attendee.Member.Name.Last,
													Title = attendee.Member.Title,
												};

					// save new member
					Member.Add(_session, newMemberToCreate);

					// preserve new id for later use on the client
					newMembers.Add(new IdLink {OriginalId = attendee.Member.ID, NewId = newMemberToCreate.ID});
					// This must happen before the MeetingXMember below is built, because that
					// record reads attendee.Member.ID and has to carry the stored ID, not the
					// temporary one.
					attendee.Member.SetId(newMemberToCreate.ID);
				}

				MeetingXMember meetingMemberToCreate = new MeetingXMember
												{
													MeetingID = meetingId,
													MemberID = attendee.Member.ID,
													RoleID = attendee.RoleID,
													Sequence = attendee.Sequence
												};
				MeetingXMember.Upsert(_session, meetingMemberToCreate);
			}

			return newMembers;
		}

		/// <summary>
		/// Builds one record per change that carries only the meeting, the member and the new role.
		/// The batch call is skipped when there are no changes. The sequence method below follows
		/// the same pattern for Sequence.
		/// </summary>
		private void UpdateAttendesWithRoleChange(long meetingId, List<LongItemPropertyChange> attendeesWithRoleChange)
		{
			List<MeetingXMember> memberModifyList = new List<MeetingXMember>();
			foreach (LongItemPropertyChange itemWithRoleChange in attendeesWithRoleChange)
			{
				memberModifyList.Add(new MeetingXMember
				{
					MeetingID = meetingId,
					MemberID = itemWithRoleChange.PropertyOwnerId,
					RoleID = itemWithRoleChange.NewPropertyValue
				});
			}

			if (memberModifyList.Count > 0)
			{
				MeetingXMember.UpdateRoleChange(_session, memberModifyList);
			}
		}

		private void UpdateAttendesWithSequenceChange(long meetingId, List<LongItemPropertyChange> attendeesWithSequenceChange)
		{
			List<MeetingXMember> memberModifyList = new List<MeetingXMember>();
			foreach (LongItemPropertyChange itemWithSequenceChange in attendeesWithSequenceChange)
			{
				memberModifyList.Add(new MeetingXMember
				{
					MeetingID = meetingId,
					MemberID = itemWithSequenceChange.PropertyOwnerId,
					Sequence = itemWithSequenceChange.NewPropertyValue
				});
			}

			if (memberModifyList.Count > 0)
			{
				MeetingXMember.UpdateSequenceChange(_session, memberModifyList);
			}
		}

		/// <summary>
		/// For each item, rewrites every reference to origID with newID: roll call entries, motion
		/// movers, seconders and votes, sponsors, and member speakers. Each kind is checked only
		/// when the item reports that it has it.
		/// </summary>
		private void UpdateMemberIdInItems(Items items, long origID, long newID)
		{
			foreach (Item item in items)
			{
				if (item.HasRollCall())
				{
					UpdateMemberIdInItemRollCalls(item.RollCall, origID, newID);
				}

				if (item.HasMotion())
				{
					UpdateMemberIdInItemMotions(item.Motions, origID, newID);
				}

				if (item.HasSponsor())
				{
					UpdateMemberIdInItemSponsors(item.Sponsors, origID, newID);
				}

				if (item.HasMemberSpeakers)
				{
					UpdateMemberIdInMemberSpeakers(item.MemberSpeakers, origID, newID);
				}
			}
		}

		private void UpdateMemberIdInItemRollCalls(RollCall rollCall, long origId, long newId)
		{
			// A null roll call leaves nothing to rewrite.
			if (rollCall == null)
			{
				return;
			}

			foreach (Meldanix.Applications.Minutes.Common.RollCallItem item in rollCall.RollCallItems)
			{
				if (item.MemberID == origId)
				{
					item.MemberID = newId;
				}
			}
		}

		private void UpdateMemberIdInItemMotions(Motions motions, long origId, long newId)
		{
			if (motions != null)
			{
				foreach (Motion motion in motions)
				{
					// Deleted motions are skipped, so their mover, seconder and votes keep the
					// original ID.
					if (motion.IsDeleted)
					{
						continue;
					}

					if (motion.MovedBy == origId)
					{
						motion.MovedBy = newId;
					}

					if (motion.SecondBy == origId)
					{
						motion.SecondBy = newId;
					}

					// Votes are walked only when the motion reports that it has a vote.
					if (!motion.HasVote())
					{
						continue;
					}

					foreach (Vote vote in motion.MotionVote.Votes)
					{
						if (vote.MemberID == origId)
						{
							vote.MemberID = newId;
						}
					}
				}
			}
		}

		private void UpdateMemberIdInItemSponsors(ItemSponsors sponsors, long origID, long newID)
		{
			if (sponsors != null)
			{
				// member ID only set for member sponsor type
				foreach (ItemSponsor sponsor in sponsors)
				{
					// Sponsors whose MemberID does not equal origID are left unchanged.
					if (sponsor.MemberID == origID)
					{
						sponsor.MemberID = newID;
					}
				}
			}
		}

		private void UpdateMemberIdInMemberSpeakers(MemberItemSpeakers speakers, long origID, long newID)
		{
			if (speakers != null)
			{
				foreach (MemberItemSpeaker item in speakers)
				{
					if (item.MemberID == origID)
					{
						item.MemberID = newID;
					}
				}
			}
		}

		/// <summary>
		/// Returns the first outline's ID only when its Type is 1. It returns 0 when that outline
		/// has another type or when the meeting has no outlines.
		/// </summary>
		private long TryGetMinutesOutlineID(long meetingID)
		{
			long outlineID = 0;
			AgendaOutline outline = GetCurrentMeetingOutline(meetingID);
			if (outline != null && outline.Type == 1)
			{
				outlineID = outline.ID;
			}
			return outlineID;
		}

		private AgendaOutline GetCurrentMeetingOutline(long meetingID)
		{
			AgendaOutline outline = null;
			// The first entry of the meeting's outline list is treated as the current outline. A
			// null or empty list yields null.
			AgendaOutlineList outlines = Meldanix.Core.Applications.AgendaMinutes.Data.Meeting.GetAgendaOutlineList(_session, meetingID);
			if (outlines != null && outlines.Count > 0)
			{
				outline = outlines[0];
			}
			return outline;
		}

		/// <summary>
		/// Saves each part of the item in a fixed order: sponsors, roll call, motions, minutes,
		/// public speakers, member speakers. Collections are skipped when they are null or empty.
		/// The roll call is checked only for null. The same saveType and forceDelete are passed to
		/// every part.
		/// </summary>
		private void ProcessItemEvents(Item item, SaveType saveType, bool forceDelete = false)
		{
			if (item.Sponsors != null && item.Sponsors.Count > 0)
			{
				UpdateItemSponsors(item.ID, item.Sponsors, saveType, forceDelete);
			}

			if (item.RollCall != null)
			{
				UpdateItemRollCall(item.ID, item.RollCall, saveType, forceDelete);
			}

			if (item.Motions != null && item.Motions.Count > 0)
			{
				UpdateItemMotionsAndVotes(item.ID, item.Motions, saveType, forceDelete);
			}

			if (item.Minutes != null && item.Minutes.Count > 0)
			{
				UpdateItemMinutes(item.ID, item.Minutes, saveType, forceDelete);
			}

			if (item.PublicSpeakers != null && item.PublicSpeakers.Count > 0)
			{
				UpdatePublicSpeakers(item.ID, item.PublicSpeakers, saveType, forceDelete);
			}

			if (item.MemberSpeakers?.Count > 0)
			{
				UpdateMemberSpeakers(item.ID, item.MemberSpeakers, saveType, forceDelete);
			}
		}

		/// <summary>
		/// When saveType is CreateMinutesMeeting, this only adds roll calls that are not deleted,
		/// after moving them under itemID. Otherwise it chooses one action in priority order:
		/// delete, then add, then update.
		/// </summary>
		private void UpdateItemRollCall(long itemID, RollCall rollCall, SaveType saveType, bool forceDelete)
		{
			if (saveType == SaveType.CreateMinutesMeeting)
			{
				if (rollCall.IsDeleted == false && forceDelete == false)
				{
					rollCall.ParentID = itemID;
					AddRollCall(rollCall);
				}
			}
			else
			{
				// forceDelete wins over IsNew and IsAltered, so even a new roll call is sent to
				// DeleteRollCalls instead of being added.
				if (rollCall.IsDeleted || forceDelete)
				{
					DeleteRollCalls(new List<long> {rollCall.ID});
				}
				else if (rollCall.IsNew)
				{
					// ParentID is not reset on this path, so the roll call keeps whatever parent
					// it already carries.
					AddRollCall(rollCall);
				}
				else if (rollCall.IsAltered)
				{
					UpdateRollCall(itemID, rollCall, saveType);
				}

				// Clean still runs after a forced delete, because only IsDeleted is tested here.
				if (rollCall.IsDeleted == false)
				{
					rollCall.Clean();
				}
			}
		}
		/// <summary>
		/// A public wrapper that adds the write-privilege check before the private add.
		/// </summary>
		public Tuple<IdLink, IdLink> AddRollCall(long meetingId, RollCall rollCall)
		{
			if (!UserHasWriteOrHigherPrivileges(meetingId))
			{
				throw new InvalidMeetingRightsException(
					string.Format("User does not have Write privileges to meeting: Meeting ID {0}", meetingId));
			}

			return AddRollCall(rollCall);
		}

		private Tuple<IdLink, IdLink> AddRollCall(RollCall rollCall)
		{
			// The event order ID is captured before AddEventOrder, so the returned link pairs the
			// ID held before the save with the ID EventOrder holds afterwards.
			long eventOrderId = rollCall.EventOrder.ID;

			// add event order first
			AddEventOrder(rollCall.ParentID, rollCall.EventOrder);

			// A roll call whose EventTime is DateTime.MinValue is stored with
			// BelviZaEmptyTime.Value instead.
			long newID = Meldanix.Core.Applications.AgendaMinutes.Data.RollCall.Add(_session,
															new Meldanix.Core.Applications.AgendaMinutes.Data.RollCall
															{
																ID = 0,
																ItemID = rollCall.ParentID,
																EventTime = rollCall.EventTime == DateTime.MinValue ? Meldanix.BelviZaEmptyTime.Value : rollCall.EventTime,
																EventOrderID = rollCall.EventOrder.ID
															});
			// OriginalId is read here, before SetId below overwrites rollCall.ID.
			IdLink rollCallIdLink = new IdLink()
			{
				OriginalId = rollCall.ID,
				NewId = newID
			};

			IdLink eventOrderIdLink = new IdLink()
			{
				OriginalId = eventOrderId,
				NewId = rollCall.EventOrder.ID
			};

			Tuple<IdLink, IdLink> iDLinkTuple = new Tuple<IdLink, IdLink>(rollCallIdLink, eventOrderIdLink);
			// SetId must come before AddRollCallItems, because each item's RollCallID is copied
			// from rollCall.ID.
			rollCall.SetId(newID);

			AddRollCallItems(rollCall);
			// Clean runs only after the roll call and all of its items have been added.
			rollCall.Clean();
			return iDLinkTuple;
		}

		private void AddRollCallItems(RollCall rollCall)
		{
			// The attendance type list is fetched once per roll call and shared by all of its
			// items.
			AttendanceStatusTypeList attendaceTypeList = GetAttendaceTypeList();

			foreach (Meldanix.Applications.Minutes.Common.RollCallItem minutesRollCallItem in rollCall.RollCallItems)
			{
				Meldanix.Core.Applications.AgendaMinutes.Data.RollCallItem item =
					new Meldanix.Core.Applications.AgendaMinutes.Data.RollCallItem();

				item.RollCallID = rollCall.ID;
				item.MemberID = minutesRollCallItem.MemberID;
				item.RoleID = minutesRollCallItem.RoleID;
				item.Sequence = minutesRollCallItem.Sequence;

				// The attendance enum's name is compared case-sensitively with each stored type's
				// Name. Example: an enum value whose name matches no stored Name gets
				// AttendanceTypeID 0 and a trace message.
				AttendanceStatusType attendanceType =
					attendaceTypeList.Find(
						avr =>
							String.Compare(avr.Name, minutesRollCallItem.AttendanceType.ToString(), StringComparison.InvariantCulture) ==
							0);

				if (attendanceType != null)
				{
					item.AttendanceTypeID = attendanceType.ID;
				}
				else
				{
					item.AttendanceTypeID = 0;

					DiagnosticsLogger.WriteTraceMessage(
						"Roll call status in roll call #{0} for member #{1} has a status that doesn't exist: {2}", rollCall.ID,
						minutesRollCallItem.MemberID, minutesRollCallItem.AttendanceType.ToString("G"));
				}

				Meldanix.Core.Applications.AgendaMinutes.Data.RollCallItem.Add(_session, item);
			}
		}

		/// <summary>
		/// Applies a client's roll call edits in this order: event time, then deletions, then
		/// additions, then updates. Null lists count as empty because of the ?. checks.
		/// </summary>
		public void UpdateRollCallItems(long meetingId, long rollCallId, DateTime eventTime,
			List<Meldanix.Applications.Minutes.Common.RollCallItem> newRollCallItems,
			List<Meldanix.Applications.Minutes.Common.RollCallItem> updatedRollCallItems,
			List<Meldanix.Applications.Minutes.Common.RollCallItem> deletedRollCallItems)
		{
			if (!UserHasWriteOrHigherPrivileges(meetingId))
			{
				throw new InvalidMeetingRightsException(string.Format("User does not have Write privileges to meeting: Meeting ID {0}", meetingId));
			}

			// DateTime.MinValue means "leave the event time unchanged".
			if (eventTime > DateTime.MinValue)
			{
				Meldanix.Core.Applications.AgendaMinutes.Data.RollCall.UpdateRollCallEventTime(_session, rollCallId, eventTime);
			}

			if (deletedRollCallItems?.Count > 0)
			{
				List<Meldanix.Core.Applications.AgendaMinutes.Data.RollCallItem> deleteList = new List<RollCallItem>();

				for (int i = 0; i < deletedRollCallItems.Count; i++)
				{
					// A deletion is identified only by the roll call and member IDs. Role,
					// sequence and attendance do not affect which row is removed.
					deleteList.Add(new RollCallItem
					{
						RollCallID = rollCallId,
						MemberID = deletedRollCallItems[i].MemberID,
					});
				}

				Meldanix.Core.Applications.AgendaMinutes.Data.RollCallItem.DeleteList(_session, deleteList);
			}

			// The attendance type list is loaded only when there is something to add or update,
			// and one lookup serves both lists.
			if (newRollCallItems?.Count > 0 || updatedRollCallItems?.Count > 0)
			{
				// used to query for the proper attendance type id
				AttendanceStatusTypeList attendaceTypeList = GetAttendaceTypeList();

				if (newRollCallItems?.Count > 0)
				{
					List<Meldanix.Core.Applications.AgendaMinutes.Data.RollCallItem> addList = new List<RollCallItem>();

					for (int i = 0; i < newRollCallItems.Count; i++)
					{
						AttendanceStatusType attendanceType =
							attendaceTypeList.Find(
								avr =>
									String.Compare(avr.Name, newRollCallItems[i].AttendanceType.ToString(),
										StringComparison.InvariantCulture) == 0);

						addList.Add(new RollCallItem
						{
							RollCallID = rollCallId,
							MemberID = newRollCallItems[i].MemberID,
							RoleID = newRollCallItems[i].RoleID,
							AttendanceTypeID = attendanceType?.ID ?? 0,
							Sequence = newRollCallItems[i].Sequence,
						});
					}
					// New items are written in a single batch call rather than one call per item.
					Meldanix.Core.Applications.AgendaMinutes.Data.RollCallItem.AddList(_session, addList);
				}

				if (updatedRollCallItems?.Count > 0)
				{
					List<Meldanix.Core.Applications.AgendaMinutes.Data.RollCallItem> updateList = new List<RollCallItem>();

					for (int i = 0; i < updatedRollCallItems.Count; i++)
					{
						AttendanceStatusType attendanceType =
							attendaceTypeList.Find(
								avr =>
									String.Compare(avr.Name, updatedRollCallItems[i].AttendanceType.ToString(),
										StringComparison.InvariantCulture) == 0);

						updateList.Add(new RollCallItem
						{
							RollCallID = rollCallId,
							MemberID = updatedRollCallItems[i].MemberID,
							RoleID = updatedRollCallItems[i].RoleID,
							AttendanceTypeID = attendanceType?.ID ?? 0,
							Sequence = updatedRollCallItems[i].Sequence,
						});
					}
					// Updates are likewise written as one batch. Each record carries the full
					// role, attendance and sequence values, not only the fields that changed.
					Meldanix.Core.Applications.AgendaMinutes.Data.RollCallItem.UpdateList(_session, updateList);
				}
			}
		}

		/// <summary>
		/// Works like UpdateAttendees, but removes no attendees and also applies attendance status
		/// changes. Status changes are applied last, after members are added and role and sequence
		/// changes are re-pointed and saved.
		/// </summary>
		public List<IdLink> UpdateAttendeesOnRollCall(long meetingId, List<Attendee> addedAttendees,
			List<LongItemPropertyChange> attendeesWithRoleChange, List<LongItemPropertyChange> attendeesWithSequenceChange,
			MemberAttendanceStatusList attendeesWithStatusChange)
		{
			if (!UserHasWriteOrHigherPrivileges(meetingId))
			{
				throw new InvalidMeetingRightsException(
					string.Format("User does not have Write privileges to meeting: Meeting ID {0}", meetingId));
			}

			// Adding comes first so that new members have stored IDs before the pending changes
			// are re-pointed to them.
			List<IdLink> newMembers = AddMembersToMeeting(meetingId, addedAttendees);

			if (newMembers.Count > 0)
			{
				foreach (IdLink newMemberLink in newMembers)
				{
					LongItemPropertyChange changedAttendee =
						attendeesWithRoleChange.Find(x => x.PropertyOwnerId == newMemberLink.OriginalId);
					// We found the item in the changed items list, so we update the modified Id
					if (changedAttendee != null)
					{
						changedAttendee.PropertyOwnerId = newMemberLink.NewId;
					}

					LongItemPropertyChange changedAttendeeSeq =
						attendeesWithSequenceChange.Find(x => x.PropertyOwnerId == newMemberLink.OriginalId);
					// We found the item in the changed items list, so we update the modified Id
					if (changedAttendeeSeq != null)
					{
						changedAttendeeSeq.PropertyOwnerId = newMemberLink.NewId;
					}
				}
			}

			UpdateAttendesWithRoleChange(meetingId, attendeesWithRoleChange);
			UpdateAttendesWithSequenceChange(meetingId, attendeesWithSequenceChange);
			// Status changes are not re-pointed to new member IDs, unlike the role and sequence
			// changes above.
			UpdateAttendeesWithStatusChange(meetingId, attendeesWithStatusChange);

			return newMembers;
		}
	}
}
