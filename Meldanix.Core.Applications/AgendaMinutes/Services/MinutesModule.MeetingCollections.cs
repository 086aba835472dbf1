/*
 * Copies agenda records loaded from the data layer into the Minutes object graph of a meeting:
 * agenda items, members, speakers, item types, sponsors, item speakers, text fields and supporting
 * documents. AddChildrenToMeetingItemCollection walks the section tree recursively and appends
 * sections and items to meeting.Items in outline order. The other Add methods then run over that
 * filled item collection to hang sponsors, speakers, fields and attachments onto each item by ID.
 * Each object is built from its record and then passed to Clean. Event point offsets, section and
 * item text, and attachments are looked up through the shared _session.
 */
using Meldanix.Unity;
using Meldanix.Unity.WorkView;
using Meldanix.Types;
using Meldanix.WorkView;
using Meldanix.Applications.Minutes.Common;
using Meldanix.Applications.AgendaMinutes.Common;
using System.Data.SqlClient;
using Meldanix.Core.Applications.AgendaMinutes.Data;
using Meldanix.Core.Media.Data;
using Meldanix.Logging;
using Meldanix.Data.Legacy;
using Meldanix.Common;
using System.Collections.Generic;
using System;
using System.Data;
using Meldanix.UserDefinedCustomQuery;
using Meldanix.Core.Applications.AgendaMinutes;
using Meldanix.Core.Applications.AgendaMinutes.UnityForms;


using Meldanix.Core;
using System.Linq;
using Meldanix.Applications.Minutes;
using RollCallItem = Meldanix.Core.Applications.AgendaMinutes.Data.RollCallItem;
using AttendanceStatusType = Meldanix.Core.Applications.AgendaMinutes.Data.AttendanceStatusType;
using ItemType = Meldanix.Applications.Minutes.Common.ItemType;

namespace Meldanix.Core.Applications.AgendaMinutes.Services
{
	public partial class MinutesModule
	{
		#region MeetingItem Collection methods

		/// <summary>
		/// Merges one level of the outline. childSections and childItems are each expected in
		/// ascending Sequence order, and every pass takes the next element from whichever has the
		/// lower Sequence. Ties go to the item because the test is strict. For example, sections
		/// with sequences 1 and 4 and items with 2 and 4 come out as section 1, item 2, item 4,
		/// section 4. Each section is followed at once by its own subtree, so meeting.Items ends up
		/// in depth-first outline order.
		/// </summary>
		private void AddChildrenToMeetingItemCollection(
			Meldanix.Applications.Minutes.Common.Meeting meeting,
			AgendaSectionList sectionList,
			AgendaItemList itemList,
			AgendaItemFormInstanceList itemFormInstanceList,
			IEnumerable<AgendaSection> childSections,
			IEnumerable<AgendaItem> childItems,
			long parentId,
			long parentSectionId,
			OutlineType outlineType)
		{
			int sectionIndex = 0;
			int itemIndex = 0;

			// The loop runs exactly as many times as there are children in total, and each pass
			// consumes one section or one item. Count() and ElementAt re-enumerate the sequences,
			// so they must give the same elements on every enumeration.
			for (int i = 0; i <= childSections.Count() + childItems.Count() - 1; i++)
			{
				AgendaSection childSection;
				AgendaItem item;

				// Both lists still have elements, so their Sequence values decide which one goes
				// next.
				if (childSections.Count() > sectionIndex && childItems.Count() > itemIndex)
				{
					childSection = childSections.ElementAt(sectionIndex);
					item = childItems.ElementAt(itemIndex);

					if (childSection.Sequence < item.Sequence)
					{
						// Every section must have a matching marker item in itemList with
						// IsSection set and the same SectionID. First throws
						// InvalidOperationException if there is none.
						AgendaItem sectionItem = itemList.First(delegate(AgendaItem listItem)
							{ return listItem.SectionID == childSection.ID && listItem.IsSection; });

						// The section is appended before its descendants so that it comes ahead of
						// them in meeting.Items.
						AddSectionToMeetingItemCollection(meeting, childSection, sectionItem, parentId, outlineType);

						// The children of this section come from the full lists and are sorted by
						// Sequence here, which satisfies the ordering this method needs when it
						// recurses.
						IEnumerable<AgendaSection> grandChildSections = from section in sectionList
							where section.ParentID == childSection.ID
							orderby section.Sequence
							select section;

						IEnumerable<AgendaItem> grandChildItems = from listItem in itemList
							where listItem.SectionID == childSection.ID && !listItem.IsSection
							orderby listItem.Sequence
							select listItem;

						// The recursion passes the marker item's ID as the parent ID and the
						// section's ID as the parent section ID. Descendants therefore point at
						// the section's marker item, not at the section record.
						if (grandChildSections.Count() > 0 || grandChildItems.Count() > 0)
							AddChildrenToMeetingItemCollection(meeting, sectionList, itemList, itemFormInstanceList, grandChildSections, 
								grandChildItems, sectionItem.ID, childSection.ID, outlineType);

						sectionIndex++;
					}
					else
					{
						// The item goes first when its Sequence is less than or equal to that of
						// the pending section.
						AddItemToMeetingItemcollection(itemFormInstanceList, meeting, item, parentId, parentSectionId);
						itemIndex++;
					}
				}
				else if (childSections.Count() > sectionIndex)
				{
					childSection = childSections.ElementAt(sectionIndex);

					AgendaItem sectionItem = itemList.First(delegate(AgendaItem listItem)
						{ return listItem.SectionID == childSection.ID && listItem.IsSection; });

					AddSectionToMeetingItemCollection(meeting, childSection, sectionItem, parentId, outlineType);

					IEnumerable<AgendaSection> grandChildSections = from section in sectionList
						where section.ParentID == childSection.ID
						orderby section.Sequence
						select section;

					IEnumerable<AgendaItem> grandChildItems = from listItem in itemList
						where listItem.SectionID == childSection.ID && !listItem.IsSection
						orderby listItem.Sequence
						select listItem;

					if (grandChildSections.Count() > 0 || grandChildItems.Count() > 0)
						AddChildrenToMeetingItemCollection(meeting, sectionList, itemList, itemFormInstanceList, grandChildSections,
							grandChildItems, sectionItem.ID, childSection.ID, outlineType);

					sectionIndex++;
				}
				else if (childItems.Count() > itemIndex)
				{
					item = childItems.ElementAt(itemIndex);

					AddItemToMeetingItemcollection(itemFormInstanceList, meeting, item, parentId, parentSectionId);
					itemIndex++;
				}
			}

		}

		/// <summary>
		/// Builds a Minutes item from an agenda item record and appends it to the meeting. It also
		/// attaches an event point when the record has one and a form instance when one is linked
		/// to the record.
		/// </summary>
		private void AddItemToMeetingItemcollection(AgendaItemFormInstanceList itemFormInstanceList,
			Meldanix.Applications.Minutes.Common.Meeting meeting, AgendaItem agendaItem, long parentId, long parentSectionId)
		{
			// A null-marked EventTime becomes DateTime.MinValue. ParentID and ParentSectionID come
			// from the caller's position in the tree, while OriginalParentSectionID keeps the
			// record's own SectionID.
			var item = new Meldanix.Applications.Minutes.Common.Item(agendaItem.ID)
					{	
						ClosedSession = agendaItem.ClosedSession,
                        EFormID = agendaItem.EFormID,
                        EventTime = agendaItem.EventTime.IsBelviZaNull() ? DateTime.MinValue : agendaItem.EventTime,
						Flags = agendaItem.Flags,
						MeetingTypeID = agendaItem.MeetingTypeID,
						Number = agendaItem.Number,
						OriginalParentSectionID = agendaItem.SectionID,
						ParentID = parentId,
						ParentSectionID = parentSectionId,
						Sequence = agendaItem.Sequence,
						Status = agendaItem.Status,
                        Submitter = agendaItem.Submitter,
						TargetMeetingID = agendaItem.TargetMeetingId,
						ShortTitle = agendaItem.Title,
						TypeID = agendaItem.AgendaItemTypeID,
						UserGroupID = agendaItem.UserGroupID,
                        UnityFormDocumentId = agendaItem.UnityFormDocumentId,
                        CopySourceId = agendaItem.CopySourceId
                    };

            item.LongTitle = GetLongTitleForAgendaItem(agendaItem);

			item.Clean();

			// An EventPointID of zero or below means the item has no media event point. The event
			// point is assigned after item.Clean() and gets its own Clean call.
			if (agendaItem.EventPointID > 0)
			{
				item.EventPoint = new Meldanix.Applications.Minutes.Common.MediaEventPoint(agendaItem.EventPointID)
						{
							Offset = GetSecondsFromEventPointID(agendaItem.EventPointID)
						};	

				item.EventPoint.Clean();
			}

			meeting.Items.Add(item);

			// Only the first form instance whose AgendaItemID matches is used, and items without
			// one get no ItemFormInstance.
			AgendaItemFormInstance agendItemFormInstance = itemFormInstanceList.Find(delegate(AgendaItemFormInstance a)
				{ return a.AgendaItemID == agendaItem.ID; });

			if (agendItemFormInstance != null)
				AddItemFormInstanceToItem(item, agendItemFormInstance);
		}

		/// <summary>
		/// Items backed by a Unity form take their long title from the form. All other items use
		/// TitleOverride, even when it is empty.
		/// </summary>
		private string GetLongTitleForAgendaItem(AgendaItem agendaItem)
		{
			if (agendaItem.IsBackedByUnityForm)
			{
				return GetLongTitleFromAgendaUnityForm(agendaItem);
			}
			return agendaItem.TitleOverride;
		}

		/// <summary>
		/// Returns 0 when the ID is not positive or no event point is found. Integer division
		/// truncates, so a TrimTimeOffset of 1500 gives 1. Offsets of zero or below skip the
		/// conversion and are returned as they are.
		/// </summary>
		private long GetSecondsFromEventPointID(long eventPointID)
		{
			long seconds = 0;
			if (eventPointID > 0)
			{
				Meldanix.Core.Media.Data.MediaEventPoint eventPoint = Meldanix.Core.Media.Data.MediaEventPoint.GetEventPoint(_session, eventPointID);

				if (eventPoint != null)
				{
					seconds = eventPoint.TrimTimeOffset;

					if (seconds > 0)
					{
						// convert from milliseconds to seconds
						seconds = seconds / 1000;
					}
				}
			}
			return seconds;
		}

		private void AddItemFormInstanceToItem(Meldanix.Applications.Minutes.Common.Item item, AgendaItemFormInstance agendItemFormInstance)
		{
			item.ItemFormInstance = new Meldanix.Applications.Minutes.Common.ItemFormInstance(false)
			{
				FormID = agendItemFormInstance.FormID,
				FormItemType = agendItemFormInstance.FormItemType,
				FormRevisionNumber = agendItemFormInstance.FormRevisionNumber
			};

			item.ItemFormInstance.Clean();
		}

		/// <summary>
		/// Builds the Minutes item for a section. The ID, EventTime and event point come from the
		/// section's marker item, and the number, flags, title and outline come from the section
		/// record. ParentSectionID and OriginalParentSectionID are both set to the section's own
		/// ParentID rather than to a value from the caller.
		/// </summary>
		private void AddSectionToMeetingItemCollection(Meldanix.Applications.Minutes.Common.Meeting meeting,
			AgendaSection agendaSection, AgendaItem sectionItem, long parentHiddendItemId, OutlineType outlineType)
		{
			Meldanix.Applications.Minutes.Common.Item item = new Meldanix.Applications.Minutes.Common.Item(sectionItem.ID, agendaSection.ID)
			{
                EventTime = sectionItem.EventTime.IsBelviZaNull() ? DateTime.MinValue : sectionItem.EventTime,
				Flags = agendaSection.Flags,
				Number = agendaSection.Number,
				ParentID = parentHiddendItemId,
				ParentSectionID = agendaSection.ParentID,
				OriginalParentSectionID = agendaSection.ParentID,
				OutlineID = agendaSection.AgendaOutlineID,
				Sequence = agendaSection.Sequence,
				ShortTitle = agendaSection.Name,
			};

			item.Clean();

			if (sectionItem.EventPointID > 0)
			{
				item.EventPoint = new Meldanix.Applications.Minutes.Common.MediaEventPoint(sectionItem.EventPointID)
				{
					Offset = GetSecondsFromEventPointID(sectionItem.EventPointID)
				};

				item.EventPoint.Clean();
			}

			meeting.Items.Add(item);			
		}

		#endregion

		#region MeetingAttendee Collection methods

		/// <summary>
		/// Converts meeting members into attendees. Stored sequence numbers are used when any
		/// member has one above zero. Otherwise the members are sorted by last, first and middle
		/// name and numbered from zero.
		/// </summary>
		private void AddAttendeesToMeeting(Meldanix.Applications.Minutes.Common.Meeting meeting, MeetingMemberList memberList)
		{
			// after creating a new meeting the the attendees don't have sequence numbers.
			// so we need to force them to have sequence numbers in the order they'd receive if the users built the meeting.
			bool checkLastName = false;

			// A single positive SequenceNumber is enough to choose this branch. Members without a
			// number then sort ahead of the numbered ones and keep their own values.
			if (memberList.Max(m => m.SequenceNumber) > 0)
			{
				memberList.Sort(delegate(Meldanix.Core.Applications.AgendaMinutes.Data.Member m1, Meldanix.Core.Applications.AgendaMinutes.Data.Member m2)
						{
							return m1.SequenceNumber.CompareTo(m2.SequenceNumber);
						});
			}
			else
			{
				checkLastName = true;

				// Names are compared with string.CompareTo, so a null name on the left-hand member
				// throws NullReferenceException.
				memberList.Sort(delegate(Meldanix.Core.Applications.AgendaMinutes.Data.Member x, Meldanix.Core.Applications.AgendaMinutes.Data.Member y)
				{
					int sort = x.LastName.CompareTo(y.LastName);

					if (sort == 0)
					{
						sort = x.FirstName.CompareTo(y.FirstName);

						if (sort == 0)
						{
							sort = x.MiddleName.CompareTo(y.MiddleName);
						}
					}

					return sort;
				});
				
			}

			// Used only in the name-sorted case. For example, members Adams, Baker and Clark
			// receive sequences 0, 1 and 2.
			int sequence = 0;

			foreach (Meldanix.Core.Applications.AgendaMinutes.Data.Member member in memberList)
			{
				Meldanix.Applications.Minutes.Common.Attendee attendee = new Meldanix.Applications.Minutes.Common.Attendee(false)
				{
					RoleID = member.RoleNumber,
					Member = new Meldanix.Applications.Minutes.Common.Member(member.ID)
					{
						Title = member.Title,
						UserID = member.UserNumber,
						Name = new Meldanix.Applications.Minutes.Common.PersonName(member.FirstName, member.LastName, member.MiddleName)
					},
					Status = Meldanix.Applications.Minutes.Common.Attendee.GetAttendanceStatusFromNumber(member.Status)
				};

				attendee.Member.Clean();

				if (!checkLastName)
				{
					attendee.Sequence = member.SequenceNumber;
				}
				else
				{
					//use the sequence number for records we are forcing to have a sequence and not overwrite
					// if we had to sort them by last name, first name, and middle name	
					attendee.Sequence = sequence;

					sequence++;
				}

				// Only attendees that carry stored sequence numbers are passed to Clean. Attendees
				// given generated sequences skip that call, although their Member is always
				// cleaned.
				if (!checkLastName)
				{
					attendee.Clean();
				}

				meeting.Attendees.Add(attendee);
			}			
		}

		#endregion

		#region Speakers Collection methods

		/// <summary>
		/// Wraps each speaker record in a Speaker whose Constituent holds the person's details.
		/// StreetAddress takes its arguments in the order Address1, City, State, Zipcode, Address2.
		/// </summary>
		private void AddSpeakersToMeeting(Meldanix.Applications.Minutes.Common.Speakers speakersCollection, AmspeakerList speakerList)
		{
			foreach (Meldanix.Core.Applications.AgendaMinutes.Data.Speaker item in speakerList)
			{
				Meldanix.Applications.Minutes.Common.Speaker speaker = new Meldanix.Applications.Minutes.Common.Speaker(false)
				{
					Constituent = new Meldanix.Applications.Minutes.Common.Constituent(item.ID)
					{
						Title = item.Title,
						Name = new Meldanix.Applications.Minutes.Common.PersonName(item.Firstname, item.Lastname, item.Middlename),
						EmailAddress = item.Emailaddress,
						Ward = item.Ward,
						Address = new Meldanix.Applications.Minutes.Common.StreetAddress(item.Address1, item.City, item.State, 
							item.Zipcode, item.Address2),
						DateCreated = item.Datecreated
					}
				};

				speaker.Clean();

				speakersCollection.Add(speaker);
			}
		}

		#endregion

		#region ItemTypes Collection methods

		/// <summary>
		/// Only the type ID is copied into the meeting's item types.
		/// </summary>
		private void AddItemTypesToMeeting(Meldanix.Applications.Minutes.Common.ItemTypes itemTypes, AgendaItemTypeList itemTypeList)
		{
			foreach (AgendaItemType item in itemTypeList)
			{
				itemTypes.Add(new ItemType() { ID = item.ID });
			}
		}

		#endregion

		#region ItemSponsor Collection methods

		/// <summary>
		/// For each item, sponsorList is filtered on the item's ID, so the sequence is enumerated
		/// once per item. Sponsors whose ItemID matches no item are not added anywhere.
		/// </summary>
		private void AddSponsorsToItems(Meldanix.Applications.Minutes.Common.Items itemsCollection, IEnumerable<Sponsor> sponsorList)
		{
			foreach (Meldanix.Applications.Minutes.Common.Item item in itemsCollection)
			{
				// Copied into a local so the Where lambda captures this item.
				var currentItem = item;

				foreach (Sponsor sponsor in sponsorList.Where(s => s.ItemID == currentItem.ID))
				{
					AddSponsorToItem(currentItem, sponsor);
				}
			}
		}

		static void AddSponsorToItem(Meldanix.Applications.Minutes.Common.Item item, Sponsor sponsor)
		{
			Meldanix.Applications.Minutes.Common.ItemSponsor itemSponsor = new Meldanix.Applications.Minutes.Common.ItemSponsor(false)
			{
				MemberID = sponsor.MemberID
			};

			itemSponsor.Clean();

			item.Sponsors.Add(itemSponsor);
		}

		#endregion

		#region Speaker Collection Methods

		/// <summary>
		/// Sorts each item's speaker records into member and public speaker lists.
		/// </summary>
		private void AddSpeakersToItems(Meldanix.Applications.Minutes.Common.Items itemsCollection, IEnumerable<Meldanix.Core.Applications.AgendaMinutes.Data.ItemSpeaker> itemSpeakerList)
		{
			foreach (Meldanix.Applications.Minutes.Common.Item item in itemsCollection)
			{
				var currentItem = item;

				foreach (Meldanix.Core.Applications.AgendaMinutes.Data.ItemSpeaker itemSpeaker in itemSpeakerList.Where(i => i.ItemId == currentItem.ID))
				{
					// A positive MemberId takes precedence over ConstituentId. Records with
					// neither value above zero are dropped.
					if (itemSpeaker.MemberId > 0)
					{
						currentItem.MemberSpeakers.Add(LoadMemberItemSpeaker(itemSpeaker, currentItem.ID));
					}
					else if (itemSpeaker.ConstituentId > 0)
					{
						currentItem.PublicSpeakers.Add(LoadPublicItemSpeaker(itemSpeaker, currentItem.ID));
					}
				}
			}
		}

		/// <summary>
		/// ElapsedTime is stored in whole seconds, so 90 becomes a TimeSpan of 1 minute 30 seconds.
		/// ParentID is the ID of the owning Minutes item.
		/// </summary>
		private Meldanix.Applications.Minutes.Common.MemberItemSpeaker LoadMemberItemSpeaker(Meldanix.Core.Applications.AgendaMinutes.Data.ItemSpeaker itemSpeaker, long parentId)
		{
			var memberItemSpeaker = new Meldanix.Applications.Minutes.Common.MemberItemSpeaker(itemSpeaker.ItemSpeakerId)
			{
				DateCreated = itemSpeaker.Datecreated,
				ElapsedTime = TimeSpan.FromSeconds(itemSpeaker.ElapsedTime),
				EventTime = itemSpeaker.StartTime,
				Flags = itemSpeaker.Flags,
				MemberID = itemSpeaker.MemberId,
				Notes = itemSpeaker.Notes,
				ParentID = parentId,
				Sequence = itemSpeaker.SequenceNum
			};

			memberItemSpeaker.Clean();

			return memberItemSpeaker;
		}

		/// <summary>
		/// Position is converted through its integer value, so the numeric values of the two enums
		/// must line up.
		/// </summary>
		private Meldanix.Applications.Minutes.Common.PublicItemSpeaker LoadPublicItemSpeaker(Meldanix.Core.Applications.AgendaMinutes.Data.ItemSpeaker itemSpeaker, long parentId)
		{
			var publicItemSpeaker = new Meldanix.Applications.Minutes.Common.PublicItemSpeaker(itemSpeaker.ItemSpeakerId)
			{
				DateCreated = itemSpeaker.Datecreated,
				ElapsedTime = TimeSpan.FromSeconds(itemSpeaker.ElapsedTime),
				EventTime = itemSpeaker.StartTime,
				Notes = itemSpeaker.Notes,
				OriginalTime = TimeSpan.FromSeconds(itemSpeaker.OriginalTime),
				ParentID = parentId,
				Position = (Meldanix.Applications.Minutes.Common.PublicItemSpeaker.PositionEnum)(int)itemSpeaker.Position,
				RemainingTime = TimeSpan.FromSeconds(itemSpeaker.RemainingTime),
				Sequence = itemSpeaker.SequenceNum,
				ConstituentId = itemSpeaker.ConstituentId
			};

			publicItemSpeaker.Clean();

			return publicItemSpeaker;
		}
		#endregion

		#region Supporting Document Methods

		/// <summary>
		/// Maps a roll call entry's attendance type ID to a status through the type list. An
		/// unknown ID returns NoResponse and writes a trace message instead of throwing.
		/// </summary>
		private Meldanix.Applications.AgendaMinutes.Common.AttendanceStatus GetAttendaceStatus(AttendanceStatusTypeList attendanceTypes, RollCallItem rollCallItem)
		{
			AttendanceStatus status = AttendanceStatus.NoResponse;

			AttendanceStatusType type = attendanceTypes.Find(delegate(AttendanceStatusType t)
					{ return t.ID == rollCallItem.AttendanceTypeID; });

			if (type != null)
			{
				// The stored AttendanceStatus number is cast straight to the enum.
				status = (AttendanceStatus)type.AttendanceStatus;
			}
			else
			{
				status = AttendanceStatus.NoResponse;
				DiagnosticsLogger.WriteTraceMessage("Roll call status in roll call #{0} for member #{1} has a status that doesn't exist #{2}", 
					rollCallItem.RollCallID, rollCallItem.MemberID, rollCallItem.AttendanceTypeID.ToString());
			}
			return status;
		}

		/// <summary>
		/// Both text lists are loaded once for the whole outline and then filtered per item. If
		/// either list is null, items of that kind get no fields.
		/// </summary>
		private void AddItemFieldsToItems(Meldanix.Applications.Minutes.Common.Items meetingItems, long outlineID)
		{
			SectionTextList sectionTextList = SectionText.GetTextListByOutlineID(_session, outlineID);
			AgendaTextList agendaTextList = AgendaText.GetTextListByOutlineID(_session, outlineID);
			
			foreach(Meldanix.Applications.Minutes.Common.Item item in meetingItems)
			{
				var currentItem = item;

				if (currentItem.IsSection)
				{
					if (sectionTextList != null)
					{
						// Section text is keyed by section ID, which a section item carries in
						// SectionID, not in its ID.
						foreach (SectionText text in sectionTextList.Where(t => t.AgendaSectionID == currentItem.SectionID))
						{
							currentItem.Fields.Add(new ItemField(text.ID)
								{
									Flags = text.Flags, 
									Name = text.Description,
									Sequence = text.Sequence,
									Text = text.Text,
									TextTypeId = text.TextTypeID
								});
						}
					}
				}
				else
				{
					if (agendaTextList != null)
					{
						// Plain items match text records on the item's own ID.
						foreach (AgendaText text in agendaTextList.Where(t => t.AgendaItemID == currentItem.ID))
						{
							currentItem.Fields.Add(new ItemField(text.ID)
								{
									Flags = text.Flags,
									Name = text.Description,
									Sequence = text.Sequence,
									Text = text.Text,
									TextTypeId = text.TextTypeID
								});
						}
					}
				}
			}
		}

		/// <summary>
		/// Adds supporting documents to items. If the outline has no document list, nothing is
		/// added.
		/// </summary>
		private void AddItemAttachmentsToItems(Meldanix.Applications.Minutes.Common.Items meetingItems, long outlineId, long meetingId)
		{
			SupportingDocumentList outlineSupportingDocs = SupportingDocumentList.GetForMeetingOutline(_session, outlineId);

			if (outlineSupportingDocs == null)
			{
				return;
			}

			// The privilege check is made once for the meeting and reused for every item.
			bool userCanViewClosedSessionAttachments = CheckUserPrivilegesForMeeting(meetingId, 65L);

			foreach (Meldanix.Applications.Minutes.Common.Item item in meetingItems)
			{
				// only add an item' attachments if the item isn't a closed session or if it is, if the user has the view closed session attachment permission
				bool addItemAttachments = true;

				// Items that are not closed session always get their attachments. Closed session
				// items get them only when the privilege check passed.
				if (item.IsClosedSession)
				{
					addItemAttachments = userCanViewClosedSessionAttachments;
				}

				if (addItemAttachments)
				{
					// get the item attachments from the parsed attachments
					IEnumerable<SupportingDocument> itemDocs = outlineSupportingDocs.Where(d => d.AgendaItemId == item.ID);

					AddItemAttachmentsToItem(item, itemDocs, meetingId);
				}
			}
		}
        #endregion
    }
}
