/*
 * Reads agenda text, motions, votes, minutes, roles and lookup tables for meeting minutes through
 * a fluent query builder, and turns each returned row into a domain object. The meeting-scoped
 * methods share one pattern. They join from their source table through the meeting/agenda-item
 * link, the agenda section and the agenda outline so they can filter on both the meeting number
 * and the outline type. Their two value placeholders bind, in order, to meetingID and then
 * outlineType. Each call runs on a fresh operation from NewDataOperation. The mapping loops build
 * a new list and add one object per row, so a query with no rows returns an empty list rather than
 * null.
 */
using System;
using System.Collections.Generic;
using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
	internal partial class MinutesDataAccess : DataAccessBase
	{
		/// <summary>
		/// Runs the query held in the static field _agendaTextListByOutlineIDQuery with the outline
		/// ID as its only parameter. Each returned aggregate row holds both an agenda text record
		/// and its text type record.
		/// </summary>
		public AgendaTextList GetAgendaTextListByOutlineID(long outlineID)
		{
			IEnumerable<AggregateDataObject> enumerable = MinutesDataAccess._agendaTextListByOutlineIDQuery.ExecuteList(base.NewDataOperation(), new object[] { outlineID });
			AgendaTextList agendaTextList = new AgendaTextList();
			foreach (AggregateDataObject aggregateDataObject in enumerable)
			{
				// GetDataObject<T> pulls out the part of the joined row that belongs to table T.
				// The text and its type are paired row by row.
				agendaTextList.Add(new AgendaText(aggregateDataObject.GetDataObject<amagendatext>(null), aggregateDataObject.GetDataObject<amagendatexttype>(null)));
			}
			return agendaTextList;
		}

		/// <summary>
		/// Reads only the number and description columns of the motion result types, sorted
		/// alphabetically by description. The builder maps the rows straight into the list type
		/// through ExecuteListAs.
		/// </summary>
		public MotionResultTypeList GetMotionResultTypeList()
		{
			return Select.Columns(new DatabaseColumn[]
			{
				ammotionrslttype.Columns.AMMTNRSLTTYPENUM,
				ammotionrslttype.Columns.AMMTNRSLTDESCRIPTION
			}).From<ammotionrslttype>(null).OrderAscendingBy.Column(ammotionrslttype.Columns.AMMTNRSLTDESCRIPTION)
			.EndQuery.ExecuteListAs<MotionResultTypeList>(base.NewDataOperation(), Array.Empty<object>());
		}

		/// <summary>
		/// Motion query without event-order or result-type data. Rows are ordered by agenda item
		/// number and then by motion number, so motion 7 on item 3 comes before motion 2 on item 4.
		/// </summary>
		public MinutesMotionsList GetLegacyMeetingMotionsList(long meetingID, OutlineType outlineType)
		{
			// These are inner joins, so a motion appears only if its agenda item is linked to a
			// meeting and sits in a section whose outline matches the requested type.
			IEnumerable<AggregateDataObject> enumerable = Select.Columns(new DatabaseColumn[]
			{
				ammotion.Columns.AGENDAITEMNUM,
				ammotion.Columns.MOTIONNUM,
				ammotion.Columns.MOTIONTYPENUM,
				ammotion.Columns.AMRESULTS,
				ammotion.Columns.AMNOTES,
				ammotion.Columns.AMVOTETYPE,
				ammotion.Columns.AMMOVEDBY,
				ammotion.Columns.AMSECONDEDBY,
				ammotiontype.Columns.All
			}).From<ammotion>(null).InnerJoin<ammeetxagendaitem>(null).On.Column(ammotion.Columns.AGENDAITEMNUM)
				.Equals.Column(ammeetxagendaitem.Columns.AGENDAITEMNUM)
				.InnerJoin<ammotiontype>(null)
				.On.Column(ammotion.Columns.MOTIONTYPENUM)
				.Equals.Column(ammotiontype.Columns.MOTIONTYPENUM)
				.InnerJoin<amagendasection>(null)
				.On.Column(ammeetxagendaitem.Columns.AGENDASECTIONNUM)
				.Equals.Column(amagendasection.Columns.AGENDASECTIONNUM)
				.InnerJoin<amagendaoutline>(null)
				.On.Column(amagendasection.Columns.AGENDAOUTLINENUM)
				.Equals.Column(amagendaoutline.Columns.AGENDAOUTLINENUM)
				.Where.Column(ammeetxagendaitem.Columns.AMMEETINGNUM)
				.Equals.Value
				.And.Column(amagendaoutline.Columns.AMOUTLINETYPE)
				.Equals.Value
				.OrderAscendingBy.Column(ammeetxagendaitem.Columns.AGENDAITEMNUM)
				.OrderAscendingBy.Column(ammotion.Columns.MOTIONNUM)
				.EndQuery.ExecuteList(base.NewDataOperation(), new object[] { meetingID, outlineType });
			MinutesMotionsList legacyMotionsList = new MinutesMotionsList();
			foreach (AggregateDataObject aggregateDataObject in enumerable)
			{
				// This form reads neither the event order nor the result type, so both are passed
				// to MinutesMotion as null.
				legacyMotionsList.Add(new MinutesMotion(aggregateDataObject.GetDataObject<ammotion>(null), aggregateDataObject.GetDataObject<ammotiontype>(null), null, null));
			}
			return legacyMotionsList;
		}

		/// <summary>
		/// Extended motion query that adds series, result type, event order and event time. It
		/// joins event order with an inner join, so a motion with no matching event-order row is
		/// dropped. It joins result type with a left outer join, so motions with no result type are
		/// kept. Within one agenda item, motions come out in event sequence number order rather
		/// than motion number order.
		/// </summary>
		public MinutesMotionsList GetMeetingMotionsList(long meetingID, OutlineType outlineType)
		{
			IEnumerable<AggregateDataObject> enumerable = Select.Columns(new DatabaseColumn[]
			{
				ammotion.Columns.AGENDAITEMNUM,
				ammotion.Columns.MOTIONNUM,
				ammotion.Columns.MOTIONTYPENUM,
				ammotion.Columns.AMRESULTS,
				ammotion.Columns.AMNOTES,
				ammotion.Columns.AMVOTETYPE,
				ammotion.Columns.AMMOVEDBY,
				ammotion.Columns.AMSECONDEDBY,
				ammotion.Columns.AMMOTIONSERIESNUM,
				ammotion.Columns.AMMTNRSLTTYPENUM,
				ammotion.Columns.AMAIEVENTORDERNUM,
				ammotion.Columns.AMEVENTTIME,
				ammotiontype.Columns.All,
				amaieventorder.Columns.All,
				ammotionrslttype.Columns.All
			}).From<ammotion>(null).InnerJoin<ammeetxagendaitem>(null).On.Column(ammotion.Columns.AGENDAITEMNUM)
				.Equals.Column(ammeetxagendaitem.Columns.AGENDAITEMNUM)
				.InnerJoin<amaieventorder>(null)
				.On.Column(ammotion.Columns.AMAIEVENTORDERNUM)
				.Equals.Column(amaieventorder.Columns.AMAIEVENTORDERNUM)
				.InnerJoin<ammotiontype>(null)
				.On.Column(ammotion.Columns.MOTIONTYPENUM)
				.Equals.Column(ammotiontype.Columns.MOTIONTYPENUM)
				.LeftOuterJoin<ammotionrslttype>(null)
				.On.Column(ammotion.Columns.AMMTNRSLTTYPENUM)
				.Equals.Column(ammotionrslttype.Columns.AMMTNRSLTTYPENUM)
				.InnerJoin<amagendasection>(null)
				.On.Column(ammeetxagendaitem.Columns.AGENDASECTIONNUM)
				.Equals.Column(amagendasection.Columns.AGENDASECTIONNUM)
				.InnerJoin<amagendaoutline>(null)
				.On.Column(amagendasection.Columns.AGENDAOUTLINENUM)
				.Equals.Column(amagendaoutline.Columns.AGENDAOUTLINENUM)
				.Where.Column(ammeetxagendaitem.Columns.AMMEETINGNUM)
				.Equals.Value
				.And.Column(amagendaoutline.Columns.AMOUTLINETYPE)
				.Equals.Value
				.OrderAscendingBy.Column(ammeetxagendaitem.Columns.AGENDAITEMNUM)
				.OrderAscendingBy.Column(amaieventorder.Columns.SEQNUM)
				.EndQuery.ExecuteList(base.NewDataOperation(), new object[] { meetingID, outlineType });
			MinutesMotionsList minutesMotionsList = new MinutesMotionsList();
			foreach (AggregateDataObject aggregateDataObject in enumerable)
			{
				// Because result type comes from the left outer join, the result-type part of a
				// row may have no matching stored type.
				minutesMotionsList.Add(new MinutesMotion(aggregateDataObject.GetDataObject<ammotion>(null), aggregateDataObject.GetDataObject<ammotiontype>(null), aggregateDataObject.GetDataObject<amaieventorder>(null), aggregateDataObject.GetDataObject<ammotionrslttype>(null)));
			}
			return minutesMotionsList;
		}

		/// <summary>
		/// Finds the meeting for each vote through its event-order row's agenda item, not through
		/// the motion table. Inner joins therefore drop votes that have no event order.
		/// </summary>
		public MinutesMotionVoteList GetMeetingMotionVoteList(long meetingID, OutlineType outlineType)
		{
			// Sorting by agenda item and then by SEQNUM matches the motion and minute queries
			// here. Records from all three can then be lined up in the same event sequence.
			IEnumerable<AggregateDataObject> enumerable = Select.Columns(new DatabaseColumn[]
			{
				ammotionvote.Columns.AMMOTIONNUM,
				ammotionvote.Columns.AMAIEVENTORDERNUM,
				ammotionvote.Columns.AMEVENTTIME,
				amaieventorder.Columns.All
			}).From<ammotionvote>(null).InnerJoin<amaieventorder>(null).On.Column(ammotionvote.Columns.AMAIEVENTORDERNUM)
				.Equals.Column(amaieventorder.Columns.AMAIEVENTORDERNUM)
				.InnerJoin<ammeetxagendaitem>(null)
				.On.Column(amaieventorder.Columns.AGENDAITEMNUM)
				.Equals.Column(ammeetxagendaitem.Columns.AGENDAITEMNUM)
				.InnerJoin<amagendasection>(null)
				.On.Column(ammeetxagendaitem.Columns.AGENDASECTIONNUM)
				.Equals.Column(amagendasection.Columns.AGENDASECTIONNUM)
				.InnerJoin<amagendaoutline>(null)
				.On.Column(amagendasection.Columns.AGENDAOUTLINENUM)
				.Equals.Column(amagendaoutline.Columns.AGENDAOUTLINENUM)
				.Where.Column(ammeetxagendaitem.Columns.AMMEETINGNUM)
				.Equals.Value
				.And.Column(amagendaoutline.Columns.AMOUTLINETYPE)
				.Equals.Value
				.OrderAscendingBy.Column(ammeetxagendaitem.Columns.AGENDAITEMNUM)
				.OrderAscendingBy.Column(amaieventorder.Columns.SEQNUM)
				.EndQuery.ExecuteList(base.NewDataOperation(), new object[] { meetingID, outlineType });
			MinutesMotionVoteList minutesMotionVoteList = new MinutesMotionVoteList();
			foreach (AggregateDataObject aggregateDataObject in enumerable)
			{
				// Each vote object is built from the vote record and the event-order record it was
				// joined to.
				minutesMotionVoteList.Add(new MinutesMotionVote(aggregateDataObject.GetDataObject<ammotionvote>(null), aggregateDataObject.GetDataObject<amaieventorder>(null)));
			}
			return minutesMotionVoteList;
		}

		/// <summary>
		/// Reads minute entries for a meeting and outline type. Each entry is paired with its
		/// event-order row. The inner join drops minutes whose event-order number matches no row.
		/// </summary>
		public MinuteList GetMeetingMinuteList(long meetingID, OutlineType outlineType)
		{
			IEnumerable<AggregateDataObject> enumerable = Select.Columns(new DatabaseColumn[]
			{
				amminute.Columns.AMMINUTENUM,
				amminute.Columns.AGENDAITEMNUM,
				amminute.Columns.AMMINUTE,
				amminute.Columns.AMEVENTTIME,
				amminute.Columns.AMMINUTETYPE,
				amminute.Columns.FLAGS,
				amaieventorder.Columns.All
			}).From<amminute>(null).InnerJoin<ammeetxagendaitem>(null).On.Column(amminute.Columns.AGENDAITEMNUM)
				.Equals.Column(ammeetxagendaitem.Columns.AGENDAITEMNUM)
				.InnerJoin<amaieventorder>(null)
				.On.Column(amminute.Columns.AMAIEVENTORDERNUM)
				.Equals.Column(amaieventorder.Columns.AMAIEVENTORDERNUM)
				.InnerJoin<amagendasection>(null)
				.On.Column(ammeetxagendaitem.Columns.AGENDASECTIONNUM)
				.Equals.Column(amagendasection.Columns.AGENDASECTIONNUM)
				.InnerJoin<amagendaoutline>(null)
				.On.Column(amagendasection.Columns.AGENDAOUTLINENUM)
				.Equals.Column(amagendaoutline.Columns.AGENDAOUTLINENUM)
				.Where.Column(ammeetxagendaitem.Columns.AMMEETINGNUM)
				.Equals.Value
				.And.Column(amagendaoutline.Columns.AMOUTLINETYPE)
				.Equals.Value
				.OrderAscendingBy.Column(ammeetxagendaitem.Columns.AGENDAITEMNUM)
				.OrderAscendingBy.Column(amaieventorder.Columns.SEQNUM)
				.EndQuery.ExecuteList(base.NewDataOperation(), new object[] { meetingID, outlineType });
			MinuteList minuteList = new MinuteList();
			foreach (AggregateDataObject aggregateDataObject in enumerable)
			{
				// Ordering follows agenda item and then event sequence number, the same as the
				// motions and motion votes.
				minuteList.Add(new Minute(aggregateDataObject.GetDataObject<amminute>(null), aggregateDataObject.GetDataObject<amaieventorder>(null)));
			}
			return minuteList;
		}

		/// <summary>
		/// Reads all roles sorted by name, including their FLAGS column. No filter is applied, so
		/// every row in the role table is returned.
		/// </summary>
		public RoleList GetRoleList()
		{
			return Select.Columns(new DatabaseColumn[]
			{
				amorganrole.Columns.AMROLENUM,
				amorganrole.Columns.AMROLENAME,
				amorganrole.Columns.FLAGS
			}).From<amorganrole>(null).OrderAscendingBy.Column(amorganrole.Columns.AMROLENAME)
			.EndQuery.ExecuteListAs<RoleList>(base.NewDataOperation(), Array.Empty<object>());
		}

		/// <summary>
		/// Reads all attendance status types sorted by description, with the number, status and
		/// description columns.
		/// </summary>
		public AttendanceStatusTypeList GetAttendanceStatusTypeList()
		{
			return Select.Columns(new DatabaseColumn[]
			{
				amattendtype.Columns.AMATTENDTYPENUM,
				amattendtype.Columns.AMATTENDSTATUS,
				amattendtype.Columns.AMATTENDDESCRIPTION
			}).From<amattendtype>(null).OrderAscendingBy.Column(amattendtype.Columns.AMATTENDDESCRIPTION)
			.EndQuery.ExecuteListAs<AttendanceStatusTypeList>(base.NewDataOperation(), Array.Empty<object>());
		}

		/// <summary>
		/// Reads the individual vote records for the motions of a meeting. The motion table is
		/// joined only to reach the agenda item and is not selected. The query uses SELECT DISTINCT
		/// to collapse any duplicate vote and type rows the joins produce. The left outer join
		/// keeps votes that have no vote type.
		/// </summary>
		public MinutesVoteList GetMeetingVotesList(long meetingID, OutlineType outlineType)
		{
			// There is no ORDER BY here, so the order of the returned votes depends on the
			// database.
			IEnumerable<AggregateDataObject> enumerable = Select.Distinct.Columns(new DatabaseColumn[]
			{
				amvote.Columns.All,
				amvotetype.Columns.All
			}).From<amvote>(null).LeftOuterJoin<amvotetype>(null).On.Column(amvote.Columns.AMVOTETYPENUM)
				.Equals.Column(amvotetype.Columns.AMVOTETYPENUM)
				.InnerJoin<ammotion>(null)
				.On.Column(amvote.Columns.MOTIONNUM)
				.Equals.Column(ammotion.Columns.MOTIONNUM)
				.InnerJoin<ammeetxagendaitem>(null)
				.On.Column(ammotion.Columns.AGENDAITEMNUM)
				.Equals.Column(ammeetxagendaitem.Columns.AGENDAITEMNUM)
				.InnerJoin<amagendasection>(null)
				.On.Column(ammeetxagendaitem.Columns.AGENDASECTIONNUM)
				.Equals.Column(amagendasection.Columns.AGENDASECTIONNUM)
				.InnerJoin<amagendaoutline>(null)
				.On.Column(amagendasection.Columns.AGENDAOUTLINENUM)
				.Equals.Column(amagendaoutline.Columns.AGENDAOUTLINENUM)
				.Where.Column(ammeetxagendaitem.Columns.AMMEETINGNUM)
				.Equals.Value
				.And.Column(amagendaoutline.Columns.AMOUTLINETYPE)
				.Equals.Value
				.EndQuery.ExecuteList(base.NewDataOperation(), new object[] { meetingID, outlineType });
			MinutesVoteList minutesVoteList = new MinutesVoteList();
			foreach (AggregateDataObject aggregateDataObject in enumerable)
			{
				// A vote without a type still yields a MinutesVote. Its type part comes from the
				// unmatched side of the outer join.
				minutesVoteList.Add(new MinutesVote(aggregateDataObject.GetDataObject<amvote>(null), aggregateDataObject.GetDataObject<amvotetype>(null)));
			}
			return minutesVoteList;
		}
	}
}
