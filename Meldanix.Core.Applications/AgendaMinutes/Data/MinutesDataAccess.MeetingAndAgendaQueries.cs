/*
 * Reads meetings, members, speakers, agenda outlines, sections, items and texts for the agenda and
 * minutes data layer, and opens a new data operation through NewDataOperation for each query. The
 * two meeting-list methods build a dynamic query that joins each meeting to its type and to that
 * type's security rows, then keep only rows for the session user's groups. They check each row's
 * privileges in code and drop repeated meetings by ID, because one meeting can come back once per
 * matching security row or media link. The other methods either run prepared query fields with
 * positional parameters or build simple where and order clauses, then wrap each row in a domain
 * object. GetNextSectionChildSequence combines two counts and two maximum queries to produce the
 * next sequence number shared by a section's child sections and items.
 */
using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Meldanix.Data.Legacy;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;
using OrderType = Meldanix.Data.Legacy.OrderType;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
	internal partial class MinutesDataAccess : DataAccessBase
	{
		/// <summary>
		/// Returns a list of all meetings that match the Start and End Dates.
		/// </summary>
		public MeetingList GetMeetingList(string startDate, string endDate, bool includeReadOnlyMeetings,
										  bool onlyMarkedForAtgOrVotingClients = false)
		{
			var meetingList = new MeetingList();

			var dynamicQuery = new DynamicQuery();
			// The query starts from ammeeting, so the media, publish-state and security data all
			// hang off meeting rows, and security columns are selected in full so AgendaSecurity
			// can be built from each row.
			var select = Select
						.Columns(ammeeting.Columns.AMMEETINGNUM,
								 ammeeting.Columns.AMMEETINGNAME,
								 ammeeting.Columns.AMMEETINGTYPENUM,
								 ammeeting.Columns.AMMEETINGTIME,
								 ammeeting.Columns.AMMEETINGLOC,
								 ammeeting.Columns.AMMEETINGORGAN,
								 ammeeting.Columns.FLAGS,
								 mpmedia.Columns.MPMEDIAID,
								 mpmedia.Columns.MPMEDIANUM,
								 ammeetingtype.Columns.AMMEETINGTYPENAME,
								 mppublishstate.Columns.All,
								 amsecurity.Columns.All)
						.From<ammeeting>()
						.End;

			dynamicQuery.Add(select);

			// The inner join drops any meeting whose type number has no matching ammeetingtype
			// row.
			var inner_ammeetingtype = InnerJoin.With<ammeetingtype>()
											   .On.Column(ammeeting.Columns.AMMEETINGTYPENUM)
											   .Equals
											   .Column(ammeetingtype.Columns.AMMEETINGTYPENUM)
											   .End;
			dynamicQuery.Add(inner_ammeetingtype);

			// These left outer joins keep meetings that have no media link, with empty media and
			// publish state. A meeting with several links yields one row per link, and the loop
			// below removes the extra rows.
			var left_ammtgxpub = LeftOuterJoin.With<ammtgxmpmedia>()
											  .On.Column(ammtgxmpmedia.Columns.AMMEETINGNUM)
											  .Equals
											  .Column(ammeeting.Columns.AMMEETINGNUM)
											  .End;
			dynamicQuery.Add(left_ammtgxpub);

			var left_publishstate = LeftOuterJoin.With<mppublishstate>()
												 .On.Column(mppublishstate.Columns.MPMEDIANUM)
												 .Equals
												 .Column(ammtgxmpmedia.Columns.MPMEDIANUM)
												 .End;
			dynamicQuery.Add(left_publishstate);

			var left_media = LeftOuterJoin.With<mpmedia>()
										  .On.Column(mpmedia.Columns.MPMEDIANUM)
										  .Equals
										  .Column(ammtgxmpmedia.Columns.MPMEDIANUM)
										  .End;
			dynamicQuery.Add(left_media);

			// Inner Join on Meeting Type Security, then we'll test the
			// security.
			var inner_security = InnerJoin.With<amsecurity>()
										  .On.Column(ammeetingtype.Columns.AMMEETINGTYPENUM)
										  .Equals
										  .Column(amsecurity.Columns.AMMEETINGTYPENUM)
										  .End;
			// A meeting type can have several security rows, one per user group, so a meeting can
			// appear once per group row that survives the user-group filter below.
			dynamicQuery.Add(inner_security);

			// Start and End Dates
			if (!String.IsNullOrWhiteSpace(startDate))
			{
				// Both date bounds are inclusive and are compared as string constants against
				// AMMEETINGTIME. A null, empty or whitespace value skips that bound, so two blank
				// dates leave the list unbounded by time.
				dynamicQuery.Add(Where
								 .Column(ammeeting.Columns.AMMEETINGTIME)
								 .GreaterThanEquals
								 .ConstantValue(startDate)
								 .End,
								 Connector.And);
			}

			if (!String.IsNullOrWhiteSpace(endDate))
			{
				dynamicQuery.Add(Where
								 .Column(ammeeting.Columns.AMMEETINGTIME)
								 .LessThanEquals
								 .ConstantValue(endDate)
								 .End,
								 Connector.And);
			}


			// When the flag is set, only meetings whose ISAVAILABLEFORATG column equals 1 are
			// kept; by default the column is not checked.
			if (onlyMarkedForAtgOrVotingClients)
			{
				dynamicQuery.Add(Where
								 .Column(ammeeting.Columns.ISAVAILABLEFORATG)
								 .Equals
								 .ConstantValue(1)
								 .End,
								 Connector.And);
			}

			// Keeps only security rows for groups the session user belongs to, so a meeting type
			// with no row for any of those groups is excluded before privileges are examined.
			var userGrpIDs = _session.User.GetUserGroups().Convert(g => g.ID);
			dynamicQuery.Add(Where
							 .Column(amsecurity.Columns.USERGROUPNUM)
							 .In
							 .ConstantValues(new InClauseList(userGrpIDs))
							 .End,
							 Connector.And);

			// exec
			var queryResults = dynamicQuery.Compile().ExecuteList(NewDataOperation());
			// Each row pairs one meeting with one security row, and privileges are worked out from
			// that row alone. A meeting refused under one group's row can still be added through
			// another group's row later in the loop.
			foreach (var group in queryResults)
			{
				var permissions = group.GetDataObject<amsecurity>();
				var security = new AgendaSecurity(_session.DataSourceName, permissions);

				// With includeReadOnlyMeetings, read access is enough; without it, a meeting is
				// kept only when the row grants write or administrator access.
				if (includeReadOnlyMeetings)
				{
					if (security.Privileges.HasReadOrGreaterAccess())
					{
						var newMeeting = new Meeting(_session,
													 group.GetDataObject<ammeeting>(),
													 group.GetDataObject<ammeetingtype>(),
													 group.GetDataObject<mppublishstate>(),
													 group.GetDataObject<mpmedia>());

						// Matching on ID keeps the Meeting built from the first qualifying row.
						// Later rows for the same meeting, for example with another media link or
						// publish state, are dropped, so the media kept depends on the row order
						// returned.
						var result = meetingList.Find(m => (m.ID == newMeeting.ID));
						if (result == null)
							meetingList.Add(newMeeting);
					}
				}
				else
				{
					if (security.Privileges.HasWriteOrAdministratorAccess())
					{
						var newMeeting = new Meeting(_session,
													 group.GetDataObject<ammeeting>(),
													 group.GetDataObject<ammeetingtype>(),
													 group.GetDataObject<mppublishstate>(),
													 group.GetDataObject<mpmedia>());
						var result = meetingList.Find(m =>
													  (m.ID == newMeeting.ID));
						if (result == null)
							meetingList.Add(newMeeting);
					}
				}
			}

			return meetingList;
		}

		/// <summary>
		/// Returns a list of all meetings that match the given media identifiers.
		/// </summary>
		/// <param name="mediaIdentifiers">List of media identifiers, used to filter the meeting list returned.</param>
		/// <returns>A list of Meeting objects.</returns>
		public MeetingList GetMeetingListByMediaIdentifiers(List<string> mediaIdentifiers)
		{
			var meetingList = new MeetingList();

			var dynamicQuery = new DynamicQuery();
			// This query starts from mpmedia and uses only inner joins, so only meetings linked to
			// at least one media row can appear. Publish state is not selected, which is why the
			// Meeting below is built without it.
			var select = Select
						.Columns(ammeeting.Columns.AMMEETINGNUM,
								 ammeeting.Columns.AMMEETINGNAME,
								 ammeeting.Columns.AMMEETINGTYPENUM,
								 ammeeting.Columns.AMMEETINGTIME,
								 ammeeting.Columns.AMMEETINGLOC,
								 ammeeting.Columns.AMMEETINGORGAN,
								 ammeeting.Columns.FLAGS,
								 mpmedia.Columns.MPMEDIAID,
								 mpmedia.Columns.MPMEDIANUM,
								 ammtgxmpmedia.Columns.MPMEDIANUM,
								 ammtgxmpmedia.Columns.AMMEETINGNUM,
								 ammeetingtype.Columns.AMMEETINGTYPENAME,
								 amsecurity.Columns.All)
						.From<mpmedia>()
						.End;

			dynamicQuery.Add(select);

			var inner_ammtgxpub = InnerJoin.With<ammtgxmpmedia>()
											  .On.Column(ammtgxmpmedia.Columns.MPMEDIANUM)
											  .Equals
											  .Column(mpmedia.Columns.MPMEDIANUM)
											  .End;
			dynamicQuery.Add(inner_ammtgxpub);

			var inner_ammeeting = InnerJoin.With<ammeeting>()
										   .On.Column(ammeeting.Columns.AMMEETINGNUM)
										   .Equals
										   .Column(ammtgxmpmedia.Columns.AMMEETINGNUM)
										   .End;
			dynamicQuery.Add(inner_ammeeting);

			var inner_ammeetingtype = InnerJoin.With<ammeetingtype>()
											   .On.Column(ammeetingtype.Columns.AMMEETINGTYPENUM)
											   .Equals
											   .Column(ammeeting.Columns.AMMEETINGTYPENUM)
											   .End;
			dynamicQuery.Add(inner_ammeetingtype);

			// Inner Join on Meeting Type Security, then we'll test the
			// security.
			var inner_security = InnerJoin.With<amsecurity>()
										  .On.Column(ammeetingtype.Columns.AMMEETINGTYPENUM)
										  .Equals
										  .Column(amsecurity.Columns.AMMEETINGTYPENUM)
										  .End;
			dynamicQuery.Add(inner_security);

			// A null or empty list adds no identifier filter, so every linked meeting the user's
			// groups can reach is a candidate.
			if (mediaIdentifiers != null && mediaIdentifiers.Count > 0)
			{
				dynamicQuery.Add(Where
								 .Column(mpmedia.Columns.MPMEDIAID)
								 .In
								 .ConstantValues(new InClauseList(mediaIdentifiers))
								 .End,
								 Connector.And);
			}

			var userGrpIDs = _session.User.GetUserGroups().Convert(g => g.ID);
			dynamicQuery.Add(Where
							 .Column(amsecurity.Columns.USERGROUPNUM)
							 .In
							 .ConstantValues(new InClauseList(userGrpIDs))
							 .End,
							 Connector.And);

			// exec
			var queryResults = dynamicQuery.Compile().ExecuteList(NewDataOperation());
			foreach (var group in queryResults)
			{
				var permissions = group.GetDataObject<amsecurity>();
				var security = new AgendaSecurity(_session.DataSourceName, permissions);

				if (security.Privileges.HasWriteOrAdministratorAccess())
				{
					var meeting = new Meeting(_session,
											  group.GetDataObject<ammeeting>(),
											  group.GetDataObject<ammeetingtype>(),
											  group.GetDataObject<mpmedia>());
					// The first qualifying row per meeting ID wins, as in the date-range list.
					var result = meetingList.Find(m =>
												  (m.ID == meeting.ID));
					// Unlike the date-range list, this list never takes read-only meetings, and it
					// adds a meeting only when its media identifier is in the list passed in. A
					// null or empty list leaves the result unfiltered by identifier, matching the
					// query.
					if (result == null && (mediaIdentifiers == null || mediaIdentifiers.Count == 0 || mediaIdentifiers.Contains(meeting.MediaIdentifier)))
						meetingList.Add(meeting);
				}
			}

			return meetingList;
		}

		/// <summary>
		/// Returns every ammember row with no filter or ordering, reading only the six selected
		/// columns.
		/// </summary>
		public MeetingMemberList GetMemberList()
		{
			return Meldanix.Data.StaticQuery.Select.Columns(ammember.Columns.AMMEMBERNUM,
									  ammember.Columns.FIRSTNAME,
									  ammember.Columns.MIDDLENAME,
									  ammember.Columns.LASTNAME,
									  ammember.Columns.MEMBERTITLE,
									  ammember.Columns.USERNUM)
						 .From<ammember>()
						 .EndQuery
						 .ExecuteListAs<MeetingMemberList>(NewDataOperation());
		}

		/// <summary>
		/// Runs the prepared member query with the meeting ID as its only parameter, and joins each
		/// member row with its ammeetingxmember link row in one Member.
		/// </summary>
		public MeetingMemberList GetMemberList(long meetingID)
		{
			var memberList = new MeetingMemberList();

			var resultList = _memberListQuery.ExecuteList(NewDataOperation(), meetingID);

			foreach (var row in resultList)
			{
				var member = new Member(_session,
										row.GetDataObject<ammember>(),
										row.GetDataObject<ammeetingxmember>()
				);

				memberList.Add(member);
			}

			return memberList;
		}

		/// <summary>
		/// Runs the prepared speaker query for the meeting and wraps each amspeaker row in a
		/// Speaker, keeping the query's order.
		/// </summary>
		public AmspeakerList GetSpeakerList(long meetingID)
		{
			var speakerList = new AmspeakerList();

			var resultList = _speakerListQuery.ExecuteList(NewDataOperation(), meetingID);

			foreach (var row in resultList)
			{
				var speaker = new Speaker(_session,
										  row.GetDataObject<amspeaker>()
				);

				speakerList.Add(speaker);
			}

			return speakerList;
		}

		/// <summary>
		/// Counts outlines of the Minutes type for the meeting; any count above zero means one
		/// exists.
		/// </summary>
		public bool DoesMinutesOutlineExist(long meetingID)
		{
			var whereClause = new WhereClause();

			whereClause.Add(amagendaoutline.Columns.AMMEETINGNUM, meetingID, Connector.And);
			whereClause.Add(amagendaoutline.Columns.AMOUTLINETYPE, OutlineType.Minutes, Connector.And);

			return NewDataOperation().SelectCount<amagendaoutline>(whereClause) > 0;
		}

		/// <summary>
		/// Returns every outline of the meeting in ascending AGENDAOUTLINENUM order.
		/// </summary>
		public AgendaOutlineList GetAgendaOutlineList(long meetingID)
		{
			var whereClause = new WhereClause();
			whereClause.Add(amagendaoutline.Columns.AMMEETINGNUM, meetingID);

			var orderClause = new OrderClause();
			orderClause.Add(amagendaoutline.Columns.AGENDAOUTLINENUM, OrderType.Ascending);

			return NewDataOperation().SelectList<AgendaOutlineList>(whereClause, orderClause);
		}

		public AgendaSectionList GetOutlineSectionList(long meetingID, OutlineType outlineType)
		{
			// The outline type is passed as a long, and the third positional parameter is fixed at
			// 1L.
			var result = _queryOutlineSectionList.ExecuteList(NewDataOperation(), meetingID, (long)outlineType, 1L);

			var sectionList = new AgendaSectionList();

			foreach (var item in result)
			{
				sectionList.Add(new AgendaSection(item.GetDataObject<amagendasection>()));
			}

			return sectionList;
		}

		/// <summary>
		/// Wrapping the outline types in an InClauseList lets one query match several types at
		/// once. Each row becomes a single AgendaItem built from its item, meeting-link and
		/// item-type objects.
		/// </summary>
		private AgendaItemList GetAgendaItemListInternal(long meetingID, List<OutlineType> outlineTypes)
		{
			var inClauseList = new InClauseList(outlineTypes);
			var result = _queryAgendaItemList.ExecuteList(NewDataOperation(), meetingID, inClauseList);
			var currentAgendaItemList = new AgendaItemList();

			foreach (var items in result)
			{
				var agendaItem = new AgendaItem(items.GetDataObject<amagendaitem>(),
												items.GetDataObject<ammeetxagendaitem>(),
												items.GetDataObject<amagendaitemtype>());

				currentAgendaItemList.Add(agendaItem);
			}

			return currentAgendaItemList;
		}

		public AgendaItemList GetAgendaItemList(long meetingID, OutlineType outlineType)
		{
			return GetAgendaItemListInternal(meetingID, new List<OutlineType>() { outlineType });
		}

		/// <summary>
		/// Asks for items in both the Full and Public outline types in one query.
		/// </summary>
		public AgendaItemList GetAgendaItemListForBothViews(long meetingID)
		{
			return GetAgendaItemListInternal(meetingID, new List<OutlineType>() { OutlineType.Full, OutlineType.Public });
		}

		public AgendaItemList GetAgendaSectionChildren(long sectionId)
		{
			// The section ID is passed twice because the prepared query takes it as two separate
			// positional parameters.
			var result = _getAgendaSectionChildrenQuery.ExecuteList(NewDataOperation(), sectionId, sectionId);
			var currentAgendaItemList = new AgendaItemList();

			foreach (var items in result)
			{
				currentAgendaItemList.Add(new AgendaItem(items.GetDataObject<amagendaitem>(),
														 items.GetDataObject<ammeetxagendaitem>(),
														 items.GetDataObject<amagendaitemtype>()
				)
				);
			}

			return currentAgendaItemList;
		}

		public AgendaSection GetAgendaSectionByID(long sectionID)
		{
			var whereClause = new WhereClause();
			whereClause.Add(amagendasection.Columns.AGENDASECTIONNUM, sectionID);
			return NewDataOperation().Select<AgendaSection>(whereClause);
		}

		public bool AgendaSectionRollCallExists(long agendaItemId)
		{
			// Returns false both when no row comes back and when the row has no amrollcall object.
			var result = _getAgendaItemRollCallQuery.Execute(NewDataOperation(), agendaItemId);
			return result?.GetDataObject<amrollcall>() != null;
		}

		public AgendaSection GetSectionByHiddenItemId(long hiddenItemId)
		{
			// Builds the section from the single row returned for the hidden item ID.
			var result = _getSectionByHiddenItemId.Execute(NewDataOperation(), hiddenItemId);

			return new AgendaSection(result.GetDataObject<amagendasection>());
		}

		public SectionTextList GetSectionTextListBySectionID(long sectionID)
		{
			// The typed ExecuteList yields amsectiontext objects directly, and each is wrapped in
			// a SectionText in the order returned.
			var queryResults = _sectionTextListBySectionIDQuery.ExecuteList<amsectiontext>(
				NewDataOperation(),
				sectionID);

			var textList = new SectionTextList();
			foreach (var item in queryResults)
			{
				textList.Add(new SectionText(item));
			}

			return textList;
		}

		public SectionTextList GetSectionTextListByOutlineID(long outlineID)
		{
			// Each text row is paired with its amagendatexttype row so the SectionText carries its
			// type.
			var queryResults = _sectionTextListByOutlineIDQuery.ExecuteList(NewDataOperation(), outlineID);
			var textList = new SectionTextList();
			foreach (var result in queryResults)
			{
				var textItem = new SectionText(result.GetDataObject<amsectiontext>(), result.GetDataObject<amagendatexttype>());
				textList.Add(textItem);
			}

			return textList;
		}

		/// <summary>
		/// Counts only direct child sections, matched by PARENTSECNUM.
		/// </summary>
		private long GetCountOfChildSections(long sectionId)
		{
			var whereClause = new WhereClause();
			whereClause.Add(amagendasection.Columns.PARENTSECNUM, sectionId);
			return NewDataOperation().SelectCount<amagendasection>(whereClause);
		}

		private long GetCountOfChildItems(long sectionId)
		{
			var result = _getChildItemCountQuery.Execute(NewDataOperation(), sectionId);

			// A missing result row counts as zero child items.
			return result?.GetSqlCount(ammeetxagendaitem.Columns.AGENDAITEMNUM) ?? 0;
		}

		/// <summary>
		/// -1 marks "no children of this kind". Example: child sections with a highest SEQNUM of 3
		/// and items with a highest of 5 return 6. A section with no children returns 0, so its
		/// first child gets sequence 0.
		/// </summary>
		public long GetNextSectionChildSequence(long sectionId)
		{
			var nextSequenceNumberToReturn = 0L;
			var sectionSequenceNumber = -1L;
			var itemSequenceNumber = -1L;

			// The count check skips the maximum query when the section has no child sections, so
			// its -1 stays in place.
			if (GetCountOfChildSections(sectionId) > 0)
			{
				var resultSection = _getNextChildSectionSequenceQuery.Execute(NewDataOperation(), sectionId);
				if (resultSection != null)
				{
					sectionSequenceNumber = Convert.ToInt64(resultSection.GetSqlMax(amagendasection.Columns.SEQNUM));
				}
			}

			// Child items are checked the same way, so sections and items share one sequence
			// range.
			if (GetCountOfChildItems(sectionId) > 0)
			{
				var resultItem = _getNextChildItemSequenceQuery.Execute(NewDataOperation(), sectionId);
				if (resultItem != null)
				{
					itemSequenceNumber = Convert.ToInt64(resultItem.GetSqlMax(ammeetxagendaitem.Columns.SEQNUM));
				}
			}

			if (sectionSequenceNumber > -1 || itemSequenceNumber > -1)
			{
				// The larger of the two maximums is used, then raised by one. A single existing
				// child with SEQNUM 0 still returns 1, because 0 passes the greater-than -1 test.
				nextSequenceNumberToReturn = sectionSequenceNumber > itemSequenceNumber ? sectionSequenceNumber : itemSequenceNumber;
				nextSequenceNumberToReturn++;
			}

			return nextSequenceNumberToReturn;
		}

		/// <summary>
		/// Looks up a single outline by AGENDAOUTLINENUM.
		/// </summary>
		public AgendaOutline GetAgendaOutlineByID(long outlineID)
		{
			var whereClause = new WhereClause();
			whereClause.Add(amagendaoutline.Columns.AGENDAOUTLINENUM, outlineID);

			return NewDataOperation().Select<AgendaOutline>(whereClause);
		}

		/// <summary>
		/// Looks up a single agenda item by AGENDAITEMNUM, without its meeting-link or item-type
		/// data.
		/// </summary>
		public AgendaItem GetAgendaItemByID(long itemID)
		{
			var whereClause = new WhereClause();
			whereClause.Add(amagendaitem.Columns.AGENDAITEMNUM, itemID);
			return NewDataOperation().Select<AgendaItem>(whereClause);
		}

		/// <summary>
		/// Wraps each amagendatext row for the item in an AgendaText, keeping the order the
		/// prepared query returns.
		/// </summary>
		public AgendaTextList GetAgendaTextListByItemID(long itemID)
		{
			var queryResults = _agendaTextListByItemIDQuery.ExecuteList<amagendatext>(
				NewDataOperation(),
				itemID);

			var textList = new AgendaTextList();
			foreach (var item in queryResults)
			{
				textList.Add(new AgendaText(item));
			}
			return textList;
		}
	}
}
