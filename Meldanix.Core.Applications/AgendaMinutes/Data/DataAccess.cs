/*
 * Collects the Agenda and Minutes reads and writes over the legacy data layer, and most statements
 * open their own DataOperation. Queries are either built for each call from JoinTable, Join and
 * where clauses, or built once as static fluent queries whose arguments bind to the .Value
 * placeholders in the order they are written. Loaded rows are wrapped in the module's containers
 * and lists. Some document deletes are soft: item and link numbers are negated, so the filters
 * above zero hide them and a second negation restores them. The session is attached to loaded
 * objects and used by the storage, forms and meeting code.
 */
using Meldanix.Core.Applications.AgendaMinutes.Services;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;

using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Meldanix.Applications.AgendaMinutes.Common;
using DBOperator = Meldanix.Data.Operator;
using DBConnector = Meldanix.Data.Connector;
using OrderType = Meldanix.Data.Legacy.OrderType;

using Meldanix.Common.Core.Keywords;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Types;
using Meldanix.Unity;


namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    public class DataAccess : DataAccessBase
    {
        /// <summary>
        /// Set only by the session constructor. Storage, forms sync, Meeting construction,
        /// published records and OnSessionAttach all read it, so those paths need an instance made
        /// from a Session.
        /// </summary>
        private readonly Session _session;

        public DataAccess(Session session) : base(session.DataSourceName)
        {
            _session = session;
        }

        /// <summary>
        /// Binds to a data source by name only and leaves _session unset. That suits the plain
        /// query methods but not the ones that read the session.
        /// </summary>
        public DataAccess(string dataSourceName) : base(dataSourceName)
        {
        }

        #region Helper Methods

        /// <summary>
        /// Inserts through a new operation. Callers here read generated ids right after Insert, as
        /// CreateNewMeeting does with meeting.ID, so they rely on the insert to write the key back
        /// into the object.
        /// </summary>
        public void CreateNewDataObject<T>(T dataObject) where T : class, IDataLoadable, IDataState
        {
            NewDataOperation().Insert(dataObject);
        }

        /// <summary>
        /// Passes back whatever DataOperation.Update returns; UpdateAgendaItem and
        /// SetMeetingPublishFlag ignore it.
        /// </summary>
        public long UpdateDataObject<T>(T dataObject) where T : class, IDataLoadable, IDataState
        {
            return NewDataOperation().Update(dataObject);
        }

        #endregion

        /// <summary>
        /// The where clause is empty, so the single layout object comes from an unfiltered select
        /// of the layout table.
        /// </summary>
        public AgendaManagerLayout GetLayout()
        {
            WhereClause whereClause = new WhereClause();
            return NewDataOperation().Select<AgendaManagerLayout>(whereClause);
        }

        /// <summary>
        /// This loader and the next three read every row of the list's table, with no filter and no
        /// order.
        /// </summary>
        public MeetingTypeList GetMeetingTypes()
        {
            return NewDataOperation().SelectList<MeetingTypeList>();
        }

        public AttendanceStatusTypeList GetAttendanceStatusTypes()
        {
            return NewDataOperation().SelectList<AttendanceStatusTypeList>();
        }

        public VoteTypeList GetVoteTypes()
        {
            return NewDataOperation().SelectList<VoteTypeList>();
        }

        public MotionResultTypeList GetMotionResultTypeList()
        {
            return NewDataOperation().SelectList<MotionResultTypeList>();
        }

        /// <summary>
        /// Returns the template sections of the outline template that the meeting type points to,
        /// by matching the type's outline number to the template section's outline number. Only
        /// template section columns are selected, and unlike GetAgendaOutlineSections no order is
        /// set.
        /// </summary>
        public AgendaOutlineSectionTempList GetTypeSections(long meetingtypeId)
        {
            JoinTable meetingTypeTable = new JoinTable(typeof( ammeetingtype ));
            JoinTable secTable = new JoinTable(typeof( amagendasectemp ));

            Join j = new Join(meetingTypeTable, secTable);
            j.Condition.Add(meetingTypeTable[ammeetingtype.Columns.AGENDAOUTLINENUM],
                secTable[amagendasectemp.Columns.AGENDAOUTLINENUM],
                DBOperator.Equal);

            j.AddSelectColumns(secTable.Columns);

            JoinWhereClause where = new JoinWhereClause();
            where.Add(meetingTypeTable[ammeetingtype.Columns.AMMEETINGTYPENUM],
                meetingtypeId);

            return NewDataOperation().SelectList<AgendaOutlineSectionTempList>(j, where);
        }

        /// <summary>
        /// Returns the item types allowed for a meeting type, found through the type-to-item-type
        /// link table. Example: type 4 linked to item types 10 and 12 returns those two rows. A
        /// repeated link would return a type twice, since no distinct is set.
        /// </summary>
        public AgendaItemTypeList GetTypeItems(long meetingTypeId)
        {
            JoinTable meetingTypeTable = new JoinTable(typeof( ammeetingtype ));
            JoinTable typeXTable = new JoinTable(typeof( ammeettypexit ));
            JoinTable itemTypeTable = new JoinTable(typeof( amagendaitemtype ));

            Join j1 = new Join(meetingTypeTable, typeXTable);
            j1.Condition.Add(meetingTypeTable[ammeetingtype.Columns.AMMEETINGTYPENUM],
                typeXTable[ammeettypexit.Columns.AMMEETINGTYPENUM]);
            Join j2 = new Join(j1, itemTypeTable);
            j2.Condition.Add(typeXTable[ammeettypexit.Columns.AGENDAITEMTYPENUM],
                itemTypeTable[amagendaitemtype.Columns.AGENDAITEMTYPENUM]);

            j2.AddSelectColumns(itemTypeTable.Columns);

            JoinWhereClause where = new JoinWhereClause();
            where.Add(meetingTypeTable[ammeetingtype.Columns.AMMEETINGTYPENUM], meetingTypeId);

            return NewDataOperation().SelectList<AgendaItemTypeList>(j2, where);
        }

        /// <summary>
        /// Counts outline rows for the meeting, so one or more outlines give true and none gives
        /// false.
        /// </summary>
        public Boolean DoesOutlineExist(long meetingId)
        {
            WhereClause whereClause = new WhereClause();
            whereClause.Add(  amagendaoutline.Columns.AMMEETINGNUM,
                meetingId);

            return  NewDataOperation().SelectCount<  amagendaoutline>(whereClause) > 0;
        }

        /// <summary>
        /// Returns the sections of the meeting's outline, found through the outline's meeting
        /// number. They are ordered by parent section number and then by sequence, so sections that
        /// share a parent come out together in their sequence order.
        /// </summary>
        public AgendaSectionList GetAgendaSections(long meetingId)
        {
            JoinTable amAgendaSectionTable = new JoinTable(typeof( amagendasection ));
            JoinTable amAgendaOutlineTable = new JoinTable(typeof( amagendaoutline ));

            Join j = new Join(amAgendaSectionTable, amAgendaOutlineTable);
            j.Condition.Add(amAgendaSectionTable[amagendasection.Columns.AGENDAOUTLINENUM],
                amAgendaOutlineTable[ammeetingtype.Columns.AGENDAOUTLINENUM]);

            j.AddSelectColumns(amAgendaSectionTable.Columns);

            JoinWhereClause where = new JoinWhereClause();
            where.Add(amAgendaOutlineTable[amagendaoutline.Columns.AMMEETINGNUM], meetingId, DBConnector.And);

            JoinOrderClause order = new JoinOrderClause();
            order.Add(amAgendaSectionTable[amagendasection.Columns.PARENTSECNUM]);
            order.Add(amAgendaSectionTable[amagendasection.Columns.SEQNUM]);

            return NewDataOperation().SelectList<AgendaSectionList>(j, where, order);
        }

        /// <summary>
        /// Template counterpart of GetAgendaSections, keyed by the outline template number and
        /// using the same parent-then-sequence order.
        /// </summary>
        public AgendaOutlineSectionTempList GetAgendaOutlineSections(long outlineId)
        {
            JoinTable amAgendaSectionTable = new JoinTable(typeof( amagendasectemp ));
            JoinTable amAgendaOutlineTable = new JoinTable(typeof( amagendaouttemp ));

            Join j = new Join(amAgendaSectionTable, amAgendaOutlineTable);
            j.Condition.Add(amAgendaSectionTable[amagendasectemp.Columns.AGENDAOUTLINENUM],
                amAgendaOutlineTable[amagendaouttemp.Columns.AGENDAOUTLINENUM]);

            j.AddSelectColumns(amAgendaSectionTable.Columns);

            JoinWhereClause where = new JoinWhereClause();
            where.Add(amAgendaOutlineTable[amagendaouttemp.Columns.AGENDAOUTLINENUM], outlineId, DBConnector.And);

            JoinOrderClause order = new JoinOrderClause();
            order.Add(amAgendaSectionTable[amagendasection.Columns.PARENTSECNUM]);
            order.Add(amAgendaSectionTable[amagendasection.Columns.SEQNUM]);

            return NewDataOperation().SelectList<AgendaOutlineSectionTempList>(j, where, order);
        }

        /// <summary>
        /// Builds the meeting's agenda from the item rows, the item type name, and the link's
        /// meeting, section and sequence numbers, which fill AgendaItem's virtual columns. The
        /// ISSECTION condition drops the placeholder items that CreateNewMeeting adds for sections.
        /// </summary>
        public AgendaItemList GetAgendaItems(long meetingId)
        {
            JoinTable amAgendaItemTable = new JoinTable(typeof( amagendaitem ));
            JoinTable amMeetingXAgendaTable = new JoinTable(typeof( ammeetxagendaitem ));
            JoinTable amAgendaItemTypeTable = new JoinTable(typeof( amagendaitemtype ));

            // The item-to-type join is built first and then nested as the left side of the join to
            // the meeting link table, which is the join passed to SelectList.
            Join secondJoin = new Join(amAgendaItemTable, amAgendaItemTypeTable);
            secondJoin.Condition.Add(amAgendaItemTypeTable[amagendaitemtype.Columns.AGENDAITEMTYPENUM],
                amAgendaItemTable[amagendaitem.Columns.AGENDAITEMTYPENUM]);
            //we need to select it as an actual column in the final select
            secondJoin.AddSelectColumn(amAgendaItemTypeTable[amagendaitemtype.Columns.AGENDAITEMTYPNAME]);

            Join firstJoin = new Join(secondJoin, amMeetingXAgendaTable);
            firstJoin.AddSelectColumns(amAgendaItemTable.Columns);
            firstJoin.AddSelectColumn(amMeetingXAgendaTable[ammeetxagendaitem.Columns.AMMEETINGNUM]);
            firstJoin.AddSelectColumn(amMeetingXAgendaTable[ammeetxagendaitem.Columns.AGENDASECTIONNUM]);
            firstJoin.AddSelectColumn(amMeetingXAgendaTable[ammeetxagendaitem.Columns.SEQNUM]);
            
            firstJoin.Condition.Add(amMeetingXAgendaTable[ammeetxagendaitem.Columns.AGENDAITEMNUM],
                amAgendaItemTable[amagendaitem.Columns.AGENDAITEMNUM]);


            JoinWhereClause where = new JoinWhereClause();
            where.Add(amMeetingXAgendaTable[ammeetxagendaitem.Columns.AMMEETINGNUM],
                meetingId, DBConnector.And);

            where.Add(amAgendaItemTable[amagendaitem.Columns.ISSECTION], 0);

            JoinOrderClause order = new JoinOrderClause();
            // Items are ordered only by their link sequence, across all sections of the meeting.
            order.Add(amMeetingXAgendaTable[ammeetxagendaitem.Columns.SEQNUM]);

            return NewDataOperation().SelectList<AgendaItemList>(firstJoin, where, order);

        }

        /// <summary>
        /// Same as GetAgendaItem plus the link's meeting, section and sequence columns, so
        /// MeetingID, SectionID and Sequence are filled for a linked item.
        /// </summary>
        public AgendaItem GetAgendaItemWithMeetingID(long agendaItemID)
        {
            JoinTable amAgendaItemTable = new JoinTable(typeof( amagendaitem ));
            JoinTable amAgendaItemTypeTable = new JoinTable(typeof( amagendaitemtype ));
            JoinTable amMeetingXAgendaTable = new JoinTable(typeof( ammeetxagendaitem ));

            Join joinItemToItemType = new Join(amAgendaItemTable, amAgendaItemTypeTable);
            //get the item type name kewl. we need this for FIRST's integration and for keyword names.
            joinItemToItemType.AddSelectColumn(amAgendaItemTypeTable[amagendaitemtype.Columns.AGENDAITEMTYPNAME]);
            joinItemToItemType.Condition.Add(amAgendaItemTypeTable[amagendaitemtype.Columns.AGENDAITEMTYPENUM],
                    amAgendaItemTable[amagendaitem.Columns.AGENDAITEMTYPENUM]);

            // A left join, so items that have no meeting link are still returned; the meeting
            // columns then come back empty.
            Join joinItemToMeeting = new Join(joinItemToItemType, amMeetingXAgendaTable, JoinType.Left);
            joinItemToMeeting.AddSelectColumns(amAgendaItemTable.Columns);
            joinItemToMeeting.AddSelectColumn(amMeetingXAgendaTable[ammeetxagendaitem.Columns.AMMEETINGNUM]);
            joinItemToMeeting.AddSelectColumn(amMeetingXAgendaTable[ammeetxagendaitem.Columns.AGENDASECTIONNUM]);
            joinItemToMeeting.AddSelectColumn(amMeetingXAgendaTable[ammeetxagendaitem.Columns.SEQNUM]);
            joinItemToMeeting.Condition.Add(amMeetingXAgendaTable[ammeetxagendaitem.Columns.AGENDAITEMNUM],
                    amAgendaItemTable[amagendaitem.Columns.AGENDAITEMNUM]);
            JoinWhereClause joinWhere = new JoinWhereClause();
            // Agenda item number will always be unique, so pass it as the criteria
            joinWhere.Add(amAgendaItemTable[amagendaitem.Columns.AGENDAITEMNUM], agendaItemID);

            return NewDataOperation().Select<AgendaItem>(joinItemToMeeting, joinWhere);
        }

        /// <summary>
        /// Loads the keyword mappings for the meeting fields of one meeting type, with no order.
        /// </summary>
        public MeetingFieldToKeywordTypeList GetMeetingFieldKeywordMappings(long meetingTypeId)
        {
            WhereClause whereClause = new WhereClause();
            whereClause.Add(amkeywordmap.Columns.AMMEETINGTYPENUM, meetingTypeId);

            return NewDataOperation().SelectList<MeetingFieldToKeywordTypeList>(whereClause);
        }

        /// <summary>
        /// Loads the mappings of an item type's own fields to keywords;
        /// AgendaItemType.GetAgendaItemTypeKeywordMaps calls this.
        /// </summary>
        public AgendaItemTypeKeywordMapList GetAgendaItemFieldMappings(long agendaItemTypeId)
        {
            WhereClause whereClause = new WhereClause();
            whereClause.Add(amaitypekeymap.Columns.AGENDAITEMTYPENUM, agendaItemTypeId);

            return NewDataOperation().SelectList<AgendaItemTypeKeywordMapList>(whereClause);
        }

        /// <summary>
        /// Runs the static text-type keyword query with the item type number and wraps the three
        /// row parts of each result in one mapping. An item type with no mapped text types gives an
        /// empty list, not null.
        /// </summary>
        public AgendaItemTextTypeKeywordMappingList GetAgendaTextTypeFieldMappings(long agendaItemTypeId)
        {
            IEnumerable<AggregateDataObject> aggregateDataObjects = _getItemTextTypeKeywordMappingsQuery.ExecuteList(NewDataOperation(), agendaItemTypeId);
            
            AgendaItemTextTypeKeywordMappingList textTypeMapList = new AgendaItemTextTypeKeywordMappingList();
            foreach (AggregateDataObject aggregateDataObject in aggregateDataObjects)
            {
                textTypeMapList.Add(new AgendaItemTextTypeKeywordMapping(
                    aggregateDataObject.GetDataObject<amtexttypexkeymap>(),
                    aggregateDataObject.GetDataObject<amaitypextexttype>(),
                    aggregateDataObject.GetDataObject<amagendatexttype>()));
            }

            return textTypeMapList;
        }

        public long GetMeetingIdFromAgendaItem(long agendaItemId)
        {
            // No order is given, so if an item had several meeting links, the one used is
            // whichever the database returns first.
            AggregateDataObject response = _getMeetingIdFromAgendaItem.ExecuteList(NewDataOperation(), agendaItemId).FirstOrDefault();

            // 0 means the item is not linked to any meeting.
            return response is null ? 0 : response.GetDataObject<ammeetxagendaitem>().ammeetingnum;
        }

        /// <summary>
        /// Loads the item row plus its type name only. The meeting link is not joined, so
        /// MeetingID, SectionID and Sequence keep their defaults on the result.
        /// </summary>
        public AgendaItem GetAgendaItem(long agendaItemID)
        {
            JoinTable amAgendaItemTable = new JoinTable(typeof( amagendaitem ));
            JoinTable amAgendaItemTypeTable = new JoinTable(typeof( amagendaitemtype ));

            Join joinItemToItemType = new Join(amAgendaItemTable, amAgendaItemTypeTable);
            //get the item type name kewl. we need this for FIRST's integration and for keyword names.
            joinItemToItemType.AddSelectColumn(amAgendaItemTypeTable[amagendaitemtype.Columns.AGENDAITEMTYPNAME]);
            joinItemToItemType.Condition.Add(amAgendaItemTypeTable[amagendaitemtype.Columns.AGENDAITEMTYPENUM],
                    amAgendaItemTable[amagendaitem.Columns.AGENDAITEMTYPENUM]);
            joinItemToItemType.AddSelectColumns(amAgendaItemTable.Columns);

            JoinWhereClause joinWhere = new JoinWhereClause();
            // Agenda item number will always be unique, so pass it as the criteria
            joinWhere.Add(amAgendaItemTable[amagendaitem.Columns.AGENDAITEMNUM], agendaItemID);

            return NewDataOperation().Select<AgendaItem>(joinItemToItemType, joinWhere);
        }

        /// <summary>
        /// Finds the item whose form item number equals the document id. Once the backing document
        /// is soft deleted, the item holds the negated id, so the positive id no longer finds it.
        /// The meeting link is a left outer join, so the query can match an item that is not placed
        /// in a meeting. The type join is inner, so an item whose type row is missing is not
        /// returned.
        /// </summary>
        public AgendaItem GetItemByUnityFormDocumentId(long unityFormDocumentId)
        {
            AggregateDataObject result =
                Select.Columns(amagendaitem.Columns.All, ammeetxagendaitem.Columns.AMMEETINGNUM, ammeetxagendaitem.Columns.AGENDASECTIONNUM,
                          ammeetxagendaitem.Columns.SEQNUM, amagendaitemtype.Columns.AGENDAITEMTYPNAME)
                      .From<amagendaitem>()
                      .LeftOuterJoin<ammeetxagendaitem>()
                      .On(amagendaitem.Columns.AGENDAITEMNUM).Equals(ammeetxagendaitem.Columns.AGENDAITEMNUM)
                      .InnerJoin<amagendaitemtype>().On(amagendaitem.Columns.AGENDAITEMTYPENUM).Equals(amagendaitemtype.Columns.AGENDAITEMTYPENUM)
                      .Where.Column(amagendaitem.Columns.UFFORMITEMNUM).Equals.Value
                      .EndQuery
                      .Execute(NewDataOperation(), unityFormDocumentId);

            // No matching item gives null rather than an empty AgendaItem.
            if (result is null)
                return null;

            return new AgendaItem(result.GetDataObject<amagendaitem>(), 
                result.GetDataObject<ammeetxagendaitem>(), 
                result.GetDataObject<amagendaitemtype>());

        }

        /// <summary>
        /// Same statement as GetItemByUnityFormDocumentId but keyed by item number. The three-row
        /// constructor sets the result's type name and placement.
        /// AgendaItem.GetItemWithVirtualDataById calls this.
        /// </summary>
        public AgendaItem GetAgendaItemWithVirtualData(long agendaItemId)
        {
            AggregateDataObject result =
                Select.Columns(amagendaitem.Columns.All, ammeetxagendaitem.Columns.AMMEETINGNUM, ammeetxagendaitem.Columns.AGENDASECTIONNUM,
                          ammeetxagendaitem.Columns.SEQNUM, amagendaitemtype.Columns.AGENDAITEMTYPNAME)
                      .From<amagendaitem>()
                      .LeftOuterJoin<ammeetxagendaitem>()
                      .On(amagendaitem.Columns.AGENDAITEMNUM).Equals(ammeetxagendaitem.Columns.AGENDAITEMNUM)
                      .InnerJoin<amagendaitemtype>().On(amagendaitem.Columns.AGENDAITEMTYPENUM).Equals(amagendaitemtype.Columns.AGENDAITEMTYPENUM)
                      .Where.Column(amagendaitem.Columns.AGENDAITEMNUM).Equals.Value
                      .EndQuery
                      .Execute(NewDataOperation(), agendaItemId);

            return result is null ? null : new AgendaItem(result.GetDataObject<amagendaitem>(), result.GetDataObject<ammeetxagendaitem>(), result.GetDataObject<amagendaitemtype>());

        }

        /// <summary>
        /// Returns every text block of the item in sequence order. The type description is added as
        /// an extra select column from the joined text type row.
        /// </summary>
        public AgendaTextList GetAgendaTextList(long agendaItemID)
        {
            JoinTable amAgendaTextTable = new JoinTable(typeof( amagendatext ));
            JoinTable amAgendaTextTypeTable = new JoinTable(typeof( amagendatexttype ));

            Join joinText = new Join(amAgendaTextTable, amAgendaTextTypeTable);
            joinText.Condition.Add(amAgendaTextTypeTable[amagendatexttype.Columns.TEXTTYPENUM],
                amAgendaTextTable[amagendatext.Columns.TEXTTYPENUM]);
            joinText.AddSelectColumns(amAgendaTextTable.Columns);
            //override the description as we do not want that column
            joinText.AddSelectColumn(amAgendaTextTypeTable[amagendatexttype.Columns.AGENDATEXTDESC]);

            JoinWhereClause where = new JoinWhereClause();
            where.Add(amAgendaTextTable[amagendatext.Columns.AGENDAITEMNUM], agendaItemID, DBConnector.And);

            JoinOrderClause order = new JoinOrderClause();
            order.Add(amAgendaTextTable[amagendatext.Columns.SEQNUM]);

            return NewDataOperation().SelectList<AgendaTextList>(joinText, where, order);

        }

        public long GetDesignatedTitleFieldTextTypeNum(long agendaItemTypeNum)
        {
            long textTypeID = 0;
            WhereClause whereClause = new WhereClause();
            whereClause.Add(amaitypextexttype.Columns.AGENDAITEMTYPENUM, agendaItemTypeNum, DBConnector.And);

            // Loads all text-type links of the item type with no order, so when several carry the
            // title bit, the first one the database returns wins.
            DataObjectList<amaitypextexttype> amAgendaItemTypeTextList = 
                NewDataOperation().SelectList<DataObjectList
                <amaitypextexttype>>(whereClause);

            foreach (amaitypextexttype amAgendaItemTypeText in amAgendaItemTypeTextList)
            {
                // Bit 1 of flags marks the designated title field, and the first match is
                // returned. The result is 0 when no text type carries the flag.
                if ((amAgendaItemTypeText.flags & 1) == 1)
                {
                    textTypeID = amAgendaItemTypeText.texttypenum;
                    break;
                }
            }
            return textTypeID;
        }

        /// <summary>
        /// Finds the item's form instance of the legacy forms kind by matching the instance's
        /// object number to the item id.
        /// </summary>
        public AgendaItemFormInstance GetItemLegacyFormInstance(long itemId)
        {
            WhereClause where = new WhereClause();
            where.Add(ufforminstance.Columns.UFOBJECTNUM, itemId);
            where.Add(ufforminstance.Columns.UFINSTANCETYPE, (long)Meldanix.Common.Forms.FormType.LegacyFormsManagerForm, DBConnector.And);

            return NewDataOperation().Select<AgendaItemFormInstance>(where);
        }

        /// <summary>
        /// Returns the text block of one type on one item, with the type description joined in as
        /// GetAgendaTextList does; both conditions must match.
        /// </summary>
        public AgendaText GetAgendaText(long agendaItemID, long textTypeID)
        {
            JoinTable amAgendaTextTable = new JoinTable(typeof( amagendatext ));
            JoinTable amAgendaTextTypeTable = new JoinTable(typeof( amagendatexttype ));

            Join joinText = new Join(amAgendaTextTable, amAgendaTextTypeTable);
            joinText.Condition.Add(amAgendaTextTypeTable[amagendatexttype.Columns.TEXTTYPENUM],
                amAgendaTextTable[amagendatext.Columns.TEXTTYPENUM]);
            joinText.AddSelectColumns(amAgendaTextTable.Columns);
            //Overriding the description, since that is NVARCHAR, otherwise causes the query to barf
            joinText.AddSelectColumn(amAgendaTextTypeTable[amagendatexttype.Columns.AGENDATEXTDESC]);

            JoinWhereClause where = new JoinWhereClause();
            where.Add(amAgendaTextTable[amagendatext.Columns.AGENDAITEMNUM], agendaItemID, DBConnector.And);
            where.Add(amAgendaTextTable[amagendatext.Columns.TEXTTYPENUM], textTypeID, DBConnector.And);

            return NewDataOperation().Select<AgendaText>(joinText, where);
        }

        /// <summary>
        /// Lists the item's document links in ascending sequence. By default, links whose item
        /// number is 0 or below are left out, which keeps the links negated by
        /// FlipSupportingDocumentId hidden. excludeAgendaPackets keeps only links of the supporting
        /// document kind. Example: with links holding 812 and -640, the defaults return only 812,
        /// and both are returned when excludeMarkedDeleted is false.
        /// </summary>
        public SupportingDocumentList GetSupportingDocumentList(long agendaItemId, bool excludeAgendaPackets = false, bool excludeMarkedDeleted = true)
        {
            WhereClause where = new WhereClause();
            where.Add(amagendaitemxid.Columns.AGENDAITEMNUM, agendaItemId);
            
            if (excludeMarkedDeleted)
            {
                where.Add(amagendaitemxid.Columns.ITEMNUM, 0, DBOperator.GreaterThan);
            }
            
            if (excludeAgendaPackets)
            {
                where.Add(amagendaitemxid.Columns.AIDOCTYPEENUM, AgendaItemDocumentType.SupportingDocument);
            }
         
            //always order by sequence
            OrderClause order = new OrderClause();
            order.Add(amagendaitemxid.Columns.SEQNUM, OrderType.Ascending);

            return NewDataOperation().SelectList<SupportingDocumentList>(where, order);
        }

        /// <summary>
        /// Section counterpart of GetAgendaTextList: one section's texts in sequence order, with
        /// the type description joined in. CreateNewMeeting calls it with template section ids to
        /// find the texts it copies.
        /// </summary>
        public SectionTextList GetSectionTextList(long sectionId)
        {
            JoinTable amSectionTextTable = new JoinTable(typeof( amsectiontext ));
            JoinTable amAgendaTextTypeTable = new JoinTable(typeof( amagendatexttype ));
            Join joinText = new Join(amSectionTextTable, amAgendaTextTypeTable);
            joinText.Condition.Add(amAgendaTextTypeTable[amagendatexttype.Columns.TEXTTYPENUM],
                amSectionTextTable[amsectiontext.Columns.TEXTTYPENUM]);
            joinText.AddSelectColumns(amSectionTextTable.Columns);
            joinText.AddSelectColumn(amAgendaTextTypeTable[amagendatexttype.Columns.AGENDATEXTDESC]);
            JoinWhereClause where = new JoinWhereClause();
            where.Add(amSectionTextTable[amsectiontext.Columns.AGENDASECTIONNUM], sectionId, DBConnector.And);
            JoinOrderClause order = new JoinOrderClause();
            order.Add(amSectionTextTable[amsectiontext.Columns.SEQNUM]);

            return NewDataOperation().SelectList<SectionTextList>(joinText, where, order);

        }

        public AgendaSection GetAgendaSection(long sectionId)
        {
            WhereClause where = new WhereClause();
            where.Add( amagendasection.Columns.AGENDASECTIONNUM, sectionId);
            return NewDataOperation().Select<AgendaSection>(where);
        }

        /// <summary>
        /// The text type filter is on the joined type table rather than on the section text table.
        /// The join makes the two numbers equal, so the same rows match.
        /// </summary>
        public SectionText GetSectionText(long sectionId, long textTypeId)
        {
            JoinTable amSectionTextTable = new JoinTable(typeof( amsectiontext ));
            JoinTable amAgendaTextTypeTable = new JoinTable(typeof( amagendatexttype ));
            Join joinText = new Join(amSectionTextTable, amAgendaTextTypeTable);
            joinText.Condition.Add(amAgendaTextTypeTable[amagendatexttype.Columns.TEXTTYPENUM],
                amSectionTextTable[amsectiontext.Columns.TEXTTYPENUM]);
            joinText.AddSelectColumns(amSectionTextTable.Columns);
            joinText.AddSelectColumn(amAgendaTextTypeTable[amagendatexttype.Columns.AGENDATEXTDESC]);

            JoinWhereClause where = new JoinWhereClause();
            where.Add(amSectionTextTable[amsectiontext.Columns.AGENDASECTIONNUM], sectionId, DBConnector.And);
            where.Add(amAgendaTextTypeTable[amagendatexttype.Columns.TEXTTYPENUM], textTypeId, DBConnector.And);

            return NewDataOperation().Select<SectionText>(joinText, where);         
        }

        public SupportingDocumentList GetSupportingDocumentsForMeeting(long meetingId)
        {
            // Sync runs before the query so the list reflects the current form attachments.
            AgendaUnityFormsModule agendaUnityFormsModule = new AgendaUnityFormsModule(_session);
            agendaUnityFormsModule.SyncSupportingDocumentsForMeeting(meetingId);

            // The rest joins document links to items and items to meeting links. It keeps the
            // meeting's links that are not agenda packets and whose item number is above 0,
            // selects only document link columns and sets no order.
            JoinTable suppDocTable = new JoinTable(typeof( amagendaitemxid ));
            JoinTable itemsTable = new JoinTable(typeof( amagendaitem ));
            JoinTable itemsXmeetingTable = new JoinTable(typeof( ammeetxagendaitem ));

            Join itemToDoc = new Join(suppDocTable, itemsTable);
            itemToDoc.Condition.Add(suppDocTable[amagendaitemxid.Columns.AGENDAITEMNUM],
                itemsTable[amagendaitem.Columns.AGENDAITEMNUM]);
            itemToDoc.AddSelectColumns(suppDocTable.Columns);

            Join itemToMeeting = new Join(itemToDoc, itemsXmeetingTable);
            itemToMeeting.Condition.Add(itemsXmeetingTable[ammeetxagendaitem.Columns.AGENDAITEMNUM],
                itemsTable[amagendaitem.Columns.AGENDAITEMNUM]);

            JoinWhereClause where = new JoinWhereClause();
            where.Add(itemsXmeetingTable[ammeetxagendaitem.Columns.AMMEETINGNUM], meetingId);
            where.Add(suppDocTable[amagendaitemxid.Columns.AIDOCTYPEENUM], (long)AgendaItemDocumentType.AgendaPacket, DBOperator.NotEqual, DBConnector.And);
            where.Add(suppDocTable[amagendaitemxid.Columns.ITEMNUM], 0, DBOperator.GreaterThan, DBConnector.And);

            return NewDataOperation().SelectList<SupportingDocumentList>(itemToMeeting, where);
        }

        public void AddSupportingDocumentToAgendaItem(SupportingDocument supportingDocument)
        {
            Insert(supportingDocument);
        }

        /// <summary>
        /// Adds incrementValue to the sequence of every supporting document link on the item.
        /// Example: sequences 1, 2 and 3 with an increment of 1 become 2, 3 and 4; a negative
        /// increment shifts them down.
        /// </summary>
        public void IncrementSequenceForAgendaItemSupportingDocuments(long agendaItemId, long incrementValue)
        {
            _updateItemSequenceQuery.Execute(NewDataOperation(), incrementValue, agendaItemId);
        }

        /// <summary>
        /// Writes flags on the one link row that matches both the item and the document number. A
        /// link negated by a soft delete holds the negative number, so the positive docId no longer
        /// matches it.
        /// </summary>
        public void SetFlagsForAgendaItemSupportingDocument(long agendaItemId, long docId, long flags)
        {
            _updateItemFlagsQuery.Execute(NewDataOperation(), flags, agendaItemId, docId);
        }

        /// <summary>
        /// Same shift as IncrementSequenceForAgendaItemSupportingDocuments, applied to the form
        /// attachment rows of one attachment document type. The increment defaults to 1.
        /// </summary>
        public void IncrementSequenceForUnityFormAttachmentItemSupportingDocuments(long attachmentDocumentTypeId,
            long incrementValue = 1)
        {
            _updateUnityFormAttachItemSequenceQuery.Execute(NewDataOperation(), incrementValue, attachmentDocumentTypeId);
        }

        /// <summary>
        /// Counts the meetings of the type other than meetingId. Example: a type with meetings 5, 6
        /// and 9 and meetingId 6 gives 2, and an id that matches no meeting counts all three.
        /// </summary>
        public long MeetingCount(long meetingTypeId, long meetingId)
        {
            WhereClause where = new WhereClause();
            where.Add(ammeeting.Columns.AMMEETINGTYPENUM, meetingTypeId);
            where.Add(ammeeting.Columns.AMMEETINGNUM, meetingId, DBOperator.NotEqual, DBConnector.And);

            return NewDataOperation().SelectCount<ammeeting>(where);
        }

        public long SaveAgendaOutline(AgendaOutlineTemp outline)
        {
            // An ID of 0 means the outline is new. The insert is expected to fill in
            // AgendaOutlineID, which is then returned.
            if (outline.AgendaOutlineID == 0)
            {
                NewDataOperation().Insert(outline);
            }
            else
            {
                NewDataOperation().Update(outline);
            }

            return outline.AgendaOutlineID;
        }

        /// <summary>
        /// Stores the stream as a rendition of rootDocument in the given file type and drops the
        /// storage result. StoreRendition does the same and returns the new rendition's id.
        /// </summary>
        public void StoreDocumentRendition(Document rootDocument, Stream pageDataStream, FileType renditionFileType)
        {
            StorageProvider provider = new StorageProvider(_session);
            DocumentStorageProperties properties = new DocumentStorageProperties();
            properties.DocumentProperties.Document = rootDocument;
            properties.SystemProperties.FileType = renditionFileType;

            // Rewinds the stream so the rendition is stored from the first byte, even if the
            // caller has already read it.
            pageDataStream.Seek(0, SeekOrigin.Begin);

            using (var renditionPageData = PageData.CreatePageDataOnStream(pageDataStream, renditionFileType.Extension))
            {
                provider.StoreRendition(renditionPageData, properties);
            }
        }

        /// <summary>
        /// Returns the id of the rendition document that StorageProvider reports for the stored
        /// page data.
        /// </summary>
        public long StoreRendition(Document rootDocument, Stream pageDataStream, FileType renditionFileType)
        {
            long renditionDocId = 0;
            StorageProvider provider = new StorageProvider(_session);
            DocumentStorageProperties properties = new DocumentStorageProperties();
            properties.DocumentProperties.Document = rootDocument;
            properties.SystemProperties.FileType = renditionFileType;

            // Rewinds for the same reason as StoreDocumentRendition.
            pageDataStream.Seek(0, SeekOrigin.Begin);

            using (var renditionPageData = PageData.CreatePageDataOnStream(pageDataStream, renditionFileType.Extension))
            {
                renditionDocId = provider.StoreRendition(renditionPageData, properties).ID;
            }
            return renditionDocId;
        }

        /// <summary>
        /// Creates a new document of the target document type from a single page data object built
        /// on the stream, with the given file type and keywords. The document type is found by id
        /// in the session's full list of document types.
        /// </summary>
        public Document CreateDocumentInDMS(Stream pageDataStream, long sourceDocTypeID, 
            Meldanix.Common.Core.Keywords.KeywordRecordList sourceKeywords, 
            long targetDocTypeID, FileType targetFileType)
        {
            StorageProvider provider = null;
            DocumentType docType = null;
            DocumentStorageProperties properties = new DocumentStorageProperties();

            provider = new StorageProvider(_session);
            docType = DocumentType.GetDocumentTypes(_session).Find(targetDocTypeID);

            // The stream is not rewound here, so the caller must position it at the start.
            using (var pageData = PageData.CreatePageDataOnStream(pageDataStream, targetFileType.Extension))
            {
                properties.DocumentProperties.DocumentType = docType;
                properties.SystemProperties.FileType = targetFileType;
                properties.KeywordProperties.KeywordRecords = sourceKeywords;

                return provider.StoreNewDocument(new PageDataList(pageData), properties);

            }
        }

        /// <summary>
        /// Example: for meeting type 4 and document type 120, with map (4, 120) pointing to 0 and
        /// map (4, 0) pointing to 77, the result is 77, because a zero target counts as no match.
        /// With no maps at all the result is 0.
        /// </summary>
        public long GetTargetDocumentType(long meetingTypeId, long documentTypeId)
        {
            long targetDocType = 0;
            ampublishmap docMap = null;

            // first check for a document map based on the meetingtype to a specific document type, not using document filter
            IEnumerable<ampublishmap> docMaps = Select.From<ampublishmap>()
                .Where.Column(ampublishmap.Columns.AMMEETINGTYPENUM).Equals.Value
                .And.Column(ampublishmap.Columns.ITEMTYPENUM).Equals.Value
                .OrderDescendingBy.Column(ampublishmap.Columns.AMPUBLISHMAPNUM)
                .EndQuery
                .ExecuteList<ampublishmap>(NewDataOperation(), meetingTypeId, documentTypeId);
            // A mapping for this exact document type takes priority, and the highest map number
            // wins when there are several. If none is found, or its target is 0, the lookup falls
            // back to the item type 0 default for the meeting type. It returns 0 when neither
            // exists.
            if (docMaps.TryGetFirstItem(out docMap))
            {
                targetDocType = docMap.publishitemtypenum;
            }

            //if no doc type exist for the specific document type then get the default
            if (targetDocType == 0)
            {
                docMaps = Select.From<ampublishmap>()
                    .Where.Column(ampublishmap.Columns.AMMEETINGTYPENUM).Equals.Value
                    .And.Column(ampublishmap.Columns.ITEMTYPENUM).Equals.Value
                    .OrderDescendingBy.Column(ampublishmap.Columns.AMPUBLISHMAPNUM)
                    .EndQuery
                    .ExecuteList<ampublishmap>(NewDataOperation(), meetingTypeId, 0);
                if (docMaps.TryGetFirstItem(out docMap))
                    targetDocType = docMap.publishitemtypenum;
            }

            return targetDocType;
        }

        /// <summary>
        /// Looks up one document log row by its own number and wraps it; an unknown number gives
        /// null.
        /// </summary>
        public AgendaDocumentLogEntry GetAgendaDocumentLogEntry(long agendaDocLogEntry)
        {
            AgendaDocumentLogEntry retEntry = null;
            amagendadoclog result = Select.From<amagendadoclog>()
                .Where.Column(amagendadoclog.Columns.AGENDADOCLOGNUM).Equals.Value
                .EndQuery
                .Execute<amagendadoclog>(NewDataOperation(), agendaDocLogEntry);

            if (result is not null)
            {
                retEntry = new AgendaDocumentLogEntry(result);
            }

            return retEntry;
        }

        public void AddPublishedDocument(PublishedDocument publishedDocument)
        {
            Insert(publishedDocument);
        }
        

        /// <summary>
        /// Builds a new published record stamped with the data source's clock rather than the local
        /// one, and saves it through PublishedDocument.Add. itemNum becomes the document id and
        /// publishedItemNum the published document id. agendaItemId and publishRevision default to
        /// 0. The flags and type are stored as their enum numbers. Needs the session constructor.
        /// </summary>
        public void AddPublishedDocumentRecord(long meetingId, PublishType publishType,
            PublishFlags publishFlags, long itemNum, long publishedItemNum, long agendaItemId = 0, long publishRevision = 0)
        {
            PublishedDocument newPublished = new PublishedDocument();
            newPublished.IsNew = true;
            newPublished.DateCreated = DataSource.GetDataSourceTime(_session.DataSourceName);
            newPublished.MeetingID = meetingId;
            newPublished.PublishedDocumentID = publishedItemNum;
            newPublished.PublishType = (long)publishType;
            newPublished.DocumentID = itemNum;
            newPublished.ItemID = agendaItemId;
            newPublished.Flags = (long)publishFlags;
            newPublished.DocumentRevisionId = publishRevision;

            PublishedDocument.Add(_session, newPublished);
        }

        /// <summary>
        /// Keeps the meeting's records whose publish type is one of five packet or item kinds. The
        /// nested clause ORs the five types and is then ANDed with the meeting filter. Other types,
        /// such as the combined supporting document publish, are left out.
        /// </summary>
        public PublishedDocumentList GetPublishedPrimaryDocumentsList(long meetingId)
        {
            WhereClause where = new WhereClause();
            where.Add(ampublish.Columns.AMMEETINGNUM, meetingId, DBOperator.Equal, DBConnector.And);

            WhereClause whereNest = new WhereClause();
            whereNest.Add(ampublish.Columns.PUBLISHTYPE, PublishType.publishPacketOnly,
                DBOperator.Equal, DBConnector.Or);
            whereNest.Add(ampublish.Columns.PUBLISHTYPE, PublishType.publishPacketPlusAttachedMtgs,
                DBOperator.Equal, DBConnector.Or);
            whereNest.Add(ampublish.Columns.PUBLISHTYPE, PublishType.publishPacketPlusDocs,
                DBOperator.Equal, DBConnector.Or);
            whereNest.Add(ampublish.Columns.PUBLISHTYPE, PublishType.publishSelectedItem,
                DBOperator.Equal, DBConnector.Or);
            whereNest.Add(ampublish.Columns.PUBLISHTYPE, PublishType.publishMeetingItemAndAttachments,
                DBOperator.Equal, DBConnector.Or);

            where.Add(whereNest, DBConnector.And);

            return NewDataOperation().SelectList<PublishedDocumentList>(where);
        }

        /// <summary>
        /// Deletes one record by its own publish number. DeletePublishDocumentRecord instead
        /// deletes every record for a published document number.
        /// </summary>
        public void DeletePublishedDocumentRecord(long amPublishId)
        {
            WhereClause where = new WhereClause();
            where.Add(ampublish.Columns.AMPUBLISHNUM, amPublishId);

            NewDataOperation().Delete<ampublish>(where);
        }

        /// <summary>
        /// Counterpart of GetPublishedPrimaryDocumentsList that keeps only the meeting's combined
        /// supporting document publishes.
        /// </summary>
        public PublishedDocumentList GetPublishedSupportingDocumentsList(long meetingId)
        {
            WhereClause where = new WhereClause();
            where.Add(ampublish.Columns.AMMEETINGNUM, meetingId, DBOperator.Equal, DBConnector.And);
            where.Add(ampublish.Columns.PUBLISHTYPE, (long)PublishType.publishSupportingDocumentOnlyCombined,
                DBOperator.Equal, DBConnector.And);

            return NewDataOperation().SelectList<PublishedDocumentList>(where);
        }

        public void SetMeetingPublishFlag(long meetingID, PublishState publishState)
        {
            WhereClause whereMeeting = new WhereClause();
            whereMeeting.Add(ammeeting.Columns.AMMEETINGNUM, meetingID, DBOperator.Equal, DBConnector.None);

            ammeeting meeting = NewDataOperation().Select<ammeeting>(whereMeeting);
            // Assumes the meeting exists; a missing meeting would fail here.
            meeting.ispublished = (long)publishState;
            // The full meeting row is written back after ispublished changes. UpdateMeetingFlags,
            // by contrast, sets a single column without loading the row.
            UpdateDataObject(meeting);
        }
        
        public void SaveAgendaOutlineSection(AgendaOutlineSectionTemp section)
        {
            // An ID of 0 means the section is new and is inserted; any other ID is updated.
            if (section.ID == 0)
            {
                NewDataOperation().Insert(section);
            }
            else
            {
                NewDataOperation().Update(section);
            }
        }

        public void SaveSectionText(SectionText sectionText)
        {
            // An ID of 0 means the section text is new and is inserted; any other ID is updated.
            if (sectionText.ID == 0)
            {
                NewDataOperation().Insert(sectionText);
            }
            else
            {
                NewDataOperation().Update(sectionText);
            }
        }

        #region Delete Methods

        public void DeleteAgendaOutline(long agendaOutlineId)
        {
            //Ok, delete the outline.
            WhereClause outlineWhere = new WhereClause();
            outlineWhere.Add(amagendaouttemp.Columns.AGENDAOUTLINENUM, agendaOutlineId);
            // Deletes the outline row first and then its template sections. These are separate
            // operations, so a failure in between leaves orphaned sections.
            NewDataOperation().Delete<amagendaouttemp>(outlineWhere);

            //now delete the sections.
            WhereClause sectionsWhere = new WhereClause();
            sectionsWhere.Add(amagendasectemp.Columns.AGENDAOUTLINENUM, agendaOutlineId);
            NewDataOperation().Delete<amagendasectemp>(sectionsWhere);
        }

        #endregion

        /// <summary>
        /// Creates a meeting and its agenda outline from the meeting type's outline template. Each
        /// template section becomes a new section with its texts copied, plus a section-flagged
        /// agenda item linked to the meeting. newSections maps template section ids to the new
        /// sections for the parent pass. The new outline takes the template's name and flags.
        /// </summary>
        public long CreateNewMeeting(Element meetingElm)
        {
            Meeting meeting = new Meeting(meetingElm);
            // The insert must come first so that meeting.ID is assigned before the outline and
            // link rows use it.
            NewDataOperation().Insert(meeting);

            MeetingType meetingType = GetMeetingType(meeting.MeetingTypeID);
            // This assumes the meeting type and its outline template exist; a null result would
            // fail on the next line.
            AgendaOutlineTemp outlineTemp = GetAgendaOutlineTemp(meetingType.ID);

            AgendaOutline outline = new AgendaOutline
                { Name = outlineTemp.Name, MeetingID = meeting.ID, Flags = outlineTemp.Flags };

            NewDataOperation().Insert(outline);

            Dictionary<long, AgendaSection> newSections = new Dictionary<long, AgendaSection>();

            AgendaOutlineSectionTempList oldSections =
                GetAgendaOutlineSectionTempList(outlineTemp.AgendaOutlineID);
            foreach (var oldSection in oldSections)
            {
                // Name, flags and sequence come from the template. The parent is set in the second
                // pass, once every new section has an id.
                AgendaSection newSection = new AgendaSection
                {
                    AgendaOutlineID = outline.ID,
                    Flags = oldSection.Flags,
                    Name = oldSection.Name,
                    Sequence = oldSection.Sequence
                };
                NewDataOperation().Insert(newSection);

                // Texts are read by the template section id. Each copy is attached to the new
                // section's id and keeps its text type, sequence and flags.
                foreach (var oldSectionText in GetSectionTextList(oldSection.ID))
                {
                    SectionText newSectionText = new SectionText
                    {
                        AgendaSectionID = newSection.ID,
                        Description = oldSectionText.Description,
                        Flags = oldSectionText.Flags,
                        Sequence = oldSectionText.Sequence,
                        Text = oldSectionText.Text,
                        TextTypeID = oldSectionText.TextTypeID
                    };
                    NewDataOperation().Insert(newSectionText);
                }

                //Keep a dictionary of the old temp section and the new agenda section
                newSections.Add(oldSection.ID, newSection);

                // Each section also gets an agenda item flagged as a section, linked to the
                // meeting and section through the cross table. GetAgendaItems filters these items
                // out by requiring the section flag to be 0.
                AgendaItem newItem = new AgendaItem
                {
                    Title = newSection.Name,
                    Number = newSection.Number,
                    IsSection = true
                };
                NewDataOperation().Insert(newItem);

                MeetingXAgendaItem xItem = new MeetingXAgendaItem
                {
                    MeetingID = meeting.ID,
                    SectionID = newSection.ID,
                    ItemID = newItem.ID
                };
                NewDataOperation().Insert(xItem);
            }

            //Loop through the sections again and handle parental relationships
            foreach (var oldSection in oldSections)
            {
                // Parent links are set in a second pass because a parent section can come after
                // its child in the list, and its new ID only exists after its insert. Sections
                // whose parent id is not in this outline keep no parent.
                if (oldSection.ParentID > 0 && newSections.ContainsKey(oldSection.ParentID))
                {
                    // Example: template section 30 with parent 20, copied as new sections 130 and
                    // 120, gets parent 120.
                    AgendaSection parent = newSections[oldSection.ParentID];
                    AgendaSection child = newSections[oldSection.ID];

                    child.ParentID = parent.ID;
                    NewDataOperation().Update(child);
                }
            }

            // Returns the id that the first insert set.
            return meeting.ID;
        }

        public MeetingType GetMeetingType(long meetingTypeId)
        {
            WhereClause where = new WhereClause();
            where.Add(ammeetingtype.Columns.AMMEETINGTYPENUM, meetingTypeId);

            return NewDataOperation().Select<MeetingType>(where);
        }

        /// <summary>
        /// Finds the template through the outline number stored on the meeting type and selects
        /// only template columns.
        /// </summary>
        public AgendaOutlineTemp GetAgendaOutlineTemp(long meetingTypeId)
        {
            JoinTable tableMeetingType = new JoinTable(typeof( ammeetingtype ));
            JoinTable tableOutlineTemp = new JoinTable(typeof( amagendaouttemp ));

            Join j = new Join(tableMeetingType, tableOutlineTemp);
            j.Condition.Add(tableMeetingType[ammeetingtype.Columns.AGENDAOUTLINENUM],
                tableOutlineTemp[amagendaouttemp.Columns.AGENDAOUTLINENUM]);
            j.AddSelectColumns(tableOutlineTemp.Columns);

            JoinWhereClause where = new JoinWhereClause();
            where.Add(tableMeetingType[ammeetingtype.Columns.AMMEETINGTYPENUM], meetingTypeId);

            return NewDataOperation().Select<AgendaOutlineTemp>(j, where);
        }

        /// <summary>
        /// Loads the template sections of one outline template. CreateNewMeeting sets parents in a
        /// separate pass, so its copy does not depend on the order these rows come back in.
        /// </summary>
        public AgendaOutlineSectionTempList GetAgendaOutlineSectionTempList(long agendaOutlineTempId)
        {
            WhereClause where = new WhereClause();
            where.Add(amagendasectemp.Columns.AGENDAOUTLINENUM, agendaOutlineTempId);

            OrderClause order = new OrderClause();
            order.Add(amagendasectemp.Columns.PARENTSECNUM);

            return NewDataOperation().SelectList<AgendaOutlineSectionTempList>(where);
        }

        /// <summary>
        /// Returns the item types allowed for a meeting by going from the meeting to its type, to
        /// the type's item type links, to the item types. The rows match GetTypeItems for the
        /// meeting's type, reached from a meeting number instead.
        /// </summary>
        public AgendaItemTypeList GetAgendaItemTypeList(long meetingId)
        {
            //Table Setup
            JoinTable meetingTable = new JoinTable(typeof(ammeeting));
            JoinTable meetingTypeTable = new JoinTable(typeof(ammeetingtype));
            JoinTable typeXTable = new JoinTable(typeof(ammeettypexit));
            JoinTable itemTypeTable = new JoinTable(typeof(amagendaitemtype));

            //JOIN 1 - Meeting to MeetingType
            Join j1 = new Join(meetingTable, meetingTypeTable);
            j1.Condition.Add(meetingTable[ammeeting.Columns.AMMEETINGTYPENUM],
                meetingTypeTable[ammeetingtype.Columns.AMMEETINGTYPENUM]);

            //JOIN 2 - MeetingType to MeetingTypeXItemType
            Join j2 = new Join(j1, typeXTable);
            j2.Condition.Add(meetingTypeTable[ammeetingtype.Columns.AMMEETINGTYPENUM],
                typeXTable[ammeettypexit.Columns.AMMEETINGTYPENUM]);

            //JOIN 3 - MeetingTypeXItemType to ItemType
            Join j3 = new Join(j2, itemTypeTable);
            j3.Condition.Add(typeXTable[ammeettypexit.Columns.AGENDAITEMTYPENUM],
                itemTypeTable[amagendaitemtype.Columns.AGENDAITEMTYPENUM]);

            j3.AddSelectColumns(itemTypeTable.Columns);

            //WHERE
            JoinWhereClause where = new JoinWhereClause();
            where.Add(meetingTable[ammeeting.Columns.AMMEETINGNUM], meetingId);

            return NewDataOperation().SelectList<AgendaItemTypeList>(j3, where);
        }

        public AgendaItemType GetAgendaItemType(long agendaItemTypeId)
        {
            WhereClause where = new WhereClause();
            where.Add(amagendaitemtype.Columns.AGENDAITEMTYPENUM, agendaItemTypeId);

            return NewDataOperation().Select<AgendaItemType>(where);
        }

        /// <summary>
        /// Counts link rows for the item type and supporting document type pair;
        /// AgendaItemType.DoesTypeUseSupportingDocumentType wraps this.
        /// </summary>
        public Boolean DoesAgendaItemTypeUseSupportingDocumentType(long agendaItemTypeId, long supportingDocumentTypeId)
        {
            WhereClause where = new WhereClause();
            where.Add(amaitypexsupportdoctype.Columns.AGENDAITEMTYPENUM, agendaItemTypeId);
            where.Add(amaitypexsupportdoctype.Columns.AMSUPPDOCTYPENUM, supportingDocumentTypeId, DBConnector.And);

            return NewDataOperation().SelectCount<amaitypexsupportdoctype>(where) > 0;
        }

        /// <summary>
        /// Gets a list of meetings for a given meeting type
        /// </summary>
        public MeetingList GetMeetingListByType(long typeID)
        {
            WhereClause where = new WhereClause();
            where.Add(ammeeting.Columns.AMMEETINGTYPENUM, typeID);

            return NewDataOperation().SelectList<MeetingList>(where);
        }

        /// <summary>
        /// Gets a list of meetings, other than the passed in meeting, that contain an item of any of the specified
        /// agenda item types, ordered by meeting time
        /// </summary>
        public MeetingList GetMeetingList(AgendaItemTypeList agendaItemTypes, long meetingId)
        {
            JoinTable meetingTable = new JoinTable(typeof(ammeeting));
            JoinTable meetingXItemTable = new JoinTable(typeof(ammeetxagendaitem));
            JoinTable agendaItemTable = new JoinTable(typeof(amagendaitem));

            //Meetings to Bridge
            Join meetingXItemJoin = new Join(meetingTable, meetingXItemTable);
            meetingXItemJoin.Condition.Add(meetingTable[ammeeting.Columns.AMMEETINGNUM],
                meetingXItemTable[ammeetxagendaitem.Columns.AMMEETINGNUM]);
            meetingXItemJoin.AddSelectColumns(meetingTable.Columns);

            //Bridge to Item
            Join itemJoin = new Join(meetingXItemJoin, agendaItemTable);
            itemJoin.Condition.Add(meetingXItemTable[ammeetxagendaitem.Columns.AGENDAITEMNUM],
                agendaItemTable[amagendaitem.Columns.AGENDAITEMNUM]);

            //Where clause
            JoinWhereClause where = new JoinWhereClause();

            //Each item type gets its own clause, joined with OR
            JoinWhereClause itemTypeWhere = new JoinWhereClause();
            // Each type adds an equality clause joined with OR. The meeting-id exclusion is ANDed
            // on top, and DISTINCT stops duplicate meetings when several items match.
            foreach (AgendaItemType itemType in agendaItemTypes)
            {
                // Example: types 3 and 7 build (type = 3) OR (type = 7), which is then ANDed with
                // meeting number <> meetingId.
                JoinWhereClause itemTypeNotin = new JoinWhereClause();
                itemTypeNotin.Add(agendaItemTable[amagendaitem.Columns.AGENDAITEMTYPENUM], itemType.ID);
                itemTypeWhere.Add(itemTypeNotin, DBConnector.Or);
            }
            where.Add(itemTypeWhere);

            where.Add(meetingTable[ammeeting.Columns.AMMEETINGNUM], meetingId, DBOperator.NotEqual, DBConnector.And);

            //Now for the order by
            JoinOrderClause orderBy = new JoinOrderClause();
            orderBy.Add(meetingTable[ammeeting.Columns.AMMEETINGTIME], OrderType.Ascending);

            //Execute the query
            DataOperation op = NewDataOperation();
            op.UseDistinct = true;
            return op.SelectList<MeetingList>(itemJoin, where, orderBy);
        }

        public MeetingList GetMeetingListForCopyTo(long meetingId, long agendaItemTypeID)
        {
            // This is the local server date at midnight, not the data source time. Meetings
            // earlier today still qualify because the comparison is >=.
            DateTime dataSourceTime = System.DateTime.Now.Date;
            // Arguments follow copyToMeetingList's placeholders. Each row is a meeting whose type
            // allows the item type, in time-then-number order, and each is built into a Meeting
            // with the session.
            IEnumerable<AggregateDataObject> meetings = copyToMeetingList.ExecuteList(NewDataOperation(), meetingId, dataSourceTime, agendaItemTypeID);

            var meetingList = new MeetingList();
            foreach (AggregateDataObject meetingElement in meetings)
            {
                Meeting meeting = new Meeting(_session, meetingElement.GetDataObject<ammeeting>());
                meetingList.Add(meeting);
            }
            return meetingList;           
        }

        public MeetingList GetMeetingListForCopyMutipleTo(List<long> agendaItemTypeIDs, long meetingID)
        {
            DateTime dataSourceTime = System.DateTime.Now.Date;
            // The In list gives one row per meeting and allowed requested type. The counting below
            // turns that into the meetings whose type allows every requested type. Rows arrive in
            // time-then-number order, so a meeting is added when its last needed row arrives.
            IEnumerable<AggregateDataObject> meetings = 
                copyMultipleMeetingList.ExecuteList(NewDataOperation(), meetingID, dataSourceTime, new InClauseList(agendaItemTypeIDs));

            MeetingList meetingList = new MeetingList();
            Dictionary<long, int> meetingItemTypes = new Dictionary<long, int>();
            
            foreach (AggregateDataObject meetingElement in meetings)
            {
                Meeting meeting = new Meeting(_session, meetingElement.GetDataObject<ammeeting>());
                // TryGetValue leaves iValue at 0 when the meeting is not yet in the dictionary, so
                // the first sighting gives a count of 1 and uses Add.
                int iValue = 0;
                meetingItemTypes.TryGetValue(meeting.ID, out iValue);
                iValue++;
                if (iValue == 1)
                {
                    meetingItemTypes.Add(meeting.ID, iValue);
                }
                else
                {
                    meetingItemTypes[meeting.ID] = iValue;
                }

                // A meeting is kept only once it has shown up as many times as there are requested
                // item types. This relies on each (meeting, item type) pair appearing once in the
                // results. Example: with types {3, 7}, a meeting with rows for both reaches count
                // 2 and is added, while a meeting with only type 3 is skipped. If
                // agendaItemTypeIDs contains duplicates, its Count exceeds the distinct matches
                // and such meetings are never returned.
                if (iValue == agendaItemTypeIDs.Count)
                {
                    meetingList.Add(meeting);
                }
            }
            return meetingList;
        }

        /// <summary>
        /// Loads the meeting with its type name joined in from the meeting type table.
        /// </summary>
        public Meeting GetMeeting(long meetingId)
        {
            JoinTable meetingTable = new JoinTable(typeof(ammeeting));
            JoinTable meetingTypeTable = new JoinTable(typeof(ammeetingtype));

            //Meetings to Meeting Type
            Join meetingJoin = new Join(meetingTable, meetingTypeTable);
            meetingJoin.Condition.Add(meetingTable[ammeeting.Columns.AMMEETINGTYPENUM],
                meetingTypeTable[ammeetingtype.Columns.AMMEETINGTYPENUM]);
            meetingJoin.AddSelectColumns(meetingTable.Columns);
            meetingJoin.AddSelectColumn(meetingTypeTable[ammeetingtype.Columns.AMMEETINGTYPENAME]);

            //Where clause
            JoinWhereClause where = new JoinWhereClause();
            where.Add(meetingTable[ammeeting.Columns.AMMEETINGNUM], meetingId);

            return NewDataOperation().Select<Meeting>(meetingJoin, where);

        }

        /// <summary>
        /// Clears a deleted document out of the agenda tables. Published records and document log
        /// rows are deleted, supporting document links are removed or negated by
        /// DeleteSupportingDocumentRecord, and any backing item is flipped. Published records are
        /// matched by published document number, so deleting a published output finds its record
        /// there.
        /// </summary>
        internal void DeleteDocument(Document document)
        {
            long documentsDeleted = 0;
            // Each record kind is checked and removed on its own, so a document can be counted in
            // more than one table. The total is used only for the trace message.
            if (IsPublishedDocument(document.ID))
                documentsDeleted += DeletePublishDocumentRecord(document.ID);

            if (IsAgendaDocument(document.ID))
                documentsDeleted += DeleteAgendaDocumentRecord(document.ID);

            if (IsSupportingDocument(document.ID))
                documentsDeleted += DeleteSupportingDocumentRecord(document.ID);

            // This runs whether or not the earlier checks matched, so any agenda item backed by
            // this document gets its form item number negated. Its row count is not added to
            // documentsDeleted.
            FlipAgendaItemFormDocumentId(document.ID);

            if (documentsDeleted > 0)
            {
                TraceLogWriter.Write("{0} '{1}': Deleted {2} agenda document rows", document.ID, document.Name,
                    documentsDeleted);
            }
        }

        internal void SetDeletedAgendaItemToShowPurged(Document document)
        {
            // The document id is negated because a prior delete has already flipped the form item
            // number to its negative. The matching row is then set to -1. Example: id 500 matches
            // the row holding -500 and sets it to -1.
            SetAgendaItemToShowPurged(document.ID * -1);
            TraceLogWriter.Write("{0} '{1}': Purged agenda document", document.ID, document.Name);
        }

        /// <summary>
        /// The id must be the value the item now holds, that is, the negated one, because the flip
        /// matches the form item number exactly and negates it.
        /// </summary>
        internal void UndeleteDocumentByID(long documentID)
        {
            FlipAgendaItemFormDocumentId(documentID);
        }

        /// <summary>
        /// Same rule for one item's supporting document link: pass the negated number now on the
        /// link row, and it becomes positive again.
        /// </summary>
        internal void UndeleteSupportingDocument(long documentID, long itemID)
        {
            FlipSupportingDocumentId(documentID, itemID);
        }


        internal Meeting GetNextMeeting(long nextMeetingTypeId, DateTime lastMeetingDate)
        {
            Meeting nextMeeting = null;

            IEnumerable<AggregateDataObject> meetingList = _MeetingListQuery.ExecuteList(NewDataOperation(),
                nextMeetingTypeId, lastMeetingDate);

            // Only the earliest meeting strictly after lastMeetingDate is returned, because the
            // query sorts by time ascending. The result is null when none exists.
            if (meetingList != null && meetingList.HasItems())
            {
                nextMeeting = new Meeting(_session, meetingList.First().GetDataObject<ammeeting>(), meetingList.First().GetDataObject<ammeetingtype>());
            }
            return nextMeeting;
        }

        /// <summary>
        /// Example: a type 5 meeting with no next type set finds the earliest later type 5 meeting;
        /// with next type 8 it looks among type 8 meetings. A meeting at exactly the current time
        /// is not later, so it is skipped.
        /// </summary>
        public Meeting GetNextMeeting(Meeting currentMeeting)
        {
            // check for the next recommended meeting type
            var typeId = currentMeeting.NextMeetingTypeID;

            // if it is not specified, assume to use the same meeting type
            if (typeId == 0)
                typeId = currentMeeting.MeetingTypeID;

            return GetNextMeeting(typeId, currentMeeting.Time);
        }

        internal AgendaTextTypeList GetFieldTypes()
        {
            return NewDataOperation().SelectList<AgendaTextTypeList>();
        }

        internal SortedList<long, AgendaTextType> GetFieldTypesForForm(long formID, long formRevisionNumber)
        {
            // Finds the fields of the form revision whose data type is the agenda text type kind
            // and whose default value equals a text type number. Each row therefore pairs a field
            // with the text type it names.
            IEnumerable<AggregateDataObject> aggResults = _getAgendaTextTypeByFormQuery.ExecuteList(NewDataOperation(), formID, formRevisionNumber, 
                (long)AgendaItemFieldType.AgendaTextType);

            // Example: field keys ending in 2 and 10 sort as 2 then 10 by number, not in string
            // order.
            SortedList<long, AggregateDataObject> sortedTextFields = new SortedList<long, AggregateDataObject>();
            foreach (AggregateDataObject aggResult in aggResults)
            {
                // The key is the trailing digits of the field key, and the sorted list orders
                // fields by that number. A key with no trailing digits gives an unsuccessful
                // Match, not null, so the value stays 0. Only the first field seen for each number
                // is kept.
                Match match = Regex.Match(aggResult.GetDataObject<uffield>().uffieldkey, @"\d+$");
                long idVal = 0;
                if (match is not null)
                {
                    long.TryParse(match.Value, out idVal);
                }
                if (!sortedTextFields.ContainsKey(idVal))
                {
                    sortedTextFields.Add(idVal, aggResult);
                }
            }

            SortedList<long, AgendaTextType> formTextTypes = new SortedList<long, AgendaTextType>();
            foreach (KeyValuePair<long, AggregateDataObject> kvp in sortedTextFields)
            {
                // The result is keyed by the trailing number of the field source parameter, walked
                // in field-key order. If two fields share a source number, the one with the lower
                // field-key number wins. Regex.Match never returns null, so the null checks are
                // always true.
                Match match = Regex.Match(kvp.Value.GetDataObject<uffield>().fieldsourceparam, @"\d+$");
                long idVal = 0;
                if (match is not null)
                {
                    long.TryParse(match.Value, out idVal);
                }
                if (!formTextTypes.ContainsKey(idVal))
                {
                    formTextTypes.Add(idVal, new AgendaTextType(kvp.Value.GetDataObject<amagendatexttype>()));
                }
            }

            return formTextTypes;
        }

        /// <summary>
        /// Tags come back with no order; motion types, below, are ordered by sequence.
        /// </summary>
        internal MotionTagList GetMotionTags()
        {
            return _getMotionTagsQuery.ExecuteListAs<MotionTagList>(NewDataOperation());
        }

        internal MotionTypeList GetMotionTypes()
        {
            return _getMotionTypesQuery.ExecuteListAs<MotionTypeList>(NewDataOperation());
        }

        internal void UpdateMotionTypes(List<MotionType> motionTypes)
        {
            // All changes in the list share one DataOperation and run in list order.
            DataOperation op = NewDataOperation();

            foreach (MotionType motionType in motionTypes)
            {
                // A deleted entry is removed by ID. A negative ID marks a client-side new entry:
                // the ID is reset to 0 so the insert assigns a real one. The temporary ID is kept
                // so callers can match the new row back to it.
                if (motionType.Deleted)
                {
                    WhereClause where = new WhereClause();
                    where.Add(ammotiontype.Columns.MOTIONTYPENUM, motionType.ID);
                    op.Delete<MotionType>(where);
                }
                else if (motionType.ID < 0)
                {
                    motionType.TemporaryID = motionType.ID;
                    motionType.ID = 0;

                    op.Insert(motionType);
                }
                else
                {
                    op.Update(motionType);
                }
            }
        }

        internal void UpdateMotionResultTypes(List<MotionResultType> motionResultTypes)
        {
            // Shares one DataOperation across the list.
            DataOperation op = NewDataOperation();

            foreach (MotionResultType motionResultType in motionResultTypes)
            {
                // Every entry is updated, because this path has no insert or delete.
                op.Update(motionResultType);
            }
        }

        public MeetingTypeXMotionTypeList GetMotionTypeMappings()
        {
            return _getMotionTypeMappingsQuery.ExecuteListAs<MeetingTypeXMotionTypeList>(NewDataOperation());
        }

        public void UpdateMotionTypeXMeetingTypeMappings(MeetingTypeXMotionTypeList meetingTypeMappings)
        {
            DataOperation op = NewDataOperation();
            WhereClause where = new WhereClause();
            where.Add(ammtgtypexmotiontype.Columns.AMMEETINGTYPENUM, 0, DBOperator.GreaterThanOrEqual);

            // Removes every mapping whose meeting type number is 0 or more, which in effect clears
            // the table, and then inserts the full list. An empty or null list leaves no mappings.
            op.Delete<MeetingTypeXMotionType>(where);
            if (meetingTypeMappings is not null && meetingTypeMappings.Count > 0)
                op.Insert(meetingTypeMappings);
        }

        internal void UpdateMinutesFlags(long flags)
        {
            // -1 means the flags were never set, so nothing is written.
            if (flags > -1) //Data Object value set to -1 initially. 
            {
                DataOperation op = NewDataOperation();

                //If there is a settings record, then update it. Otherwise create one.
                if (op.SelectCount<amsettings>() > 0)
                {
                    amsettings settings = op.Select<amsettings>();
                    settings.amminutesflags = flags;

                    WhereClause where = new WhereClause();
                    where.Add(amsettings.Columns.AMMINUTESFLAGS, flags, DBOperator.NotEqual);
                    // The update carries the condition that the stored flags differ from the new
                    // value, so an unchanged value writes nothing. Example: stored 4 with new 4
                    // changes nothing, while new 6 replaces 4.
                    op.Update(settings, where);
                }
                else
                {
                    // When no settings row exists yet, a new Settings object marked new is
                    // inserted with the minutes flags.
                    Settings settings = new Settings();
                    settings.IsNew = true;
                    settings.MinutesFlags = flags;

                    op.Insert(settings);
                }
            }
        }

        /// <summary>
        /// Small icons are item data rows of the icon kind with status 0; GetLargeIcons uses the
        /// window object kind with the same status. Each row is wrapped with the data source name.
        /// </summary>
        internal DataObjectList<IconInfo> GetSmallIcons()
        {
            DataObjectList<IconInfo> iconList = new DataObjectList<IconInfo>();
            //Get icon ids of small icons
            DataObjectList<itemdata> iconIds = _getIconIDsQuery.ExecuteList<itemdata>(
                NewDataOperation(),
                (long)DocumentKWDataTypes.Icon, 0);

            foreach (itemdata icon in iconIds)
            {
                iconList.Add(new IconInfo(DataSourceName, icon));
            }

            return iconList;
        }

        internal DataObjectList<IconInfo> GetLargeIcons()
        {
            DataObjectList<IconInfo> iconList = new DataObjectList<IconInfo>();
            //Get Icon id of large icons
            DataObjectList<itemdata> iconIds = _getIconIDsQuery.ExecuteList<itemdata>(
                NewDataOperation(),
                (long)DocumentKWDataTypes.WinObject, 0);

            foreach (itemdata icon in iconIds)
            {
                iconList.Add(new IconInfo(DataSourceName, icon));
            }

            return iconList;
        }

        /// <summary>
        /// Returns every settings row, unfiltered, as a SettingList.
        /// </summary>
        public SettingList GetSettings()
        {
            SettingList ret = null;

            IQuery query = Select.From<amsettings>().EndQuery;

            ret = query.ExecuteListAs<SettingList>(NewDataOperation());

            return ret;
        }

        /// <summary>
        /// Returns the compile options linked to the meeting's type by going from options to the
        /// type-to-option links, then to the meeting by type number, filtered on the meeting
        /// number. Each row's option part is wrapped in a CompileOption, in no set order.
        /// </summary>
        public CompileOptionList GetCompileOptions(long meetingID)
        {
            IQuery query = Select.From<amcompile>()
                .InnerJoin<ammtgtypexcompile>().On(amcompile.Columns.AMCOMPILENUM).Equals(ammtgtypexcompile.Columns.AMCOMPILENUM)
                .InnerJoin<ammeeting>().On(ammeeting.Columns.AMMEETINGTYPENUM).Equals(ammtgtypexcompile.Columns.AMMEETINGTYPENUM)
                .Where.Column(ammeeting.Columns.AMMEETINGNUM).Equals.Value
                .EndQuery;

            IEnumerable<AggregateDataObject> compileOptionsQuery = query.ExecuteList(NewDataOperation(), meetingID);
            CompileOptionList compileOptions = new CompileOptionList();
            foreach (AggregateDataObject aggObj in compileOptionsQuery)
            {
                compileOptions.Add(new CompileOption(aggObj.GetDataObject<amcompile>()));
            }

            return compileOptions;
        }

        internal ShorthandTypeList GetShorthandTypes()
        {
            return _getShorthandTypesQuery.ExecuteListAs<ShorthandTypeList>(NewDataOperation());
        }

        /// <summary>
        /// Works like UpdateMotionTypes, except that a new entry's temporary id is not kept and
        /// existing entries are written only when Altered is set.
        /// </summary>
        internal void UpdateShorthandTypes(List<ShorthandType> shorthandTypes)
        {
            DataOperation op = NewDataOperation();

            foreach (ShorthandType shorthandType in shorthandTypes)
            {
                if (shorthandType.Deleted)
                {
                    WhereClause where = new WhereClause();
                    where.Add( amshorthandtype.Columns.AMSHORTHANDTYPNUM, shorthandType.ID);
                    op.Delete<ShorthandType>(where);
                }
                else if (shorthandType.ID < 0)
                {
                    shorthandType.ID = 0;

                    op.Insert(shorthandType);
                }
                else if (shorthandType.Altered)
                {
                    op.Update(shorthandType );
                }
            }
        }

        /// <summary>
        /// Returns members with a user number above 0, loading only their number, name, title and
        /// user columns.
        /// </summary>
        public MeetingMemberList GetMembersLinkedToUsersList()
        {
            return _getMemberUsersQuery.ExecuteListAs<MeetingMemberList>(NewDataOperation());
        }

        public void AddAgendaItemHistory(AgendaItemHistory agendaItemHistory )
        {
            Insert(agendaItemHistory );
        }


        #region DataAccessBase Overrides

        /// <summary>
        /// Objects that hold session state receive this instance's session, which is null for
        /// instances made from a data source name.
        /// </summary>
        protected internal override void OnSessionAttach(ISessionState obj)
        {
            obj.SessionObject = _session;
        }

        #endregion

        #region Helper methods to execute DELETE methods for various forms of Agenda Items and associated documents
        /// <summary>
        /// True when any document log row holds this document number.
        /// </summary>
        private bool IsAgendaDocument(long documentID)
        {
            return _getAgendaDocumentQuery.ExecuteList(NewDataOperation(), documentID).HasAtLeast(1);
        }

        /// <summary>
        /// Deletes every log row for the document and returns the count the query reports.
        /// </summary>
        private long DeleteAgendaDocumentRecord(long documentID)
        {
            return _deleteAgendaDocumentQuery.Execute(NewDataOperation(), documentID);
        }

        /// <summary>
        /// Only links of the supporting document kind count, so a document linked only as an agenda
        /// packet is not handled by DeleteSupportingDocumentRecord.
        /// </summary>
        private bool IsSupportingDocument(long documentID)
        {
            return _getSupportingDocumentQuery.ExecuteList(NewDataOperation(), documentID).HasAtLeast(1);
        }


        /// <summary>
        /// Removes supporting document from the AMAGENDAITEMXID to items join table.
        /// </summary>
        /// <param name="documentId">Unique id of a Supporting Document</param>
        /// <param name="itemId">AgendaItem ID</param>
        internal long DeleteSupportingDocument(long documentId, long itemId)
        {
             // Both the document number and the item must match, so other items keep their links
             // to the same document.
             return _deleteSupportingDocumentQuery.Execute(NewDataOperation(), documentId, itemId);
        }

        private long DeleteSupportingDocumentRecord(long documentId)
        {
            long supportingDocumentDeleted = 0;
            // Returns one row per item linked to the document as a supporting document, so a
            // document shared by several items is flipped or removed once for each item.
            IEnumerable<AggregateDataObject> agendaItems = _getAgendaItemsForSupportingDocumentQuery.ExecuteList(NewDataOperation(), documentId);
            foreach (AggregateDataObject agendaItemObject in agendaItems)
            {
                AgendaItem agendaItem = new AgendaItem(agendaItemObject.GetDataObject<amagendaitem>());
                // The instance was just built with new, so this check never fails.
                if (agendaItem is not null)
                {
                    // Items backed by a form keep their link row with a negated item number, so it
                    // can be restored through UndeleteSupportingDocument. Other items have the
                    // link row removed outright.
                    if (agendaItem.IsBackedByUnityForm)
                    {
                        supportingDocumentDeleted += FlipSupportingDocumentId(documentId, agendaItem.ID);
                    }
                    else
                    {
                        supportingDocumentDeleted += DeleteSupportingDocument(documentId, agendaItem.ID);
                    }
                }
            }

            return supportingDocumentDeleted;
        }

        /// <summary>
        /// True when any published record lists this id as its published document.
        /// </summary>
        private bool IsPublishedDocument(long documentID)
        {
            return _getPublishedDocumentQuery.ExecuteList(NewDataOperation(), documentID).HasAtLeast(1);
        }
        /// <summary>
        /// Deletes every published record for the published document number and returns the count,
        /// which DeleteDocument adds to its total.
        /// </summary>
        private long DeletePublishDocumentRecord(long documentID)
        {
            return _deletePublishDocumentQuery.Execute(NewDataOperation(), documentID);
        }
        #endregion
        /// <summary>
        /// Writes the meeting's flags column directly, and the value replaces the stored flags as a
        /// whole.
        /// </summary>
        public void UpdateMeetingFlags(long meetingID, long flags)
        {
            _updateAgendaMeetingFlagsQuery.Execute(NewDataOperation(), flags, meetingID);
        }

        /// <summary>
        /// Returns the texts of every section in the meeting's outline of the given type, ordered
        /// by section text number rather than by section or sequence, with each text's type row
        /// attached.
        /// </summary>
        public SectionTextList GetSectionTextListByMeetingIdAndOutlineType( long meetingID, OutlineType outlineType )
        {
            IEnumerable<AggregateDataObject> aggData = _sectionTextListByMeetingIdAndOutlineTypeQuery.ExecuteList(
                NewDataOperation(), meetingID, (long)outlineType);

            SectionTextList sectionTextList = new SectionTextList();
            foreach (AggregateDataObject item in aggData)
            {
                sectionTextList.Add(new SectionText(item.GetDataObject<amsectiontext>(),
                    item.GetDataObject<amagendatexttype>()));
            }

            return sectionTextList;
        }

        /// <summary>
        /// Returns the texts of the meeting's non-section items placed in sections of the outline
        /// of the given type, ordered by text number. An item whose link names no existing section
        /// drops out through the inner joins.
        /// </summary>
        public AgendaTextList GetAgendaTextListByMeetingIdAndOutlineType( long meetingID, OutlineType outlineType )
        {
            IEnumerable<AggregateDataObject> aggData = _agendaTextListByMeeetingIdAndOutlineTypeQuery.ExecuteList(
                NewDataOperation(), meetingID, outlineType);

            AgendaTextList agendaTextLsit = new AgendaTextList();
            foreach (AggregateDataObject item in aggData)
            {
                agendaTextLsit.Add(new AgendaText(item.GetDataObject<amagendatext>(),
                    item.GetDataObject<amagendatexttype>()));
            }

            return agendaTextLsit;
        }

        /// <summary>
        /// Writes only the number column, keyed by item id, and leaves the rest of the row
        /// unchanged.
        /// </summary>
        public void UpdateAgendaItemNumber( AgendaItem agendaItem )
        {
            _updateAgendaItemNumberQuery.Execute(NewDataOperation(), agendaItem.Number, agendaItem.ID);
        }

        /// <summary>
        /// Writes the item row through UpdateDataObject. TitleOverride and the placement fields are
        /// not columns of the row, so they are not saved here.
        /// </summary>
        public void UpdateAgendaItem( AgendaItem agendaItem )
        {
            UpdateDataObject(agendaItem);
        }

        /// <summary>
        /// Negates the item number for the purpose of having a negative document id being found on a backing agenda item
        /// </summary>
        /// <param name="documentId">Unique id of a document being used to back an agenda item</param>
        public void FlipAgendaItemFormDocumentId( long documentId )
        {
            // Negates the form item number on the backing agenda item, so calling it again with
            // the negated id restores it. Example: 500 becomes -500 on delete, and undelete turns
            // -500 back into 500. Only rows whose form item number equals documentId exactly are
            // touched.
            _updateAgendaItemFormItemNumQuery.Execute(NewDataOperation(), documentId * -1, documentId);
        }

        public void SetAgendaItemToShowPurged(long documentID)
        {
            // Sets the form item number to the fixed value -1 on rows that currently hold
            // documentID. Callers pass the already negated id, so no flip can restore the row
            // afterwards.
            _updateAgendaItemFormItemNumQuery.Execute(NewDataOperation(), -1, documentID);
        }

        /// <summary>
        /// Negates the item num for the purpose of a negative supporting document id being found on a backing supporting document item
        /// </summary>
        /// <param name="documentId">Unique id of a supporting document</param>
        /// <param name="itemId">AgendaItem ID</param>
        public long FlipSupportingDocumentId( long documentId, long itemId )
        {
            // Negates the supporting document's item number only on the row for this agenda item.
            // Returns the number of rows changed, which DeleteSupportingDocumentRecord adds to its
            // total. A negative item number is what the "greater than 0" filters in
            // GetSupportingDocumentList and GetSupportingDocumentsForMeeting use to hide
            // marked-deleted documents.
            return _updateSupportingDocumentItemNumQuery.Execute(NewDataOperation(), documentId * -1, documentId, itemId);
        }

        /// <summary>
        /// Writes only the section's number column, keyed by section id.
        /// </summary>
        public void UpdateSectionNumber( AgendaSection section )
        {
            _updateSectionNumberQuery.Execute(NewDataOperation(), section.Number, section.ID);
        }

        /// <summary>
        /// Writes only the eform column, keyed by item id.
        /// </summary>
        public void UpdateEformId( AgendaItem agendaItem )
        {
            _updateAgendaItemEformIdQuery.Execute(NewDataOperation(), agendaItem.EFormID, agendaItem.ID);
        }

        #region Numbering CRUD

        /// <summary>
        /// Returns the numbering levels for a meeting, going from the meeting to its type, to the
        /// type's outline template, to its numbering type, ordered by level. Each row becomes a
        /// NumberTypeItem holding only level, format, prefix, trailing text and flags.
        /// </summary>
        public NumberTypeItemList GetNumberingConfigurationForMeeting(long meetingID)
        {
            NumberTypeItemList list = new NumberTypeItemList();

            IEnumerable<AggregateDataObject> queryResult = _getNumberingConfigurationForMeetingQuery.ExecuteList(NewDataOperation(), meetingID);
            foreach (AggregateDataObject dataObject in queryResult)
            {
                NumberTypeItem ntm = new NumberTypeItem(dataObject.GetDataObject<amnumbertypeitem>());
                list.Add(ntm);
            }
            return list;
        }

        #endregion

        #region Related Data Object Helpers
        public long GetMeetingIdForSection(long sectionId)
        {
            // This assumes the section has an outline; the outline lookup dereferences the query
            // result without a null check.
            return GetAgendaOutlineBySectionId(sectionId).MeetingID;
        }

        /// <summary>
        /// Returns the outline that owns the section, joined by outline number and built from all
        /// outline columns.
        /// </summary>
        public AgendaOutline GetAgendaOutlineBySectionId(long sectionId)
        {
            return new AgendaOutline(_getOutlineBySectionIdQuery.Execute(NewDataOperation(), sectionId).GetDataObject<amagendaoutline>());
        }

        /// <summary>
        /// Goes from the item's meeting link to its section and then to the outline that holds that
        /// section.
        /// </summary>
        public AgendaOutline GetAgendaOutlineByItemId(long itemId)
        {
            // The result is null when the item is not linked to a section.
            AggregateDataObject result = _getOutlineByItemIdQuery.Execute(NewDataOperation(), itemId);
            if (result is null)
            {
                return null;
            }
            return new AgendaOutline(result.GetDataObject<amagendaoutline>());
        }

        #endregion
        #region Private Static Members
        /// <summary>
        /// Parameter: item type number. Only the listed columns are selected for the three wrapped
        /// rows.
        /// </summary>
        private static IQuery _getItemTextTypeKeywordMappingsQuery =
            Select.Columns(amtexttypexkeymap.Columns.AITYPEXTXTTYPENUM, amtexttypexkeymap.Columns.FLAGS, amtexttypexkeymap.Columns.KEYTYPENUM,
                     amaitypextexttype.Columns.AGENDAITEMTYPENUM, amagendatexttype.Columns.TEXTTYPENUM, amagendatexttype.Columns.AGENDATEXTDESC)
                .From<amtexttypexkeymap>()
                .LeftOuterJoin<amaitypextexttype>().On(amaitypextexttype.Columns.AITYPEXTXTTYPENUM).Equals(amtexttypexkeymap.Columns.AITYPEXTXTTYPENUM)
                .LeftOuterJoin<amagendatexttype>().On(amagendatexttype.Columns.TEXTTYPENUM).Equals(amaitypextexttype.Columns.TEXTTYPENUM)
                .Where
                    .Column(amaitypextexttype.Columns.AGENDAITEMTYPENUM).Equals.Value
                .EndQuery;

        /// <summary>
        /// Parameter: item number. Reads only the meeting number from the item's link rows.
        /// </summary>
        private static IQuery _getMeetingIdFromAgendaItem =
            Select.Columns(ammeetxagendaitem.Columns.AMMEETINGNUM)
                .From<ammeetxagendaitem>()
                .Where
                    .Column(ammeetxagendaitem.Columns.AGENDAITEMNUM).Equals.Value
                .EndQuery;
        #region Query for Increment Supporting Document Sequence

        /// <summary>
        /// Adds the increment to the sequence of every supporting document on the item. The filter
        /// column is declared on the meeting cross table but shares its name with this table's
        /// agenda item column.
        /// </summary>
        private static IModifierQuery<amagendaitemxid> _updateItemSequenceQuery = 
            Meldanix.Data.Update<amagendaitemxid>.Set
                .Column(amagendaitemxid.Columns.SEQNUM).Equals.ThisColumn.Plus.Value
                .Where
                    .Column(ammeetxagendaitem.Columns.AGENDAITEMNUM).Equals.Value
                .EndQuery;

        #endregion

        /// <summary>
        /// Parameter order: flags, agenda item, document number.
        /// </summary>
        private static IModifierQuery<amagendaitemxid> _updateItemFlagsQuery = 
            Meldanix.Data.Update<amagendaitemxid>.Set
                .Column(amagendaitemxid.Columns.FLAGS).Equals.Value
                .Where
                    .Column(amagendaitemxid.Columns.AGENDAITEMNUM).Equals.Value.And
                    .Column(amagendaitemxid.Columns.ITEMNUM).Equals.Value
                .EndQuery;
        
        /// <summary>
        /// Parameter order: increment, attachment document type.
        /// </summary>
        private static IModifierQuery<ufformxattach> _updateUnityFormAttachItemSequenceQuery = 
            Meldanix.Data.Update<ufformxattach>.Set
                .Column(ufformxattach.Columns.SEQNUM).Equals.ThisColumn.Plus.Value
                .Where
                    .Column(ufformxattach.Columns.UFATTACHDOCTYPENUM).Equals.Value
                .EndQuery;

        /// <summary>
        /// Parameters: meeting type, then the time that meetings must be strictly later than. Only
        /// the listed meeting and type columns are loaded into the Meeting that GetNextMeeting
        /// builds.
        /// </summary>
        private static IQuery _MeetingListQuery = 
            Select.Columns(ammeeting.Columns.AMMEETINGNUM, ammeeting.Columns.AMMEETINGNAME, ammeeting.Columns.AMMEETINGTYPENUM,
                        ammeeting.Columns.AMMEETINGTIME, ammeeting.Columns.AMMEETINGLOC, ammeetingtype.Columns.AMMEETINGTYPENUM,
                        ammeetingtype.Columns.AMMEETINGTYPENAME)
                .From<ammeeting>()
                .InnerJoin<ammeetingtype>().On(ammeeting.Columns.AMMEETINGTYPENUM).Equals(ammeetingtype.Columns.AMMEETINGTYPENUM)
                .Where
                    .Column(ammeeting.Columns.AMMEETINGTYPENUM).Equals.Value.And
                    .Column(ammeeting.Columns.AMMEETINGTIME).GreaterThan.Value
                .OrderAscendingBy.Column(ammeeting.Columns.AMMEETINGTIME)
                .EndQuery;
     
        /// <summary>
        /// Parameters: form, revision, field data type. The join compares the text type number with
        /// the field's default value, which is how a field names its text type.
        /// </summary>
        private static IQuery _getAgendaTextTypeByFormQuery =
            Select.Columns(uffield.Columns.DEFAULTVAL, uffield.Columns.UFFORMNUM, uffield.Columns.FORMREVNUM,
                    uffield.Columns.FIELDDATATYPE, uffield.Columns.FIELDSOURCEPARAM, uffield.Columns.UFFIELDKEY,
                    amagendatexttype.Columns.All)
                .From<amagendatexttype>()
                .InnerJoin<uffield>().On(amagendatexttype.Columns.TEXTTYPENUM).Equals(uffield.Columns.DEFAULTVAL)
                .Where
                    .Column(uffield.Columns.UFFORMNUM).Equals.Value.And
                    .Column(uffield.Columns.FORMREVNUM).Equals.Value.And
                    .Column(uffield.Columns.FIELDDATATYPE).Equals.Value
                .EndQuery;

        private static IQuery _getMotionTagsQuery =
            Select.From<amminutetag>().EndQuery;

        /// <summary>
        /// Ordered by sequence ascending; the tag, mapping and shorthand queries around it set no
        /// order.
        /// </summary>
        private static IQuery _getMotionTypesQuery =
            Select.From<ammotiontype>()
                .OrderAscendingBy.Column(ammotiontype.Columns.SEQNUM)
                .EndQuery;

        private static IQuery _getMotionTypeMappingsQuery =
            Select.From<ammtgtypexmotiontype>().EndQuery;

        private static IQuery _getShorthandTypesQuery =
            Select.From<amshorthandtype>().EndQuery;

        /// <summary>
        /// The user number filter is a constant, so the query takes no arguments.
        /// </summary>
        private static IQuery _getMemberUsersQuery =
            Select.Columns(ammember.Columns.AMMEMBERNUM, ammember.Columns.FIRSTNAME,
                ammember.Columns.MIDDLENAME, ammember.Columns.LASTNAME, ammember.Columns.MEMBERTITLE,
                ammember.Columns.USERNUM)
            .From<ammember>().Where.Column(ammember.Columns.USERNUM).GreaterThan.ConstantValue(0).EndQuery;


        /// <summary>
        /// Both document log queries match the log's document number, the same id that
        /// DeleteDocument receives.
        /// </summary>
        private static IQuery _getAgendaDocumentQuery =
            Select.From<amagendadoclog>().Where.Column(amagendadoclog.Columns.ITEMNUM).Equals.Value.EndQuery;
        private static IModifierQuery<amagendadoclog> _deleteAgendaDocumentQuery =
            Meldanix.Data.Delete<amagendadoclog>.Where.Column(amagendadoclog.Columns.ITEMNUM).Equals.Value.EndQuery;

        /// <summary>
        /// The document kind is a constant, so the document number is the only argument.
        /// </summary>
        private static IQuery _getSupportingDocumentQuery =
            Select.From<amagendaitemxid>().Where.Column(amagendaitemxid.Columns.ITEMNUM).Equals.Value.And
                .Column(amagendaitemxid.Columns.AIDOCTYPEENUM).Equals.ConstantValue(AgendaItemDocumentType.SupportingDocument).EndQuery;
        /// <summary>
        /// Returns item rows joined to their supporting document links for one document number,
        /// with the kind fixed to supporting documents.
        /// </summary>
        private static IQuery _getAgendaItemsForSupportingDocumentQuery =
            Select.From<amagendaitem>().InnerJoin<amagendaitemxid>().On(amagendaitem.Columns.AGENDAITEMNUM).Equals(amagendaitemxid.Columns.AGENDAITEMNUM)
                .Where.Column(amagendaitemxid.Columns.ITEMNUM).Equals.Value.And
                .Column(amagendaitemxid.Columns.AIDOCTYPEENUM).Equals.ConstantValue(AgendaItemDocumentType.SupportingDocument).EndQuery;
        /// <summary>
        /// Parameter order: document number, then agenda item.
        /// </summary>
        private static IModifierQuery<amagendaitemxid> _deleteSupportingDocumentQuery =
             Meldanix.Data.Delete<amagendaitemxid>.Where.Column(amagendaitemxid.Columns.ITEMNUM).Equals.Value.And
                 .Column(amagendaitemxid.Columns.AGENDAITEMNUM).Equals.Value.EndQuery;

        /// <summary>
        /// Published records are matched by the published document number, not the source document
        /// number.
        /// </summary>
        private static IQuery _getPublishedDocumentQuery =
            Select.From<ampublish>().Where.Column(ampublish.Columns.PUBLISHITEMNUM).Equals.Value.EndQuery;
        /// <summary>
        /// Uses the same column as the check query, so the records checked are the records removed.
        /// </summary>
        private static IModifierQuery<ampublish> _deletePublishDocumentQuery =
            Meldanix.Data.Delete<ampublish>.Where.Column(ampublish.Columns.PUBLISHITEMNUM).Equals.Value.EndQuery;

        /// <summary>
        /// Parameters: item type number, then status.
        /// </summary>
        private static IQuery _getIconIDsQuery =
            Select.From<itemdata>().Where
                .Column(itemdata.Columns.ITEMTYPENUM).Equals.Value.And
                .Column(itemdata.Columns.STATUS).Equals.Value
                .EndQuery;
        #region MeetingMethods

        /// <summary>
        /// Parameter order: flags, meeting.
        /// </summary>
        private static IModifierQuery<ammeeting> _updateAgendaMeetingFlagsQuery =
            Meldanix.Data.Update<ammeeting>.Set.Column(ammeeting.Columns.FLAGS).Equals.Value
                .Where.Column(ammeeting.Columns.AMMEETINGNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Parameters: meeting, then outline type.
        /// </summary>
        private static IQuery _sectionTextListByMeetingIdAndOutlineTypeQuery =
            Select.Columns(amagendatexttype.Columns.All, amsectiontext.Columns.All)
                .From<amsectiontext>()
                    .InnerJoin<amagendatexttype>().On(amsectiontext.Columns.TEXTTYPENUM).Equals(amagendatexttype.Columns.TEXTTYPENUM)
                    .InnerJoin<amagendasection>().On(amsectiontext.Columns.AGENDASECTIONNUM).Equals(amagendasection.Columns.AGENDASECTIONNUM)
                    .InnerJoin<amagendaoutline>().On(amagendasection.Columns.AGENDAOUTLINENUM).Equals(amagendaoutline.Columns.AGENDAOUTLINENUM)
                .Where
                    .Column(amagendaoutline.Columns.AMMEETINGNUM).Equals.Value.And
                    .Column(amagendaoutline.Columns.AMOUTLINETYPE).Equals.Value
                .OrderAscendingBy.Column(amsectiontext.Columns.SECTIONTEXTNUM)
                .EndQuery;

        /// <summary>
        /// Parameters: meeting, then outline type; a constant excludes section-flagged items.
        /// </summary>
        private static IQuery _agendaTextListByMeeetingIdAndOutlineTypeQuery =
            Select.Columns(amagendatexttype.Columns.All, amagendatext.Columns.All)
                .From<amagendatext>()
                    .InnerJoin<amagendatexttype>().On(amagendatext.Columns.TEXTTYPENUM).Equals(amagendatexttype.Columns.TEXTTYPENUM)
                    .InnerJoin<amagendaitem>().On(amagendatext.Columns.AGENDAITEMNUM).Equals(amagendaitem.Columns.AGENDAITEMNUM)
                    .InnerJoin<ammeetxagendaitem>().On(amagendaitem.Columns.AGENDAITEMNUM).Equals(ammeetxagendaitem.Columns.AGENDAITEMNUM)
                    .InnerJoin<amagendasection>().On(ammeetxagendaitem.Columns.AGENDASECTIONNUM).Equals(amagendasection.Columns.AGENDASECTIONNUM)
                    .InnerJoin<amagendaoutline>().On(amagendasection.Columns.AGENDAOUTLINENUM).Equals(amagendaoutline.Columns.AGENDAOUTLINENUM)
                .Where
                    .Column(amagendaoutline.Columns.AMMEETINGNUM).Equals.Value.And
                    .Column(amagendaoutline.Columns.AMOUTLINETYPE).Equals.Value.And
                    .Column(amagendaitem.Columns.ISSECTION).Equals.ConstantValue(0)
                .OrderAscendingBy.Column(amagendatext.Columns.AGENDATEXTNUM)
                .EndQuery;


        #endregion
        #region Item Edit queries

        /// <summary>
        /// Parameter order: new number, item.
        /// </summary>
        private static IModifierQuery<amagendaitem> _updateAgendaItemNumberQuery =
            Meldanix.Data.Update<amagendaitem>.Set
                .Column(amagendaitem.Columns.AMNUMBER).Equals.Value
            .Where
                .Column(amagendaitem.Columns.AGENDAITEMNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Parameter order: new value, then current value. It matches on the form item number
        /// alone, so every item holding that value changes, whatever its id.
        /// </summary>
        private static IModifierQuery<amagendaitem> _updateAgendaItemFormItemNumQuery =
            Meldanix.Data.Update<amagendaitem>.Set
                .Column(amagendaitem.Columns.UFFORMITEMNUM).Equals.Value
            .Where
                .Column(amagendaitem.Columns.UFFORMITEMNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Matches on the current item number and agenda item, so only that one link row changes.
        /// </summary>
        private static IModifierQuery<amagendaitemxid> _updateSupportingDocumentItemNumQuery =
            Meldanix.Data.Update<amagendaitemxid>.Set
                .Column(amagendaitemxid.Columns.ITEMNUM).Equals.Value
            .Where
                .Column(amagendaitemxid.Columns.ITEMNUM).Equals.Value.And
                .Column(amagendaitemxid.Columns.AGENDAITEMNUM).Equals.Value
            .EndQuery;

        #endregion
        #region Section Edit queries

        /// <summary>
        /// Parameter order: new number, section.
        /// </summary>
        private static IModifierQuery<amagendasection> _updateSectionNumberQuery =
            Meldanix.Data.Update<amagendasection>.Set
                .Column(amagendasection.Columns.AMNUMBER).Equals.Value
            .Where
                .Column(amagendasection.Columns.AGENDASECTIONNUM).Equals.Value
            .EndQuery;

        #endregion

        /// <summary>
        /// Parameter order: eform number, item.
        /// </summary>
        private static IModifierQuery<amagendaitem> _updateAgendaItemEformIdQuery =
            Meldanix.Data.Update<amagendaitem>.Set
                .Column(amagendaitem.Columns.EFORMNUM).Equals.Value
            .Where
                .Column(amagendaitem.Columns.AGENDAITEMNUM).Equals.Value
            .EndQuery;


        #region Numbering Query

        /// <summary>
        /// Parameter: meeting.
        /// </summary>
        private static IQuery _getNumberingConfigurationForMeetingQuery =
            Select.Columns(amnumbertypeitem.Columns.NUMBERLEVEL, amnumbertypeitem.Columns.NUMBERFORMAT,
                    amnumbertypeitem.Columns.AMPREFIX, amnumbertypeitem.Columns.AMTRAILING, amnumbertypeitem.Columns.FLAGS)
                .From<amnumbertypeitem>()
                .InnerJoin<amagendaouttemp>().On(amnumbertypeitem.Columns.AMNUMBERTYPENUM).Equals(amagendaouttemp.Columns.AMNUMBERTYPENUM)
                .InnerJoin<ammeetingtype>().On(amagendaouttemp.Columns.AGENDAOUTLINENUM).Equals(ammeetingtype.Columns.AGENDAOUTLINENUM)
                .InnerJoin<ammeeting>().On(ammeetingtype.Columns.AMMEETINGTYPENUM).Equals(ammeeting.Columns.AMMEETINGTYPENUM)
                .Where
                    .Column(ammeeting.Columns.AMMEETINGNUM).Equals.Value
                .OrderAscendingBy
                    .Column(amnumbertypeitem.Columns.NUMBERLEVEL)
                .EndQuery;
        #endregion

        /// <summary>
        /// Parameter: section.
        /// </summary>
        private static IQuery _getOutlineBySectionIdQuery =
            Select.Columns(amagendaoutline.Columns.All)
                .From<amagendaoutline>()
                .InnerJoin<amagendasection>().On(amagendaoutline.Columns.AGENDAOUTLINENUM).Equals(amagendasection.Columns.AGENDAOUTLINENUM)
                .Where
                    .Column(amagendasection.Columns.AGENDASECTIONNUM).Equals.Value
                .EndQuery;

        /// <summary>
        /// Parameter: agenda item.
        /// </summary>
        private static IQuery _getOutlineByItemIdQuery =
            Select.Columns(amagendaoutline.Columns.All)
                .From<amagendaoutline>()
                .InnerJoin<amagendasection>().On(amagendaoutline.Columns.AGENDAOUTLINENUM).Equals(amagendasection.Columns.AGENDAOUTLINENUM)
                .InnerJoin<ammeetxagendaitem>().On(amagendasection.Columns.AGENDASECTIONNUM).Equals(ammeetxagendaitem.Columns.AGENDASECTIONNUM)
                .Where
                    .Column(ammeetxagendaitem.Columns.AGENDAITEMNUM).Equals.Value
                .EndQuery;

        /// <summary>
        /// Instance fields, not static like the other queries. Parameters in order are: meeting to
        /// exclude, earliest time, then item type or type list.
        /// </summary>
        private IQuery copyToMeetingList = Select.From<ammeeting>()
                .InnerJoin<ammeettypexit>().On(ammeeting.Columns.AMMEETINGTYPENUM).Equals(ammeettypexit.Columns.AMMEETINGTYPENUM)
                .Where.Column(ammeeting.Columns.AMMEETINGNUM).NotEquals.Value
                .And.Column(ammeeting.Columns.AMMEETINGTIME).GreaterThanEquals.Value
                .And.Column(ammeettypexit.Columns.AGENDAITEMTYPENUM).Equals.Value
                .OrderAscendingBy.Column(ammeeting.Columns.AMMEETINGTIME)
                .OrderAscendingBy.Column(ammeeting.Columns.AMMEETINGNUM)
                .EndQuery;

        /// <summary>
        /// The In scope takes the whole id list as one argument, which
        /// GetMeetingListForCopyMutipleTo wraps in an InClauseList.
        /// </summary>
        private IQuery copyMultipleMeetingList = Select.From<ammeeting>()
            .InnerJoin<ammeettypexit>().On(ammeeting.Columns.AMMEETINGTYPENUM).Equals(ammeettypexit.Columns.AMMEETINGTYPENUM)
            .Where.Column(ammeeting.Columns.AMMEETINGNUM).NotEquals.Value
            .And.Column(ammeeting.Columns.AMMEETINGTIME).GreaterThanEquals.Value
            .And.BeginScope.Column(ammeettypexit.Columns.AGENDAITEMTYPENUM).In.Values.EndScope
            .OrderAscendingBy.Column(ammeeting.Columns.AMMEETINGTIME)
            .OrderAscendingBy.Column(ammeeting.Columns.AMMEETINGNUM)
            .EndQuery;
        #endregion
    }
}
