/*
 * Declares the data-access state for agenda and minutes records and filters meetings by the
 * current user's security. The state is a session, a large set of static query and modifier-query
 * fields, and one instance query that pairs meeting types with motion types. FilterMeetingsForUser
 * builds a dynamic query that joins meetings to their meeting type and to that type's security
 * rows. It limits the rows to the session user's groups and the requested meeting numbers, then
 * keeps each meeting whose security row grants enough privilege. Only the constructor that takes a
 * Session sets the session, and the filter reads it, so the filter needs an instance built that
 * way.
 */
using Meldanix;
using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Core.Applications.AgendaMinutes;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using FenteLor;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Join = Meldanix.Data.DynamicQuery.Join;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    internal partial class MinutesDataAccess : DataAccessBase
    {
        /// <summary>
        /// Set only by the Session constructor. It stays null when the instance is built from a
        /// data source name, so any member that reads it, such as FilterMeetingsForUser, needs an
        /// instance created with a Session.
        /// </summary>
        private readonly Session _session;
        #region Static constants

        /// <summary>
        /// Constant indicating that the item is a section.
        /// </summary>
        private const long ISASECTION = 1;

        /// <summary>
        /// Standard query for returning member lists.
        /// </summary>
        private static IQuery _memberListQuery;

        /// <summary>
        /// Standard query for returning speaker lists.
        /// </summary>
        private static IQuery _speakerListQuery;

        /// <summary>
        /// Standard query for returning outline Sections.
        /// </summary>
        private static IQuery _queryOutlineSectionList;

        /// <summary>
        /// Standard query for returning outline AmAgendaItems.
        /// </summary>
        private static IQuery _queryAgendaItemList;

        /// <summary>
        /// Standard query for returning a list of agenda sections in parent sequence order.
        /// </summary>
        private static IQuery _getAgendaSectionChildrenQuery;

        /// <summary>
        /// Standard query for returning the roll call for an item.
        /// </summary>
        private static IQuery _getAgendaItemRollCallQuery;

        /// <summary>
        /// Standard query for returning the AmAgendaSection based on the HiddenItemId.
        /// </summary>
        private static IQuery _getSectionByHiddenItemId;

        /// <summary>
        /// Standard query for returning the AmSectionText based on the SectionId.
        /// </summary>
        private static IQuery _sectionTextListBySectionIDQuery;

        /// <summary>
        /// Standard query for returning the AmSectionText based on the OutlineId.
        /// </summary>
        private static IQuery _sectionTextListByOutlineIDQuery;

        /// <summary>
        /// Static query for returning the count of child items.
        /// </summary>
        private static IQuery _getChildItemCountQuery;

        /// <summary>
        /// Static query for returning the next child section sequence.
        /// </summary>
        private static IQuery _getNextChildSectionSequenceQuery;

        /// <summary>
        /// Static query for returning the next child item sequence.
        /// </summary>
        private static IQuery _getNextChildItemSequenceQuery;

        /// <summary>
        /// Standard query for returning the AmItemText based on the ItemId.
        /// </summary>
        private static IQuery _agendaTextListByItemIDQuery;

        /// <summary>
        /// Standard query for returning the AmItemText based on the OutlineId.
        /// </summary>
        private static IQuery _agendaTextListByOutlineIDQuery;

        /// <summary>
        /// Standard query for returning roll calls.
        /// </summary>
        private static IQuery _rollCallQuery;

        /// <summary>
        /// Standard query for returning item sponsors.
        /// </summary>
        private static IQuery _itemSponsorsQuery;

        /// <summary>
        /// Standard query for returning item speakers.
        /// </summary>
        private static IQuery _itemSpeakersQuery;

        /// <summary>
        /// Unlike most queries here, this one is an instance field, so it is built once for each
        /// MinutesDataAccess. It returns every column of both the meeting type and the motion type,
        /// linked through the ammtgtypexmotiontype cross table on meeting type number and motion
        /// type number. Both joins are inner joins, so a meeting type with no linked motion type
        /// yields no row. A type linked to three motion types yields three rows.
        /// </summary>
        private IQuery _meetingTypesWithMotionTypesQuery =
            Meldanix.Data.StaticQuery.Select.Columns(ammeetingtype.Columns.All, ammotiontype.Columns.All)
            .From<ammeetingtype>()
            .InnerJoin<ammtgtypexmotiontype>()
            .On.Column(ammeetingtype.Columns.AMMEETINGTYPENUM)
            .Equals.Column(ammtgtypexmotiontype.Columns.AMMEETINGTYPENUM)
            .InnerJoin<ammotiontype>()
            .On.Column(ammotiontype.Columns.MOTIONTYPENUM)
            .Equals.Column(ammtgtypexmotiontype.Columns.MOTIONTYPENUM)
            .EndQuery;

        private static IQuery _minutesHistoryQuery;

        private static IQuery _documentGenerationTemplateQuery;

        private static IQuery _documentGenerationTemplateListQuery;

        private static IQuery _itemDocumenttListByOutlineIDQuery;

        private static IQuery _agendaItemTypeQuery;

        private static IQuery _agendaItemFormLinksByOutlineIDQuery;

        private static IQuery _futureMeetingListByOrganizationIDQuery;

        private static IQuery _futureMeetingMemberListForMemberQuery;

        private static IQuery _queryMinitesOutlineItemsList;

        private static IQuery _meetingXMemberListQuery;

        /// <summary>
        /// Static and readonly, so the language lets only a static field initializer or the static
        /// constructor assign it. After type initialization it keeps the same query object for
        /// every instance.
        /// </summary>
        private static readonly IQuery _mediaLinkLookup;

        private static IQuery _meetingFieldToKeywordTypeQuery;

        private static IQuery _itemDocumentMaxSequenceNumberByItemIDQuery;

        private static IQuery _itemDocumentExistsQuery;

        private static IQuery _getMotionById;

        private static IModifierQuery<amagendasection> _updateSectionParentAndSequenceQuery;

        private static IModifierQuery<amagendasection> _updateSectionSequenceQuery;

        private static IModifierQuery<ammeetxagendaitem> _updateSectionHiddenItemSequenceQuery;

        private static IModifierQuery<amagendaitem> _updateAgendaItemQuery;

        private static IModifierQuery<amagendaitem> _deleteAgendaItemQuery;

        private static IModifierQuery<amminute> _deleteMinutes;

        private static IModifierQuery<amaisponsor> _deleteSponsors;

        private static IModifierQuery<amaieventorder> _deleteItemEventOrderQuery;

        private static IModifierQuery<ammeetxagendaitem> _updateAgendaItemSequenceQuery;

        private static IModifierQuery<amagendaitem> _updateAgendaItemTargetMeetingQuery;

        private static IModifierQuery<amagendaitem> _updateAgendaItemEventPointQuery;
        private static IModifierQuery<amagendaitem> _updateAgendaItemEventTimeQuery;

        private static IModifierQuery<ammeetxagendaitem> _updateItemParentQuery;

        private static IModifierQuery<ammeetxagendaitem> _updateItemSequenceQuery;

        private static IModifierQuery<amagendaitemxid> _updateItemAttachmentSequenceQuery;

        private static IModifierQuery<amagendaitem> _updateItemToSectionQuery;

        private static IModifierQuery<amagendasection> _updateSectionNumberAndTitleQuery;

        private static IModifierQuery<amagendaitem> _updateItemNumberAndTitleQuery;

        private static IModifierQuery<ammember> _updateMemberQuery;

        private static IModifierQuery<ammember> _deleteMemberQuery;

        private static IModifierQuery<ammeetingxmember> _updateMeetingXMemberQuery;

        private static IModifierQuery<ammeetingxmember> _updateMeetingXMemberRole;

        private static IModifierQuery<ammeetingxmember> _updateMeetingXMemberSequence;

        private static IModifierQuery<ammeetingxmember> _updateMeetingXMemberStatus;

        private static IModifierQuery<ammeetingxmember> _updateMeetXMemberFutureQuery;

        private static IModifierQuery<ammeetingxmember> _deleteMeetingXMembersQuery;

        private static IModifierQuery<ammeetingxmember> _deleteMeetingXMemberQuery;

        private static IModifierQuery<amspeaker> _updateSpeakerQuery;

        private static IModifierQuery<amspeaker> _deleteSpeakerQuery;

        private static IModifierQuery<ammeetxspeaker> _updateMeetingXSpeakerQuery;

        private static IModifierQuery<ammeetxspeaker> _deleteMeetingXSpeakerQuery;

        private static IModifierQuery<amaispeaker> _updateItemSpeakerQuery;

        private static IModifierQuery<amaispeaker> _updateItemSpeakerInfoQuery;

        private static IModifierQuery<amaispeaker> _updateItemSpeakerPositionQuery;

        private static IModifierQuery<amaispeaker> _updateItemSpeakerTimeQuery;

        private static IModifierQuery<amaispeaker> _updateItemSpeakerNotesQuery;

        private static IModifierQuery<amaispeaker> _updateItemSpeakerFlagsQuery;

        private static IModifierQuery<amaispeaker> _updateItemSpeakerFlagsAndSequenceQuery;

        private static IModifierQuery<amaispeaker> _updateItemSpeakerOnMemberStartQuery;

        private static IModifierQuery<amaispeaker> _updateItemSpeakerOnMemberStopQuery;

        private static IModifierQuery<amaispeaker> _deleteItemSpeakerQuery;

        private static IModifierQuery<amaispeaker> _deleteItemSpeakersByItemIdQuery;

        private static IModifierQuery<amaieventorder> _updateEventOrderQuery;

        private static IModifierQuery<amaieventorder> _deleteEventOrderQuery;

        private static IModifierQuery<amrollcall> _updateRollCallQuery;
        private static IModifierQuery<amrollcall> _updateRollCallEventTimeQuery;

        private static IQuery _getEventOrderIdForRollCall;

        private static IModifierQuery<amaieventorder> _updateRollCallSequenceQuery;

        private static IQuery _getEventOrderIdFromRollCall;

        /// <summary>
        /// Unlike the neighbouring query fields, this one is public, so any code that can reach the
        /// class can read or reassign it. Because it is static, it is shared by all instances.
        /// </summary>
        public static IModifierQuery<amaieventorder> _deleteEventOrderByRollCall;

        private static IModifierQuery<amrollcall> _deleteRollCallQuery;

        private static IModifierQuery<amrollcallitem> _deleteRollCallItemsQuery;

        private static IModifierQuery<amrollcallitem> _updateRollCallItemQuery;

        private static IModifierQuery<amrollcallitem> _deleteRollCallItemQuery;

        private static IModifierQuery<amattendtype> _deleteAttendanceTypeQuery;

        private static IModifierQuery<amorganxmember> _updateMemberXOrganizationQuery;

        private static IModifierQuery<ammeetingxmember> _deleteOrganizationXMemberQuery;

        private static IModifierQuery<amaisponsor> _deleteItemSponsorQuery;

        private static IModifierQuery<ammotion> _updateMotionQuery;
        private static IModifierQuery<ammotion> _updateMotionEventTimeQuery;

        private static IModifierQuery<ammotion> _updateMotionTypeAndTextQuery;

        private static IModifierQuery<ammotion> _updateMotionParentQuery;

        private static IQuery _getEventOrderIdForMotion;

        private static IModifierQuery<amaieventorder> _updateMotionEventOrderQuery;

        private static IModifierQuery<amaieventorder> _updateMotionSequenceQuery;

        private static IModifierQuery<ammotion> _setMoverOnMotionQuery;

        private static IModifierQuery<ammotion> _clearMoverAndSeconderOnMotion;

        private static IModifierQuery<ammotion> _setSeconderOnMotionQuery;

        private static IModifierQuery<ammotion> _clearSeconderOnMotion;

        private static IQuery _getMotionEventOrderIdsQuery;

        private static IQuery _getMotionVoteEventOrderIdsQuery;

        private static IModifierQuery<ammotion> _deleteMotionQuery;

        private static IModifierQuery<amvote> _deleteMotionVotesQuery;

        private static IModifierQuery<amaieventorder> _deleteMotionEventOrderQuery;

        private static IQuery _getMotionSeriesNumQuery;

        private static IQuery _getRemainingMotionSeriesQuery;

        private static IModifierQuery<ammotionseries> _deleteMotionSeriesQuery;

        private static IModifierQuery<ammotion> _updateMotionResultQuery;

        private static IModifierQuery<ammotionvote> _updateMotionVoteQuery;

        private static IQuery _getEventOrderIdForMotionVote;

        private static IModifierQuery<amaieventorder> _updateMotionVoteEventOrderQuery;

        private static IModifierQuery<ammotionvote> _deleteMotionVoteQuery;

        private static IModifierQuery<amvote> _deleteVoteItemsQuery;

        private static IQuery _getMotionResultTypeIdQuery;

        private static IModifierQuery<ammotion> _updateMotionResultsQuery;

        private static IModifierQuery<amaieventorder> _deleteMotionVoteEventOrderQuery;

        private static IModifierQuery<amvote> _updateMinutesVoteQuery;

        private static IModifierQuery<amvote> _deleteMinutesVoteQuery;

        private static IModifierQuery<amminute> _updateMinuteQuery;

        private static IModifierQuery<amminute> _updateMinuteTextQuery;

        private static IModifierQuery<amminute> _updateMinuteTypeQuery;

        private static IModifierQuery<amminute> _updateMinuteEventTimeQuery;

        private static IModifierQuery<amminute> _updateMinuteParentQuery;

        private static IQuery _getEventOrderIdForMinute;

        private static IModifierQuery<amaieventorder> _updateMinuteEventOrderQuery;

        private static IModifierQuery<amaieventorder> _updateMinuteSequenceQuery;

        private static IModifierQuery<amminute> _deleteMinuteQuery;

        private static IQuery _getMinutesEventOrderIdsQuery;

        private static IModifierQuery<amaieventorder> _deleteMinutesEventOrderQuery;

        private static IModifierQuery<amminute> _deleteMinutesQuery;

        private static IModifierQuery<ufforminstance> _updateItemFormLinkQuery;

        private static IModifierQuery<ufforminstance> _deleteItemFormLinkQuery;

        private static IModifierQuery<amagendasection> _updateAgendSectionQuery;

        private static IModifierQuery<ammtgxmpmedia> _updateLiveInstanceQuery;

        private static IModifierQuery<ammtgxmpmedia> _updateVODInstanceQuery;

        #endregion

        /// <summary>
        /// Creates a new MinutesDataAccess instance.
        /// </summary>
        /// <param name="session">The session to use for data access requests.</param>
        public MinutesDataAccess(Session session) : base(session.DataSourceName)
        {
            // The base constructor has already received session.DataSourceName, so the connection
            // used by NewDataOperation and the user read from this session describe the same data
            // source.
            _session = session;
        }

        /// <summary>
        /// Creates a new MinutesDataAccess instance using a given data source name.
        /// </summary>
        /// <param name="dataSourceName">The GlobalSettings data source name to identify a data connection.</param>
        public MinutesDataAccess(string dataSourceName)
            : base(dataSourceName)
        {
        }

        /// <summary>
        /// Returns the meeting numbers from meetingIds that the session user may open
        /// (includeReadOnlyMeetings true) or edit (false). The result keeps the order in which the
        /// query returns rows, not the order of the input list. Each number appears once, and the
        /// list is never null; it is empty when nothing qualifies.
        /// </summary>
        public List<long> FilterMeetingsForUser(List<long> meetingIds, bool includeReadOnlyMeetings)
        {
            // A null argument is treated exactly like an empty list, so the IN clause below is
            // always built from a real collection.
            if (meetingIds == null)
            {
                meetingIds = new List<long>();
            }
            // A meeting can come back several times, once for each security row on its meeting
            // type that belongs to one of the user's groups. The Contains checks below keep each
            // meeting number in this list only once.
            List<long> resultMeetings = new();
            // The pieces are added in order: select, the two joins, then the two filters joined
            // with And. Compile turns them into one statement.
            DynamicQuery query = new();
            // Each result row pairs one meeting with one security row of its meeting type. The
            // meeting number and all security columns are what the loop reads back.
            Meldanix.Data.DynamicQuery.Select select = Meldanix.Data.DynamicQuery.Select.Columns(
                                   ammeetingtype.Columns.AMMEETINGTYPENAME,
                                   ammeeting.Columns.AMMEETINGNUM,
                                   amsecurity.Columns.All)
                               .From<ammeeting>().End;
            query.Add(select);

            // Security is attached to the meeting type, not to the meeting. Meetings join to their
            // type on the type number, and the type then joins to amsecurity on that same number,
            // so every meeting of a type shares that type's security rows.
            Join join =
                InnerJoin.With<ammeetingtype>().On.Column(ammeeting.Columns.AMMEETINGTYPENUM)
                        .Equals.Column(ammeetingtype.Columns.AMMEETINGTYPENUM).End;
            query.Add(join);
            join = InnerJoin.With<amsecurity>().On.Column(ammeetingtype.Columns.AMMEETINGTYPENUM)
                           .Equals.Column(amsecurity.Columns.AMMEETINGTYPENUM).End;
            query.Add(join);

            // users groups
            IEnumerable<long> userGroupIds = _session.User.GetUserGroups().Convert(g => g.ID);
            // The user's group IDs become an IN list on amsecurity.USERGROUPNUM. Only security
            // rows granted to one of those groups survive, which decides the privileges each row
            // carries.
            query.Add(Where.Column(amsecurity.Columns.USERGROUPNUM).In.ConstantValues(new InClauseList(userGroupIds)).End, Connector.And);
            // The second condition restricts rows to the requested meetings. Because it is
            // combined with And, a meeting must be in meetingIds and also have a security row for
            // one of the user's groups.
            Where meetingNumWhere = Where.Column(ammeeting.Columns.AMMEETINGNUM).In.ConstantValues(new InClauseList(meetingIds)).End;
            query.Add(meetingNumWhere, Connector.And);

            // The compiled query runs on a new data operation. Each AggregateDataObject holds one
            // joined row, and GetDataObject pulls out the typed meeting and security parts.
            foreach (AggregateDataObject rec in query.Compile().ExecuteList(NewDataOperation()))
            {
                // The security row is wrapped in AgendaSecurity with the session's data source
                // name. Its Privileges give the access checks used below.
                AgendaSecurity security = new(_session.DataSourceName, rec.GetDataObject<amsecurity>());
                ammeeting meeting = rec.GetDataObject<ammeeting>();
                // Example: the user is in groups A and B, and meeting 7's type has a read-only row
                // for A and a write row for B. With includeReadOnlyMeetings true, the A row adds 7
                // and the B row is skipped by Contains. With false, the A row fails the write
                // check and the B row adds 7.
                if (includeReadOnlyMeetings)
                {
                    if (security.Privileges.HasReadOrGreaterAccess() && resultMeetings.Contains(meeting.ammeetingnum) == false)
                    {
                        resultMeetings.Add(meeting.ammeetingnum);
                    }
                    // The continue keeps the two modes apart. When read-only meetings are
                    // included, the write-or-administrator check below is never reached for that
                    // row.
                    continue;
                }
                // This is the stricter test, used only when read-only meetings are excluded. A
                // meeting is added as soon as any one of its rows grants write or administrator
                // access, whatever its other rows say.
                if (security.Privileges.HasWriteOrAdministratorAccess() && resultMeetings.Contains(meeting.ammeetingnum) == false)
                {
                    resultMeetings.Add(meeting.ammeetingnum);
                }
            }
            // The result holds only numbers that came from meetingIds and passed the privilege
            // check. Numbers that are unknown or have no matching security row are dropped without
            // any error.
            return resultMeetings;
        }
    }
}
