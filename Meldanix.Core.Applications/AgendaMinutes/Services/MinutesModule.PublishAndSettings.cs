#region

using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Applications.Minutes.Common;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.AgendaMinutes;
using Meldanix.Common.Core.Media;
using Meldanix.Core.Applications.AgendaMinutes.Data;
using Meldanix.Core.Media.Data;
using Meldanix.Types;
using Meeting = Meldanix.Applications.Minutes.Common.Meeting;
using Speaker = Meldanix.Applications.Minutes.Common.Speaker;
using SpeakerUpdateTypeEnum = Meldanix.Common.Core.Minutes.Enumerations.SpeakerUpdateTypeEnum;
using RollCall = Meldanix.Applications.Minutes.Common.RollCall;
using RollCallItem = Meldanix.Core.Applications.AgendaMinutes.Data.RollCallItem;
using PublishStateFlags = Meldanix.Common.Core.Media.PublishStateFlags;
using MediaEventPoint = Meldanix.Core.Media.Data.MediaEventPoint;

#endregion

namespace Meldanix.Core.Applications.AgendaMinutes.Services
{
	public partial class MinutesModule
	{
		#region Publish a Meeting (i.e. turn it into a Document)

		#region Media

		private void ProcessItemsForEventPoints(IEnumerable<Item> meetingItems, Meeting minutesMeeting, bool publish)
		{
			foreach (var minutesItem in meetingItems)
			{
				ProcessItemsForEventPoints(minutesMeeting.GetChildrenForItem(minutesItem.ID), minutesMeeting, publish);

				if (!minutesItem.IsDeleted && minutesItem.HasEventPoint())
				{
					ProcessEventPoint(minutesItem, minutesMeeting, publish);
				}
			}
		}

		private void ProcessEventPoint(Item meetingItem, Meeting minutesMeeting, bool publish)
		{
			var offsetInMillis = meetingItem.EventPoint.Offset * 1000;

			if (meetingItem.EventPoint.ID > 0)
			{
				MediaEventPoint.UpdateEventPoint(_session, meetingItem.EventPoint.ID, offsetInMillis, publish);
				return;
			}

			if (meetingItem.EventPoint.ID == 0
			    && offsetInMillis > 0)
			{
				//Insert a new Item Eventpoint
				var agendaItem = new AgendaItem
				{
					ID = meetingItem.ID > 0
						? meetingItem.ID
						: 0,
					EventPointID = MediaEventPoint.CreateEventPoint(_session,
						minutesMeeting.Media.ID, offsetInMillis)
				};

				AgendaItem.UpdateAgendaItemEventPoint(_session, agendaItem);

				meetingItem.EventPoint.SetId(agendaItem.EventPointID);
			}
		}

		#endregion

		/// <summary>
		/// Uses the published minutes plugin to process the Minutes Document.
		/// </summary>
		/// <param name="meetingId"></param>
		/// <returns>Success if meeting generated; exception if invalid</returns>
		public bool GenerateMinutesViewOfMeeting(long meetingId)
		{
			if (meetingId <= 0)
			{
				throw new ArgumentOutOfRangeException("Invalid Meeting Id");
			}

			var meeting = GetMinutesMeeting(meetingId);
			if (meeting.Outline.Type == OutlineType.None)
			{
				GenerateMinutesViewOfMeeting(meeting);
				return true;
			}

			return false;
		}

		public bool GetHasMeetingBeenRun(long meetingId)
		{
			var meeting = Data.Meeting.GetMeeting(_session, meetingId);

			return meeting != null &&
			       FlagUtility.IsFlagSet(meeting.Flags, AgendaMeetingFlags.MinutesStarted);
		}
		
		public void SaveMeetingHasBeenRun(long meetingID)
		{
			var meeting = Data.Meeting.GetMeeting(_session, meetingID);
			if (meeting != null)
			{
				var flags = FlagUtility.SetFlag(meeting.Flags, AgendaMeetingFlags.MinutesStarted, true);
				Data.Meeting.UpdateMeetingFlags(_session, meetingID, flags);
			}
		}
		#endregion Publish a Meeting

		#region Properties (Miscellaneous)

		public ShorthandTypeList GetShorthandTypes()
		{
			return ShorthandTypeList.GetShorthandTypes(_session);
		}

		public void UpdateShorthandTypes(List<ShorthandType> shorthandTypes)
		{
			ShorthandTypeList.UpdateShorthandTypes(_session, shorthandTypes);
		}

		/// <summary>
		/// Gets the list of text field types.
		/// </summary>
		/// <returns>A list of TextField objects which represent the text field types.</returns>
		public AgendaTextTypeList GetAgendTextTypeList()
		{
			return AgendaTextTypeList.GetFieldTypes(_session);
		}

		public MotionTypeList GetMotionTypes()
		{
			return MotionTypeList.GetMotionTypes(_session);
		}

		public void UpdateMotionTypes(List<MotionType> motionTypes)
		{
			MotionTypeList.UpdateMotionTypes(_session, motionTypes);
		}

		public MotionResultTypeList GetMotionResultTypes()
		{
			return MotionResultTypeList.GetMotionResultTypeList(_session);
		}


		public VoteTypeList GetVoteTypes()
		{
			return VoteTypeList.GetVoteTypes(_session);
		}

		public AttendanceStatusTypeList GetAttendanceStatusTypes()
		{
			return AttendanceStatusTypeList.GetAttendanceStatusTypes(_session);
		}

		public SettingList GetAmSettings()
		{
			return Settings.GetSettings(_session);
		}

		public ItemTypes GetAgendaItemTypeAndFormList()
		{
			var minutesDataAccess = new MinutesDataAccess(_session);
			return minutesDataAccess.GetAgendaItemTypeAndFormList();
		}

		/// <summary>
		/// Flags stored on AM_Settings used for minutes configuration
		/// </summary>
		/// <param name="flags"></param>
		public void UpdateMinutesFlags(long flags)
		{
			Settings.UpdateMinutesFlags(_session, flags);
		}

		public void UpdateMotionTypeXMeetingTypeMappings(List<MotionType> motionTypes,
			List<MeetingTypeXMotionType> meetingTypeMappings)
		{
			var updatedMappings = MeetingTypeXMotionTypeList.GetMotionTypeMappings(_session);
			foreach (var motionType in motionTypes)
			{
				//Add New Motion Type Mappings
				if (motionType.TemporaryID < 0)
				{
					foreach (var mapping in meetingTypeMappings)
					{
						if (mapping.MotionTypeID == motionType.TemporaryID)
						{
							//Get the updated motion type id to add into the mapping insert
							mapping.MotionTypeID = motionType.ID;
							updatedMappings.Add(mapping);
						}
					}

					//Move to next Motion Type
					continue;
				}

				//Update or delete mapping
				//Remove any of the existing mappings from the list
				// we will save them back to the database
				updatedMappings =
					updatedMappings.FindAll(m => m.MotionTypeID != motionType.ID);

				if (motionType.Deleted)
				{
					//Don't add any mappings, it'll be deleted in the update call
					continue;
				}

				foreach (var mapping in meetingTypeMappings)
				{
					if (mapping.MotionTypeID == motionType.ID)
					{
						updatedMappings.Add(mapping);
					}
				}
			}

			MeetingTypeXMotionTypeList.UpdateMotionTypeXMeetingTypeMappings(_session, updatedMappings);
		}

		#endregion properties (Miscellaneous)

		#region History

		/// <summary>
		/// Get the list of historical data for a meeting
		/// </summary>
		/// <param name="meetingID">The ID of the meeting.</param>
		/// <returns></returns>
		public MinutesHistoryList GetMinutesHistory(long meetingID)
		{
			return MinutesHistory.GetMinutesHistoryList(_session, meetingID);
		}

		/// <summary>
		/// Add an entry to the minutes history
		/// </summary>
		/// <param name="minutesHistory">The minutes history to add.</param>
		public void LogMinutesHistory(MinutesHistory minutesHistory)
		{
			MinutesHistory.AddMinutesHistory(_session, minutesHistory);
		}

		/// <summary>
		/// Returns all the generated documents for a given meeting
		/// </summary>
		/// <param name="meetingID"></param>
		/// <param name="documentType"></param>
		/// <returns></returns>
		public MinutesDocumentTemplateList GetDocumentGenerationTemplateList(long meetingID, DocGenType documentType)
		{
			return MinutesDocumentTemplate.GetDocumentGenerationTemplateList(_session, meetingID, documentType);
		}

		#endregion

		#region Security

		public bool CheckUserPrivilegesForMeeting(long meetingId, long privileges)
		{
			return AgendaSecurityList.DoesUserHaveAnyByMeetingId(_session, meetingId, privileges);
		}

		#endregion

		#region Roll Call

		/// <summary>
		/// Add a roll call to minutes view of a meeting
		/// </summary>
		/// <param name="meetingID"></param>
		public void AddRollCallToMinutes(long meetingID)
		{
			var ownerType = (long)SectionIndexType.Normal;
			var owner = (long)SectionIndexOwner.System;
			var flags = 0;

			var minutesDataAccess = new MinutesDataAccess(_session);

			var foundAgendaItem =
				minutesDataAccess.GetMinutesOutlineItemsList(meetingID, ownerType, owner, flags).FirstOrDefault();
			var meetingMembers = minutesDataAccess.GetMeetingXMemberList(meetingID);
			var attendanceStatusList = minutesDataAccess.GetAttendanceStatusTypeList();
			var roleList = minutesDataAccess.GetRoleList();

			if (foundAgendaItem != null && !minutesDataAccess.AgendaSectionRollCallExists(foundAgendaItem.ID))
			{
				var rollCall = new RollCall(0)
				{
					ParentID = foundAgendaItem.ID,
					EventTime = BelviZaEmptyTime.Value
				};

				AddRollCall(rollCall);

				foreach (var member in meetingMembers)
				{
					var role = roleList.FirstOrDefault(i => i.ID == member.RoleID);

					if (role != null && role.InRollCall)
					{
						var rollCallItem = new RollCallItem
						{
							MemberID = member.MemberID,
							RoleID = member.RoleID,
							RollCallID = rollCall.ID,
							Sequence = member.Sequence,
							AttendanceTypeID = GetAttendenceStatus(member.Status, attendanceStatusList)
						};

						RollCallItem.Add(_session, rollCallItem);
					}
				}
			}
		}

		#endregion

		#region Speakers

		public IdLink AddNewSpeaker(long meetingId, Speaker speaker)
		{
			var idLink = new IdLink();

			var dataObject = new Data.Speaker
			{
				ID = speaker.Constituent.ID,
				Firstname = speaker.Constituent.Name.First,
				Lastname = speaker.Constituent.Name.Last,
				Middlename = speaker.Constituent.Name.Middle,
				Title = speaker.Constituent.Title,
				Address1 = speaker.Constituent.Address.Line1,
				Address2 = speaker.Constituent.Address.Line2,
				City = speaker.Constituent.Address.City,
				State = speaker.Constituent.Address.State,
				Zipcode = speaker.Constituent.Address.Zipcode,
				Emailaddress = speaker.Constituent.EmailAddress,
				Ward = speaker.Constituent.Ward,
				Datecreated = speaker.Constituent.DateCreated
			};
			var originalConstituenId = speaker.Constituent.ID;

			dataObject.ID = 0;
			dataObject.IsNew = true;

			Data.Speaker.Add(_session, dataObject);

			//set the constituent id in case its a new speaker
			var newConstituentId = dataObject.ID;
			speaker.Constituent.SetId(newConstituentId);

			idLink.OriginalId = originalConstituenId;
			idLink.NewId = newConstituentId;

			var meetingXSpeaker = new MeetingXSpeaker
			{
				MeetingID = meetingId,
				SpeakerID = speaker.Constituent.ID,
				RemainingTime = (int)speaker.RemainingTime.TotalSeconds,
				ElapsedTime = (int)speaker.ElapsedTime.TotalSeconds
			};

			MeetingXSpeaker.Add(_session, meetingXSpeaker);

			return idLink;
		}

		public List<IdLink>
			AssociateSpeakerWithItems(long meetingId, List<PublicItemSpeaker> itemSpeakers)
		{
			var inOutIdLinks = new List<IdLink>();

			foreach (var speaker in itemSpeakers)
			{
				var originalItemSpeakerId = speaker.ID;
				var itemSpeakerId = AddPublicSpeaker(speaker.ParentID, speaker);
				inOutIdLinks.Add(new IdLink
				{
					OriginalId = originalItemSpeakerId,
					NewId = itemSpeakerId
				});
			}
			return inOutIdLinks;
		}

		public void UpdateSpeaker(Constituent constituent, TimeSpan remainingTime)
		{
			var dataObject = new Data.Speaker
			{
				ID = constituent.ID,
				Firstname = constituent.Name.First,
				Lastname = constituent.Name.Last,
				Middlename = constituent.Name.Middle,
				Title = constituent.Title,
				Address1 = constituent.Address.Line1,
				Address2 = constituent.Address.Line2,
				City = constituent.Address.City,
				State = constituent.Address.State,
				Zipcode = constituent.Address.Zipcode,
				Emailaddress = constituent.EmailAddress,
				Ward = constituent.Ward,
				Datecreated = constituent.DateCreated
			};
			Data.Speaker.Update(_session, dataObject);
		}

		public void UpdateItemSpeakerInfo(long itemSpeakerId, SpeakerUpdateTypeEnum updateType,
			PublicItemSpeaker.PositionEnum position, TimeSpan elapsedTime, TimeSpan remainingTime, DateTime startTime,
			string notes)
		{
			//Create Speaker Item
			var dataObject = new Data.ItemSpeaker
			{
				ItemSpeakerId = itemSpeakerId,
				Position = (int)position,
				ElapsedTime = (long)elapsedTime.TotalSeconds,
				RemainingTime = (long)remainingTime.TotalSeconds,
				StartTime = startTime,
				Notes = notes
			};

			if (updateType == SpeakerUpdateTypeEnum.Position)
			{
				Data.ItemSpeaker.UpdatePosition(_session, dataObject);
				return;
			}

			if (updateType == SpeakerUpdateTypeEnum.Time)
			{
				Data.ItemSpeaker.UpdateTimeAndNotes(_session, dataObject);
				return;
			}

			if (updateType == SpeakerUpdateTypeEnum.Notes)
			{
				Data.ItemSpeaker.UpdateNotes(_session, dataObject);
				return;
			}
			Data.ItemSpeaker.UpdateInfo(_session, dataObject);
		}

		/// <summary>
		/// Attempt to delete the constituent from the current item's list.
		/// </summary>
		/// <param name="itemSpeakerId"></param>
		public void DeleteItemSpeaker(long itemSpeakerId)
		{
			Data.ItemSpeaker.Delete(_session, itemSpeakerId);
		}

		public void UpdateItemSpeakerNotes(long meetingId, long itemSpeakerId, string notes)
		{
			if (!UserHasWriteOrHigherPrivileges(meetingId))
			{
				throw new InvalidMeetingRightsException(
					$"User does not have Write privileges to meeting: Meeting ID {meetingId}");
			}

			Data.ItemSpeaker.UpdateNotes(_session, itemSpeakerId, notes);
		}

		#endregion

		#region Meeting Media

		/// <summary>
		/// Get the Meeting Media Id and Server for the Meeting
		/// </summary>
		/// <param name="meetingId"></param>
		/// <param name="hasMeetingBeenRun"></param>
		/// <returns></returns>
		public MeetingMedia GetMediaForMeeting(long meetingId, bool hasMeetingBeenRun)
		{
			var meetingMedia = new MeetingMedia();

			// Get the Media ID for Meeting
			var mediaId = AgendaMedia.GetMediaIdentifierForMeeting(_session, meetingId);

			meetingMedia.ID = mediaId;

			// Get the Media Publisher Server for Meeting
			var mps = AgendaMedia.GetMediaPublisherServer(_session, meetingId, mediaId);

			// Set the IDs and Addresses
			if (mps.ID != 0)
			{
				meetingMedia.PublisherServerID = mps.ID;

				if (StringUtils.IsNotNullOrEmpty(mps.Address))
				{
					meetingMedia.PublisherServerAddress = mps.Address;
				}

				if (StringUtils.IsNotNullOrEmpty(mps.DisplayName))
				{
					meetingMedia.PublisherServerAlias = mps.DisplayName;
				}
			}

			// Get the live recording state and set the recording type
			var state = Data.Meeting.GetPublishState(_session, mediaId);
			if (state != null)
			{
				var publishState = state.PublishState;

				// We don't want to prematurely indicate that we were recording videos like we were
				// because we may not actually be recording.
				// 
				// Likewise, we don't want to prematurely indicate we're not recording just in case
				// we missed recordings.
				if (FlagUtility.IsFlagSet(publishState, PublishStateFlags.LiveRecordAudio) &&
				    FlagUtility.IsFlagSet(publishState, PublishStateFlags.LiveRecordVideo))
				{
					meetingMedia.RecordingType = RequestedRecordingType.Both;
				}
				else if (FlagUtility.IsFlagSet(publishState, PublishStateFlags.LiveRecordVideo))
				{
					meetingMedia.RecordingType = RequestedRecordingType.Video;
				}
				else
				{
					meetingMedia.RecordingType = RequestedRecordingType.None;
				}
			}
			else
			{
				//If there is no meeting publish state, but the meeting has been run, don't show the button to record.
				//This scenario occurs if the meeting has been recorded for live above the first agenda item.
				//This situation can be caused by MAS not delivering the ActionSeek and ItemStart commands in quick succession.
				if (hasMeetingBeenRun)
				{
					meetingMedia.RecordingType = RequestedRecordingType.NotEnabled;
				}
			}

			return meetingMedia;
		}

		/// <summary>
		/// Adds the member item speaker.
		/// </summary>
		/// <param name="meetingId">The meeting id.</param>
		/// <param name="memberSpeaker">The member speaker.</param>
		public IdLink AddMemberItemSpeaker(long meetingId, MemberItemSpeaker memberSpeaker)
		{
			if (!UserHasWriteOrHigherPrivileges(meetingId))
			{
				throw new InvalidMeetingRightsException(
					$"User does not have Write privileges to meeting: Meeting ID {meetingId}");
			}

			var originalMemberSpeakerID = memberSpeaker.ID;
			var itemSpeaker = new Data.ItemSpeaker
			{
				ItemId = memberSpeaker.ParentID,
				MemberId = memberSpeaker.MemberID,
				ElapsedTime = (long)memberSpeaker.ElapsedTime.TotalSeconds,
				Flags = memberSpeaker.Flags,
				StartTime = memberSpeaker.EventTime == DateTime.MinValue
					? BelviZaEmptyTime.Value
					: memberSpeaker.EventTime,
				Datecreated = memberSpeaker.DateCreated,
				SequenceNum = memberSpeaker.Sequence,
				Notes = memberSpeaker.Notes,
				OriginalTime = 0,
				RemainingTime = 0,
				ConstituentId = 0,
				Position = 0
			};
			Data.ItemSpeaker.Add(_session, itemSpeaker);
			memberSpeaker.SetId(itemSpeaker.ItemSpeakerId);

			memberSpeaker.Clean();

			return new IdLink
			{
				OriginalId = originalMemberSpeakerID,
				NewId = itemSpeaker.ItemSpeakerId
			};
		}

		public void UpdateMemberSpeakerInQueue(long meetingId, long memberItemSpeakerId, bool inQueue,
			long sequence)
		{
			if (!UserHasWriteOrHigherPrivileges(meetingId))
			{
				throw new InvalidMeetingRightsException(
					$"User does not have Write privileges to meeting: Meeting ID {meetingId}");
			}

			UpdateMemberSpeakerInQueue(memberItemSpeakerId, inQueue, sequence);
		}

		/// <summary>
		/// Updates the member speaker in queue.
		/// </summary>
		/// <param name="memberItemSpeakerId">The member item speaker id.</param>
		/// <param name="inQueue">if set to <c>true</c> [in queue].</param>
		private void UpdateMemberSpeakerInQueue(long memberItemSpeakerId, bool inQueue, long sequence = -1)
		{
			//Update Sequence if it isn't set to -1.

			var existingItemSpeaker = Data.ItemSpeaker.GetItemSpeaker(_session, memberItemSpeakerId);

			if (existingItemSpeaker != null)
			{
				var currentFlags = FlagUtility.SetFlag(existingItemSpeaker.Flags,
					MemberItemSpeakerFlags.InQueue, inQueue);

				if (sequence > -1)
				{
					Data.ItemSpeaker.UpdateFlagsAndSequence(_session, memberItemSpeakerId, currentFlags, sequence);
				}
				else
				{
					Data.ItemSpeaker.UpdateFlags(_session, memberItemSpeakerId, currentFlags);
				}
			}
		}

		/// <summary>
		/// Updates the member speaker on start.
		/// </summary>
		/// <param name="meetingId">The meeting id.</param>
		/// <param name="memberItemSpeakerId">The member item speaker id.</param>
		/// <param name="startTime">The start time.</param>
		/// <param name="elapsedTime">The elapsed time.</param>
		public void UpdateMemberSpeakerOnStart(long meetingId, long memberItemSpeakerId, DateTime startTime,
			TimeSpan elapsedTime)
		{
			if (!UserHasWriteOrHigherPrivileges(meetingId))
			{
				throw new InvalidMeetingRightsException(
					$"User does not have Write privileges to meeting: Meeting ID {meetingId}");
			}

			Data.ItemSpeaker.UpdateMemberSpeakerOnStart(_session, memberItemSpeakerId, startTime,
				(long)elapsedTime.TotalSeconds);
			//Need to update In Queue too, but for some reason, MAS doesn't update the state of the speaker in time for this
			UpdateMemberSpeakerInQueue(memberItemSpeakerId, false);
		}

		/// <summary>
		/// Updates the member speaker on stop.
		/// </summary>
		/// <param name="meetingId">The meeting id.</param>
		/// <param name="memberItemSpeakerId">The member item speaker id.</param>
		/// <param name="notes">The notes.</param>
		/// <param name="elapsedTime">The elapsed time.</param>
		public void UpdateMemberSpeakerOnStop(long meetingId, long memberItemSpeakerId, string notes,
			TimeSpan elapsedTime)
		{
			if (!UserHasWriteOrHigherPrivileges(meetingId))
			{
				throw new InvalidMeetingRightsException(
					$"User does not have Write privileges to meeting: Meeting ID {meetingId}");
			}

			Data.ItemSpeaker.UpdateMemberSpeakerOnStop(_session, memberItemSpeakerId, notes,
				(long)elapsedTime.TotalSeconds);
		}

		public void IncrementMeetingMediaLiveInstanceNumber(long meetingId)
		{
			MeetingXMedia.IncrementLiveInstance(_session, meetingId);
		}

		#endregion

		#region Board Vote

		private MeetingVoteState GetVoteStateForMeeting(long meetingId)
		{
			var state = BoardMeetingState.GetMeetingState(_session, meetingId);
			MeetingVoteState vote = null;

			if (state != null)
			{
				vote = new MeetingVoteState
				{
					ID = state.Id,
					MeetingId = state.MeetingId,
					State = (MeetingState)(int)state.MeetingState,
					MeetingOwnerId = state.OwnerId,
					Flags = state.Flags
				};
			}

			return vote;
		}

		#endregion

		/// <summary>
		/// Add's the language sections to the minutes meeting.
		/// </summary>
		/// <param name="meeting">The minutes meeting module object.</param>
		/// <param name="sectionList">The section list.</param>
		/// <param name="itemList">The item list.</param>
		/// <param name="itemFormInstanceList">The item form instance list.</param>
		/// <param name="outlineType">The Type of outline in Outline column of Agenda item</param>
		private void AddRootSectionsToMeeting(Meeting meeting, AgendaSectionList sectionList,
			AgendaItemList itemList, AgendaItemFormInstanceList itemFormInstanceList,
			OutlineType outlineType)
		{
			foreach (var rootSection in sectionList.Where(section => section.ParentID == 0).OrderBy(
				         section => section.Sequence))
			{
				var rootItem = itemList.First(item =>
					item.SectionID == rootSection.ID && item.IsSection);

				AddSectionToMeetingItemCollection(meeting, rootSection, rootItem, 0, outlineType);
				var childSections = sectionList.Where(section => section.ParentID == rootSection.ID)
					.OrderBy(section => section.Sequence);
				var childItems = itemList.Where(item => item.SectionID == rootSection.ID && !item.IsSection)
					.OrderBy(item => item.Sequence);

				if (childSections.Count() > 0 || childItems.Count() > 0)
				{
					AddChildrenToMeetingItemCollection(meeting, sectionList, itemList, itemFormInstanceList,
						childSections, childItems, rootItem.ID, rootSection.ID, outlineType);
				}
			}
		}
	}
}
