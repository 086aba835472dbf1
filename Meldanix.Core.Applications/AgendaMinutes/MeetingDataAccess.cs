/*
 * Reads meeting, meeting type, agenda item, supporting document and media publishing data from the
 * session's data source and turns the rows into domain objects. Fixed-shape lookups are built once
 * in the static constructor and shared by all instances. Queries that depend on caller input or
 * the user's groups are assembled per call with DynamicQuery. Each method opens its own data
 * operation through NewDataOperation, so calls share no state beyond the session and the static
 * queries. The list methods join security rows for the user's groups, then drop rows that lack the
 * requested privilege or repeat an ID.
 */
using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Common;
using Meldanix.Core.Applications.AgendaMinutes.Data;
using Meldanix.Core.Applications.AgendaMinutes.Services;
using Meldanix.Core.Media.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;
using DynamicQuery = Meldanix.Data.DynamicQuery;

namespace Meldanix.Core.Applications.AgendaMinutes
{
    /// <summary>
    /// This class is responsible for acquiring and interacting with meeting related data.
    /// </summary>
    public class MeetingDataAccess : DataAccessBase
    {        
        private const long MEETING_RETURN_COUNT = 100; //THIS IS THE NUMBER OF MEETINGS RETURNED BY DEFAULT WHER A LIST OF MEETINGS IS RETRIEVED

        /// <summary>
        /// These are zero and one written as integers; they serve as query constants for bit
        /// columns, flag thresholds and the item number lower bound, not as .NET booleans.
        /// </summary>
        private const int NONE_FLAG = 0x0000000;
        private const int DB_FALSE = 0x0000000;
        private const int DB_TRUE = 0x0000001;        

        /// <summary>
        /// Supplies the data source name, the current user's groups and the context passed to the
        /// Meeting, MediaPublisherServer, MediaPublishState and MediaType constructors; only the
        /// session constructor sets it.
        /// </summary>
        private readonly Session _session;

        /// <summary>
        /// Assigned once in the static constructor and reused by every instance; the queries hold
        /// no per-call values, which are passed to Execute or ExecuteList instead.
        /// </summary>
        private static IQuery _agendaItemTypeQuery;
        private static IQuery _meetingByIdQuery;
        private static IQuery _meetingTypeByIdQuery;
        private static IQuery _meetingTypeIdByMeetingIdQuery;
        private static IQuery _meetingDocumentsQuery;
        private static IQuery _meetingBodiesWithAttendeeCountQuery;

        /// <summary>
        /// The query to look up the publish states for this media item, most recent publish state first.
        /// </summary>
        private static readonly IQuery _publishStateLookupByMediaIdentifier;

        /// <summary>
        /// The query to look up the media document type for this meeting.
        /// </summary>
        private static readonly IQuery _mediaDocumentTypeLookupByMeetingID;

        /// <summary>
        /// Takes the data source name from the session and keeps the session, which the
        /// privilege-filtered lists, document sync and entity construction read.
        /// </summary>
        public MeetingDataAccess(Session session) : base(session.DataSourceName)
        {            
            _session = session;
        }

        /// <summary>
        /// Sets only the data source and leaves _session unassigned; methods that read _session
        /// need an instance built with the other constructor, while lookups that use only
        /// NewDataOperation work with either.
        /// </summary>
        public MeetingDataAccess(string dataSourceName) : base(dataSourceName)
        {            
        }


        /// <summary>
        /// Returns the list of all agenda item types.
        /// </summary>
        public AgendaItemTypeList GetAgendaItemTypeList()
        {
            // Runs the prebuilt query with no arguments and returns every agenda item type sorted
            // by name.
            return _agendaItemTypeQuery.ExecuteListAs<AgendaItemTypeList>(NewDataOperation());
        }

        /// <summary>
        /// Returns the list of all agenda item status types.
        /// </summary>
        public AgendaItemStatusTypeList GetAgendaItemStatusTypeList()
        {
            // Built on each call rather than cached; it reads only the number, name and flags
            // columns and sorts by status type name.
            IQuery agendaItemStatusTypeQuery = Select.Columns(new DatabaseColumn[] { amaistatustype.Columns.AMAISTATUSTYPENUM,
                                                                                     amaistatustype.Columns.AMAISTATUSTYPENAME,
                                                                                     amaistatustype.Columns.FLAGS })
                                                 .From<amaistatustype>()
                                                 .OrderAscendingBy.Column(amaistatustype.Columns.AMAISTATUSTYPENAME).EndQuery;

            return agendaItemStatusTypeQuery.ExecuteListAs<AgendaItemStatusTypeList>(NewDataOperation());
        }

        /// <summary>
        /// Returns a meeting given the passed in meetingId.
        /// </summary>
        public Meeting GetMeetingById(long meetingId)
        {
            // The single placeholder in _meetingByIdQuery receives meetingId; a null result means
            // no meeting row has that number, and the method then returns null rather than
            // throwing.
            AggregateDataObject aggObj = _meetingByIdQuery.Execute(NewDataOperation(), meetingId);
            if (aggObj != null)
            {
                // The meeting gets _session, which is null when the instance was made with the
                // data-source constructor.
                return new Meeting(_session, aggObj.GetDataObject<ammeeting>());
            }

            return null;
        }

        /// <summary>
        /// Returns a meeting type given a meeting type id.
        /// </summary>
        public MeetingType GetMeetingTypeById(long meetingTypeId)
        {            
            // Same pattern as GetMeetingById: the method returns null when no meeting type row
            // matches.
            AggregateDataObject aggObj = _meetingTypeByIdQuery.Execute(NewDataOperation(), meetingTypeId);
            if (aggObj != null)
            {
                return new MeetingType(aggObj.GetDataObject<ammeetingtype>());
            }

            return null;
        }

        /// <summary>
        /// Returns a meeting type id given a meeting id.
        /// </summary>
        public long GetMeetingTypeId(long meetingId)
        {
            // Callers get zero when no meeting row matches meetingId.
            long meetingTypeId = 0;
            // The query selects only the type number column, so the returned ammeeting carries
            // just that field.
            ammeeting meeting = _meetingTypeIdByMeetingIdQuery.Execute<ammeeting>(NewDataOperation(), meetingId);
            if (meeting != null)
            {
                meetingTypeId = meeting.ammeetingtypenum;
            }

            return meetingTypeId;
        }

        /// <summary>
        /// Determines whether the meeting type exists in storage for the given meeting type id.
        /// </summary>
        /// <param name="meetingTypeId">The meeting type id to check.</param>
        /// <returns> true if a meeting type exists with supplied id, false otherwise.</returns>
        public bool DoesMeetingTypeExist(long meetingTypeId)
        {
            WhereClause where = new WhereClause();
            where.Add(ammeetingtype.Columns.AMMEETINGTYPENUM, meetingTypeId);
            // Counts the matching rows instead of loading one; any count above zero means the type
            // exists.
            return NewDataOperation().SelectCount<ammeetingtype>(where) > 0;
        }

        /// <summary>
        /// Determines whether the meeting exists in storage for the given meeting id.
        /// </summary>
        /// <param name="meetingID">The meeting id to check.</param>
        /// <returns> true if a meeting exists with supplied id, false otherwise.</returns>
        public bool DoesMeetingExist(long meetingID)
        {
            WhereClause where = new WhereClause();
            where.Add(ammeeting.Columns.AMMEETINGNUM, meetingID);
            // Uses the same counting approach as DoesMeetingTypeExist, keyed on the meeting
            // number.
            return NewDataOperation().SelectCount<ammeeting>(where) > 0;
        }

        /// <summary>
        /// Returns the meeting types the current user's groups have at least the given privilege on, ordered by meeting type name
        /// </summary>
        public MeetingTypeList GetMeetingTypeList(MeetingTypePrivileges minimumPrivilege)
        {            
            // The query returns one row per security record that links a meeting type to one of
            // the user's groups, so a type appears once for each such group.
            DynamicQuery.DynamicQuery query = new DynamicQuery.DynamicQuery();
            DynamicQuery.Select select = DynamicQuery.Select.Columns(new DatabaseColumn[] {  ammeetingtype.Columns.AMMEETINGTYPENUM,
                                                                    ammeetingtype.Columns.AMMEETINGTYPENAME,
                                                                    amsecurity.Columns.All }).From<ammeetingtype>().End;
            query.Add(select);

            DynamicQuery.Join join = DynamicQuery.InnerJoin.With<amsecurity>().On.Column(ammeetingtype.Columns.AMMEETINGTYPENUM).Equals.Column(amsecurity.Columns.AMMEETINGTYPENUM).End;
            query.Add(join);

            // The current user's group IDs limit the join to security rows for those groups; this
            // step needs _session.
            IEnumerable<long> userGroups = _session.User.GetUserGroups().Convert(g => g.ID);

            // Filtering by group in SQL reduces the rows read, but the privilege test itself still
            // runs in memory below.
            query.Add(DynamicQuery.Where.Column(amsecurity.Columns.USERGROUPNUM).In.ConstantValues(new InClauseList(userGroups)).End);

            query.Add(DynamicQuery.Order.AscendingBy.Column(ammeetingtype.Columns.AMMEETINGTYPENAME).End);

            // Rows come in type-name order, and each one carries both the meeting type columns and
            // its security columns.
            var results = query.Compile().ExecuteList(NewDataOperation()); 
            var list = new MeetingTypeList();
            foreach (var dataObj in results)
            {
                // Privileges are checked one row at a time, one group's security record at a time,
                // and are not merged across groups. Example: group A grants Read and group B
                // grants Write on the same type, and Write is required; A's row is skipped and B's
                // row adds the type.
                var security = new AgendaSecurity(_session.DataSourceName, dataObj.GetDataObject<amsecurity>());

                if (DoesUserHavePrivilege(security.Privileges, minimumPrivilege))
                {
                    var meetingType = new MeetingType(dataObj.GetDataObject<ammeetingtype>());
                    // Find scans the list linearly, so only the first qualifying row adds a type
                    // reached through several groups; the name sort fixes the list order.
                    if (list.Find(m => m.ID == meetingType.ID) == null)
                    {
                        list.Add(meetingType);
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Returns a meeting list, filtered by meeting type NAME, START DATE, AND END DATE where meetings are available for ATG(Agenda To Go)
        /// </summary>
        public MeetingList GetMeetingListForAgendaToGo(MeetingTypePrivileges minimumPrivilege, string meetingTypeName, DateTime? startDate, DateTime? endDate)
        {            
            // Same shape as GetMeetingTypeList but at meeting level: each meeting joins its type,
            // the type joins its security rows, and each row carries the type name and security
            // columns needed to build Meeting and AgendaSecurity.
            DynamicQuery.DynamicQuery query = new DynamicQuery.DynamicQuery();
            DynamicQuery.Select select = DynamicQuery.Select.Columns(new DatabaseColumn[] {  ammeeting.Columns.AMMEETINGNUM,
                                                                    ammeeting.Columns.AMMEETINGNAME,
                                                                    ammeeting.Columns.AMMEETINGTYPENUM,
                                                                    ammeeting.Columns.AMMEETINGTIME,
                                                                    ammeeting.Columns.AMMEETINGLOC,
                                                                    ammeeting.Columns.AMMEETINGORGAN,
                                                                    ammeetingtype.Columns.AMMEETINGTYPENAME,
                                                                    amsecurity.Columns.All }).From<ammeeting>().End;
            query.Add(select);

            MeetingList meetings = new MeetingList();

            DynamicQuery.Join join = DynamicQuery.InnerJoin.With<ammeetingtype>().On.Column(ammeeting.Columns.AMMEETINGTYPENUM).Equals.Column(ammeetingtype.Columns.AMMEETINGTYPENUM).End;
            query.Add(join);

            DynamicQuery.Join ssJoin = DynamicQuery.InnerJoin.With<amsecurity>().On.Column(ammeetingtype.Columns.AMMEETINGTYPENUM).Equals.Column(amsecurity.Columns.AMMEETINGTYPENUM).End;
            query.Add(ssJoin);

            // Only meetings whose ATG availability column equals 1 are considered.
            query.Add(DynamicQuery.Where.Column(ammeeting.Columns.ISAVAILABLEFORATG).Equals.ConstantValue(DB_TRUE).End);

            // A null or empty name adds no type filter, so meetings of every type visible to the
            // user's groups remain candidates.
            if (StringUtils.IsNotNullOrEmpty(meetingTypeName))
            {
                query.Add(DynamicQuery.Where.Column(ammeetingtype.Columns.AMMEETINGTYPENAME).Equals.ConstantValue(meetingTypeName).End);
            }

            // Both date bounds are inclusive and each is optional. Example: startDate 9:00 with
            // endDate null returns meetings at 9:00 or later with no upper limit.
            if (startDate != null)
            {
                query.Add(DynamicQuery.Where.Column(ammeeting.Columns.AMMEETINGTIME).GreaterThanEquals.ConstantValue(startDate).End);
            }

            if (endDate != null)
            {
                query.Add(DynamicQuery.Where.Column(ammeeting.Columns.AMMEETINGTIME).LessThanEquals.ConstantValue(endDate).End);
            }

            IEnumerable<long> userGroups = _session.User.GetUserGroups().Convert(g => g.ID);
            
            query.Add(DynamicQuery.Where.Column(amsecurity.Columns.USERGROUPNUM).In.ConstantValues(new InClauseList(userGroups)).End);
            
            // Ascending time order, together with the cap below, means the earliest matching
            // meetings are the ones kept.
            query.Add(DynamicQuery.Order.AscendingBy.Column(ammeeting.Columns.AMMEETINGTIME).End);

            var results = query.Compile().ExecuteList(NewDataOperation());
            // count tracks distinct meetings added, not rows read; rows skipped for missing
            // privilege or as duplicates do not advance it.
            long count = 0;
            foreach (var dataObj in results)
            {
                var security = new AgendaSecurity(_session.DataSourceName, dataObj.GetDataObject<amsecurity>());

                if (DoesUserHavePrivilege(security.Privileges, minimumPrivilege))
                {
                    var meeting = new Meeting(_session, dataObj.GetDataObject<ammeeting>(), dataObj.GetDataObject<ammeetingtype>());
                    // A meeting linked through several of the user's groups comes back once per
                    // group; only its first qualifying row is kept.
                    if (meetings.Find(m => m.ID == meeting.ID) == null)
                    {
                        meetings.Add(meeting);
                        count++;
                    }
                }

                // The check runs after every row, so the loop stops as soon as the hundredth
                // distinct meeting is added and leaves later rows unread.
                if (count >= MEETING_RETURN_COUNT)
                    break;
            }

            return meetings;
        }

        /// <summary>
        /// Returns a meeting list, filtered by given list of meeting IDs where meetings are available for ATG(Agenda To Go)
        /// </summary>
        public MeetingList GetMeetingListForAgendaToGo(MeetingTypePrivileges minimumPrivilege, IEnumerable<long> meetingIDs)
        {
            // Matches the name/date overload except that an explicit ID list replaces the name and
            // date filters, and no ATG availability filter is added; the privilege check,
            // deduplication and 100-meeting cap still apply.
            DynamicQuery.DynamicQuery query = new DynamicQuery.DynamicQuery();
            DynamicQuery.Select select = DynamicQuery.Select.Columns(new DatabaseColumn[] {  ammeeting.Columns.AMMEETINGNUM,
                                                                    ammeeting.Columns.AMMEETINGNAME,
                                                                    ammeeting.Columns.AMMEETINGTYPENUM,
                                                                    ammeeting.Columns.AMMEETINGTIME,
                                                                    ammeeting.Columns.AMMEETINGLOC,
                                                                    ammeeting.Columns.AMMEETINGORGAN,
                                                                    ammeetingtype.Columns.AMMEETINGTYPENAME,
                                                                    amsecurity.Columns.All }).From<ammeeting>().End;
            query.Add(select);

            MeetingList meetings = new MeetingList();

            DynamicQuery.Join join = DynamicQuery.InnerJoin.With<ammeetingtype>().On.Column(ammeeting.Columns.AMMEETINGTYPENUM).Equals.Column(ammeetingtype.Columns.AMMEETINGTYPENUM).End;
            query.Add(join);

            DynamicQuery.Join ssJoin = DynamicQuery.InnerJoin.With<amsecurity>().On.Column(ammeetingtype.Columns.AMMEETINGTYPENUM).Equals.Column(amsecurity.Columns.AMMEETINGTYPENUM).End;
            query.Add(ssJoin);

            // IDs that have no meeting row, or whose type has no security row for the user's
            // groups, simply produce no rows.
            query.Add(DynamicQuery.Where.Column(ammeeting.Columns.AMMEETINGNUM).In.ConstantValues(new InClauseList(meetingIDs)).End);
            
            IEnumerable<long> userGroups = _session.User.GetUserGroups().Convert(g => g.ID);

            query.Add(DynamicQuery.Where.Column(amsecurity.Columns.USERGROUPNUM).In.ConstantValues(new InClauseList(userGroups)).End);

            query.Add(DynamicQuery.Order.AscendingBy.Column(ammeeting.Columns.AMMEETINGTIME).End);

            var results = query.Compile().ExecuteList(NewDataOperation());
            long count = 0;
            foreach (var dataObj in results)
            {
                var security = new AgendaSecurity(_session.DataSourceName, dataObj.GetDataObject<amsecurity>());

                if (DoesUserHavePrivilege(security.Privileges, minimumPrivilege))
                {
                    var meeting = new Meeting(_session, dataObj.GetDataObject<ammeeting>(), dataObj.GetDataObject<ammeetingtype>());
                    if (meetings.Find(m => m.ID == meeting.ID) == null)
                    {
                        meetings.Add(meeting);
                        count++;
                    }
                }

                // Even with an explicit ID list, at most MEETING_RETURN_COUNT meetings come back;
                // qualifying IDs beyond the earliest hundred by meeting time are dropped.
                if (count >= MEETING_RETURN_COUNT)
                    break;
            }

            return meetings;
        }

        /// <summary>
        /// get Agenda Item Title Override Text for given list of agenda item
        /// </summary>
        public void GetMeetingItemTitleOverrideText(AgendaItemList itemList)
        {
            // Sets TitleOverride on the items of itemList in place and returns nothing; an empty
            // list issues no query.
            if (itemList.Count > 0)
            {
                IEnumerable<long> itemIDs = itemList.Select(item => item.ID);
                if (itemIDs.Count() > 0)
                {
                    // Reads the text rows of the given items whose text type is configured in the
                    // link table for the item's agenda item type.
                    DynamicQuery.DynamicQuery query = new DynamicQuery.DynamicQuery();
                    query.Add(DynamicQuery.Select.Columns(new DatabaseColumn[] { amagendatext.Columns.AGENDAITEMNUM,
                                                                            amagendatext.Columns.AGENDAITEMTEXT, 
                                                                            amaitypextexttype.Columns.FLAGS })
                                                                    .From<amagendatext>().End);

                    query.Add(DynamicQuery.InnerJoin.With<amagendaitem>().On.Column(amagendatext.Columns.AGENDAITEMNUM).Equals.Column(amagendaitem.Columns.AGENDAITEMNUM).End);
                    // The join matches both the item's type and the text's type, so a text row
                    // survives only if its text type is configured for that item's agenda item
                    // type.
                    query.Add(DynamicQuery.InnerJoin.With<amaitypextexttype>().On.Column(amagendaitem.Columns.AGENDAITEMTYPENUM).Equals.Column(amaitypextexttype.Columns.AGENDAITEMTYPENUM)
                                                                            .And.Column(amagendatext.Columns.TEXTTYPENUM).Equals.Column(amaitypextexttype.Columns.TEXTTYPENUM)
                                                                            .End);

                    query.Add(DynamicQuery.Where.Column(amagendaitem.Columns.AGENDAITEMNUM).In.ConstantValues(new InClauseList(itemIDs)).End);
                    // The database keeps only link rows with flags above zero; the loop then
                    // checks those flags against DB_TRUE before using a row.
                    query.Add(DynamicQuery.Where.Column(amaitypextexttype.Columns.FLAGS).GreaterThan.ConstantValue(NONE_FLAG).End);

                    // Ascending sequence order decides which text wins when an item has several
                    // qualifying rows.
                    query.Add(DynamicQuery.Order.AscendingBy.Column(amagendatext.Columns.SEQNUM).End);
                    var results = query.Compile().ExecuteList(NewDataOperation());
                    // Records items that already received a title, so later rows for them are
                    // ignored.
                    HashSet<long> processedItems = new HashSet<long>();
                    foreach (AggregateDataObject dataObj in results)
                    {
                        amaitypextexttype document = dataObj.GetDataObject<amaitypextexttype>();
                        amagendatext title = dataObj.GetDataObject<amagendatext>();
                        
                        // This check runs in memory on each row that already passed the flags
                        // filter in the query.
                        if (document.flags.IsFlagSet(DB_TRUE))
                        {
                            long itemID = title.agendaitemnum;
                            string titleText = title.agendaitemtext.ToString();
                            // An empty text neither sets a title nor marks the item, so a later
                            // row can still supply one. Example: item 7 with rows at sequence 1
                            // (empty), 2 ("Budget") and 3 ("Other") ends with TitleOverride
                            // "Budget".
                            if (titleText.IsNotNullOrEmpty() && !processedItems.Contains(itemID))
                            {
                                // Linear lookup in the caller's list by item ID.
                                AgendaItem item = itemList.FirstOrDefault(i => i.ID == itemID);
                                if (item != null)
                                {
                                    item.TitleOverride = titleText;
                                }

                                // The item is marked even if the lookup above found nothing, so it
                                // is never considered again in this loop.
                                processedItems.Add(itemID);
                            }
                        }
                    }
                } 
            }
        }

        /// <summary>
        /// This method gets the list of SupportingDocument's for the provided meeting ID
        /// </summary>
        public SupportingDocumentList GetDocumentsForMeeting(long meetingId, OutlineType outlineType)
        {
            // Syncing runs before the query so that supporting documents produced by forms are
            // already in the tables the query reads.
            AgendaUnityFormsModule module = new AgendaUnityFormsModule(_session);
            module.SyncSupportingDocumentsForMeeting(meetingId);

            SupportingDocumentList result = new SupportingDocumentList();
            // The arguments fill the query's two placeholders in order: meetingId for the meeting
            // link, then outlineType for the agenda outline type. Rows are limited to
            // supporting-document links with an item number above zero and come sorted by agenda
            // item, then by sequence.
            foreach (AggregateDataObject dataObj in _meetingDocumentsQuery.ExecuteList(NewDataOperation(), meetingId, outlineType))
            {
                // Each result pairs the agenda item link row with its item row, which supplies the
                // item name.
                result.Add(new SupportingDocument(dataObj.GetDataObject<amagendaitemxid>(), dataObj.GetDataObject<itemdata>()));
            }

            return result;
        }

        /// <summary>
        /// This method returns the media publisher server with the given
        /// media identifier
        /// </summary>
        /// <param name="mediaID">The Media ID</param>
        /// <returns>The media publisher server</returns>
        public MediaPublisherServer GetMediaPublishServer(string mediaID)
        {
            var query = new DynamicQuery.DynamicQuery();
            query.Add(DynamicQuery.Select.Columns(new DatabaseColumn[] { 
                mppublishserver.Columns.MPPUBLISHSRVRNUM,
                mppublishserver.Columns.MPPUBLISHSERVERNAME,
                mppublishserver.Columns.MPDISPLAYNAME,
                mppublishserver.Columns.MPADDRESS,
                mppublishserver.Columns.MPSTORAGELOCATION}).From<mppublishserver>().End);

            // The joins give one row per publish state of the media item, so a server appears once
            // for each state it holds.
            query.Add(DynamicQuery.InnerJoin.With<mppublishstate>().On.Column(mppublishserver.Columns.MPPUBLISHSRVRNUM)
                .Equals.Column(mppublishstate.Columns.MPPUBLISHSRVRNUM).End);

            query.Add(DynamicQuery.InnerJoin.With<mpmedia>().On.Column(mppublishstate.Columns.MPMEDIANUM)
                .Equals.Column(mpmedia.Columns.MPMEDIANUM).End);

            query.Add(DynamicQuery.Where.Column(mpmedia.Columns.MPMEDIAID).Equals.
                ConstantValue(mediaID).End);

            // The ascending server-number sort determines which row the loop below keeps.
            query.Add(DynamicQuery.Order.AscendingBy.Column(mppublishserver.Columns.MPPUBLISHSRVRNUM).End);

            IEnumerable<AggregateDataObject> results = query.Compile().ExecuteList(NewDataOperation());
            MediaPublisherServer mediaPublishServerValue = new MediaPublisherServer();

            //init mediaPublishServerValue, as we need to return empty mediaPublishServerValue
            //if not data found in database for query executed.
            mediaPublishServerValue.Address = string.Empty;
            mediaPublishServerValue.ServerName = string.Empty;
            mediaPublishServerValue.ID = 0;

            // Each row replaces the previous value, so the result is the server with the highest
            // number among those that hold a publish state for this media ID; with no rows, the
            // empty default above is returned.
            foreach (AggregateDataObject dataObj in results)
            {
                mppublishserver mediaPublishServer = dataObj.GetDataObject<mppublishserver>();
                mediaPublishServerValue = new MediaPublisherServer(_session, dataObj.GetDataObject<mppublishserver>());
            }

            return mediaPublishServerValue;
        }

        /// <summary>
        /// Return the most recently changed publish state for the provided media identifier
        /// </summary>
        /// <param name="mediaIdentifier">Media identifier</param>
        /// <returns>most recently changed published media</returns>
        internal MediaPublishState GetPublishState(string mediaIdentifier)
        {
            MediaPublishState publishState = null;
            // The query sorts by descending publish state number, and the row Execute returns
            // becomes the result; null comes back when the media identifier has no publish state.
            AggregateDataObject result =
                _publishStateLookupByMediaIdentifier.Execute(NewDataOperation(), mediaIdentifier);

            if (result != null)
            {
                publishState = new MediaPublishState(_session, result.GetDataObject<mppublishstate>());
            }
            return publishState;
        }

        /// <summary>
        /// This method gets the mpmediatype for the provided meetingID
        /// </summary>
        public MediaType GetMediaDocumentTypeForMeeting(long meetingID)
        {
            MediaType mediaType = null;
            // The meeting reaches media types through its meeting type and the link table between
            // meeting types and media types; the method returns null when the meeting has no such
            // link or does not exist.
            AggregateDataObject result =
                _mediaDocumentTypeLookupByMeetingID.Execute(NewDataOperation(), meetingID);
            if (result != null)
            {
                mediaType = new MediaType(_session, result.GetDataObject<mpmediatype>());
            }

            return mediaType;
        }

        /// <summary>
        /// Get set of Meeting body info(it dictionary type) based in the current loged user privilegs. 
        /// The Dictionary key is the meeting body ID and the value is parsed collection contains meeting(body) name and user count.
        /// </summary>
        /// <param name="meetingTypePrivileges">user meeting types privilegs</param>
        /// <returns>Dictionary collection key->meeting body id, value->meeting body name/user count collection</returns>
        public Dictionary<long, (string orgName, long userCount)> GetMeetingBodyAttendeeCountListBasedOnUserPrivilegs(params long[] meetingTypePrivileges)
        {
            var securityDataAccess = new SecurityDataAccess(_session);
            // Meeting type IDs come from the security data for the current user, restricted to the
            // given privilege values.
            var meetingTypes = securityDataAccess.GetMeetingTypesBasedOnPrivilegsForCurrentUser(meetingTypePrivileges);

            // The list fills the query's IN placeholder. The organizations are joined with left
            // outer joins, but the IN filter on the meeting type column keeps only organizations
            // linked to one of those types. Members are counted distinctly, and an organization
            // with no member rows counts only nulls, which SQL counts as zero.
            IEnumerable<AggregateDataObject> results = _meetingBodiesWithAttendeeCountQuery.ExecuteList(NewDataOperation(), new InClauseList(meetingTypes));
            var meetingBodiesWithAttendeeCountsAndNames = new Dictionary<long, (string orgName, long userCount)>();
            foreach (AggregateDataObject dataObj in results)
            {
                var org = dataObj.GetDataObject<amorganization>();
                // Rows without an organization object are skipped rather than added.
                if (org is null)
                {
                    continue;
                }

                // Reads the distinct count returned for the member number column directly through
                // Value.
                long count = dataObj.GetSqlDistinctCount(amorganxmember.Columns.AMMEMBERNUM).Value;
                // Dictionary.Add throws ArgumentException if the same organization number arrives
                // twice, so the query's distinct selection is what keeps the keys unique.
                meetingBodiesWithAttendeeCountsAndNames.Add(org.amorgannum, (org.amorganname, count));
            }

            return meetingBodiesWithAttendeeCountsAndNames;
        }

        /// <summary>
        /// Maps the three named privilege levels to helpers that accept that level or a higher one;
        /// any other value requires that exact flag to be set in userPrivileges.
        /// </summary>
        private bool DoesUserHavePrivilege(long userPrivileges, MeetingTypePrivileges minimumPrivilege)
        {
            bool hasPrivilege = false;

            // Example: with minimumPrivilege Write, a row whose privileges pass
            // HasWriteOrAdministratorAccess is accepted, while a row that grants only Read is
            // rejected.
            if (minimumPrivilege == MeetingTypePrivileges.Read)
            {
                hasPrivilege = userPrivileges.HasReadOrGreaterAccess();
            }
            else if (minimumPrivilege == MeetingTypePrivileges.Retrieve)
            {
                hasPrivilege = userPrivileges.HasRetrieveOrGreaterAccess();
            }
            else if (minimumPrivilege == MeetingTypePrivileges.Write)
            {
                hasPrivilege = userPrivileges.HasWriteOrAdministratorAccess();
            }
            else
            {
                hasPrivilege = userPrivileges.IsFlagSet(minimumPrivilege);
            }

            return hasPrivilege;
        }

        /// <summary>
        /// Runs once before the class is first used, so the static queries exist before any
        /// instance method executes them. Each Value marks a placeholder that the Execute or
        /// ExecuteList arguments fill in order, as GetDocumentsForMeeting does with meetingId and
        /// then outlineType.
        /// </summary>
        static MeetingDataAccess()
        {
            // Takes no placeholder and returns every column of every agenda item type, sorted by
            // type name.
            _agendaItemTypeQuery = Select.Columns(amagendaitemtype.Columns.All).From<amagendaitemtype>().OrderAscendingBy.Column(amagendaitemtype.Columns.AGENDAITEMTYPNAME).EndQuery;

            // The meeting, meeting type and meeting-type-ID lookups each take one number compared
            // by equality.
            _meetingByIdQuery = 
                Select.Columns(ammeeting.Columns.All)
                .From<ammeeting>()
                .Where.Column(ammeeting.Columns.AMMEETINGNUM).Equals.Value
                .EndQuery;

            _meetingTypeByIdQuery = 
                Select.Columns(ammeetingtype.Columns.All)
                .From<ammeetingtype>()
                .Where.Column(ammeetingtype.Columns.AMMEETINGTYPENUM).Equals.Value
                .EndQuery;

            _meetingTypeIdByMeetingIdQuery =
                Select.Columns(ammeeting.Columns.AMMEETINGTYPENUM)
                .From<ammeeting>()
                .Where.Column(ammeeting.Columns.AMMEETINGNUM).Equals.Value
                .EndQuery;

            //returns the AgendaItems of type SupportingDocument which may include the Unity Form Supporting Documents
            _meetingDocumentsQuery = Select.Columns(
                itemdata.Columns.ITEMNAME, amagendaitemxid.Columns.All)
                .From<amagendaitemxid>()
                .InnerJoin<itemdata>().On.Column(amagendaitemxid.Columns.ITEMNUM).Equals.Column(itemdata.Columns.ITEMNUM)
                .InnerJoin<ammeetxagendaitem>().On.Column(amagendaitemxid.Columns.AGENDAITEMNUM).Equals.Column(ammeetxagendaitem.Columns.AGENDAITEMNUM)
                .InnerJoin<amagendasection>().On.Column(ammeetxagendaitem.Columns.AGENDASECTIONNUM).Equals.Column(amagendasection.Columns.AGENDASECTIONNUM)
                .InnerJoin<amagendaoutline>().On.Column(amagendasection.Columns.AGENDAOUTLINENUM).Equals.Column(amagendaoutline.Columns.AGENDAOUTLINENUM)
                .Where.Column(ammeetxagendaitem.Columns.AMMEETINGNUM).Equals.Value
                    .And.Column(amagendaoutline.Columns.AMOUTLINETYPE).Equals.Value
                    .And.Column(amagendaitemxid.Columns.AIDOCTYPEENUM).Equals.ConstantValue(AgendaItemDocumentType.SupportingDocument)
                    .And.Column(amagendaitemxid.Columns.ITEMNUM).GreaterThan.ConstantValue(DB_FALSE)
                .OrderAscendingBy.Column(amagendaitemxid.Columns.AGENDAITEMNUM)
                .OrderAscendingBy.Column(amagendaitemxid.Columns.SEQNUM)
                .EndQuery;

            // Returns the orgs linked to the given meeting types
            // For each of those orgs it does a sqldistinctcount of the members existing in amorganxmember
            // Attaches a name to the org
            _meetingBodiesWithAttendeeCountQuery = 
                Select.Distinct.Columns(amorganization.Columns.AMORGANNUM,
                                       amorganization.Columns.AMORGANNAME,
                                       amorganxmember.Columns.AMMEMBERNUM.SQLDistinctCountOf())
                .From<amorganization>()
                .LeftOuterJoin<ammeetingtype>().On.Column(amorganization.Columns.AMORGANNUM).Equals.Column(ammeetingtype.Columns.AMORGANNUM)
                .LeftOuterJoin<amorganxmember>().On.Column(amorganization.Columns.AMORGANNUM).Equals.Column(amorganxmember.Columns.AMORGANNUM)
                .Where.Column(ammeetingtype.Columns.AMMEETINGTYPENUM).In.Values
                .OrderAscendingBy.Column(amorganization.Columns.AMORGANNUM)
                .EndQuery;

            // Query for the latest publish state for a given media id 
            _publishStateLookupByMediaIdentifier = Select
                .From<mppublishstate>()
                .InnerJoin<mpmedia>()
                    .On.Column(mppublishstate.Columns.MPMEDIANUM)
                       .Equals.Column(mpmedia.Columns.MPMEDIANUM)
                .Where
                    .Column(mpmedia.Columns.MPMEDIAID).Equals.Value
                .OrderDescendingBy
                    .Column(mppublishstate.Columns.MPPUBLISHSTATENUM)
                .EndQuery;

            // Joins media type, the link between meeting types and media types, and the meeting;
            // the single placeholder receives the meeting number.
            _mediaDocumentTypeLookupByMeetingID =
                Select.From<mpmediatype>()
                      .InnerJoin<ammtgtypexmpmdtype>()
                          .On.Column(ammtgtypexmpmdtype.Columns.MPMEDIATYPENUM)
                             .Equals.Column(mpmediatype.Columns.MPMEDIATYPENUM)
                      .InnerJoin<ammeeting>()
                          .On.Column(ammeeting.Columns.AMMEETINGTYPENUM)
                             .Equals.Column(ammtgtypexmpmdtype.Columns.AMMTGTYPENUM)
                      .Where.Column(ammeeting.Columns.AMMEETINGNUM).Equals.Value.EndQuery;
        }
    }
}
