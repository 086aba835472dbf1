using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using FenteLor;
using Meldanix.Data;
using Meldanix.Core.ERS.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;

namespace Meldanix.Core.ERS.DefaultImpl
{
    //For use in the default external listener implementation only.
    public class DefaultERSData : ERSDataAccessBase
    {
        /// <summary>
        /// Upper bound on how many rows or events one poll may acquire; it is formatted into the
        /// acquire statements when they are built, so changing it takes effect only when the class
        /// is loaded.
        /// </summary>
        public const int TopCount = 1000;

        // processflag value that marks the rows acquired by the current poll
        private const int AcquiredFlag = 100;

        public override ERSEventType MessageType
        {
            get { return ERSEventType.ExternalListener; }
        }

        protected virtual ERSEventType MessageTypeTC
        {
            get { return ERSEventType.ExternalTCListener; }
        }

        #region Internal Queries

        /// <summary>
        /// Reads every event row joined to its endpoint row whose processflag equals the single
        /// bound value, ordered by ITEMNUM; QueryChanges binds AcquiredFlag so only the current
        /// batch is returned.
        /// </summary>
        protected static IQuery _pollQuery = Select.Columns(externalevents.Columns.All, urlxexternalevent.Columns.All)
            .From<externalevents>().InnerJoin<urlxexternalevent>().On.Column(externalevents.Columns.EXTERNALEVENTNUM)
            .Equals.Column(urlxexternalevent.Columns.EXTERNALEVENTNUM)
            .Where.Column(urlxexternalevent.Columns.PROCESSFLAG).Equals.Value
            .OrderAscendingBy.Column(externalevents.Columns.ITEMNUM)
            .EndQuery;

        //Deletes only those events that have been processed by their UrlXexternalEvent's.
        private static CompiledOperation _deleteQuery1 = new CompiledOperation(@"Delete from dranerel.externalevents where EXISTS (select null from dranerel.urlxexternalevent ur
	                             where ur.processflag = 2 and ur.externaleventnum = dranerel.externalevents.externaleventnum )
	                             and NOT EXISTS (select null from dranerel.urlxexternalevent ur
	                             where ur.processflag <> 2 and ur.externaleventnum = dranerel.externalevents.externaleventnum )", new List<ParameterInfo>());

        /// <summary>
        /// Removes the endpoint rows of any event where every endpoint row has processflag
        /// 2, so it must run after the event delete, whose EXISTS test needs these rows to still be
        /// present.
        /// </summary>
        private static CompiledOperation _deleteQuery2 = new CompiledOperation(@"Delete from dranerel.urlxexternalevent where EXISTS (select null from dranerel.urlxexternalevent ur
	                                    where ur.processflag = 2 and ur.externaleventnum = dranerel.urlxexternalevent.externaleventnum)
	                                    and NOT EXISTS (select null from dranerel.urlxexternalevent ur
	                                    where ur.processflag <> 2 and ur.externaleventnum = dranerel.urlxexternalevent.externaleventnum)", new List<ParameterInfo>());

        /// <summary>
        /// The trailing processflag condition makes this a compare-and-set: a row whose flag has
        /// already changed away from startflag is left as it is.
        /// </summary>
        private static CompiledOperation _updateQuery = new CompiledOperation(
            "UPDATE dranerel.urlxexternalevent SET processflag = ? WHERE exteventurlnum = ? AND processflag = ?", NumericParameters(3));
        // values of processflag to be updated
        // 0 - Free - hasn't been grabbed
        // 1 - SendingToPM
        // 2 - Sent - can be deleted
        // 3 - Error - will be at end of queue
        // 4 - Processing - grabbed by a listener

        //Sql Server 2000 has a different query syntax than all other database for updating a table.
        //The reason for this is simple that SQL-Server 2000's  implemenation doesn't allow the usage of top
        //in an update statement. 
        private static CompiledOperation _fpollerAcquireUpdateQuerySQL2000 = new CompiledOperation(
            string.Format(@"UPDATE dranerel.urlxexternalevent SET processflag = ? WHERE externaleventnum IN
                                       (SELECT DISTINCT top {0} ee.externaleventnum FROM dranerel.externalevents ee INNER JOIN dranerel.urlxexternalevent ux ON 
                                        ee.externaleventnum = ux.externaleventnum WHERE ux.processflag <> ? AND (ee.eventsource = ? OR ee.eventsource = ?)
                                        ORDER BY ee.externaleventnum )
                                        AND processflag <> ?", TopCount), NumericParameters(5));

        /// <summary>
        /// Unlike the SQL 2000, Oracle and DB2 variants, this form has no ORDER BY, so TOP limits
        /// the number of endpoint rows rather than events and picks them in no stated order, and it
        /// binds four parameters instead of five.
        /// </summary>
        private static CompiledOperation _fpollerAcquireUpdateQuerySQL = new CompiledOperation(
            string.Format(@"UPDATE top({0}) dranerel.urlxexternalevent SET processflag = ? 
                                                                             FROM dranerel.externalevents ee 	  
                                                                             WHERE ee.externaleventnum = dranerel.urlxexternalevent.externaleventnum
                                                                             AND dranerel.urlxexternalevent.processflag <> ? AND (ee.eventsource = ? OR ee.eventsource = ?)", TopCount), NumericParameters(4));

        /// <summary>
        /// The ordering sits in an inner query because rownum is assigned before ORDER BY at the
        /// same level; the outer rownum filter then keeps the lowest-numbered events.
        /// </summary>
        private static CompiledOperation _fpollerAcquireUpdateQueryORA = new CompiledOperation(
            string.Format(@"UPDATE dranerel.urlxexternalevent SET processflag = ? WHERE externaleventnum IN
                                       (SELECT e1.externaleventnum FROM
                                       (SELECT DISTINCT ee.externaleventnum FROM dranerel.externalevents ee INNER JOIN dranerel.urlxexternalevent ux ON 
                                        ee.externaleventnum = ux.externaleventnum WHERE ux.processflag <> ? AND (ee.eventsource = ? OR ee.eventsource = ?) 
                                        ORDER BY ee.externaleventnum ) e1 WHERE rownum <= {0})
                                        AND processflag <> ?", TopCount), NumericParameters(5));

        /// <summary>
        /// Binds five parameters in the same order as the SQL 2000 variant, but nothing selects it
        /// in QueryChanges.
        /// </summary>
        private static CompiledOperation _fpollerAcquireUpdateQueryDB2
            = new CompiledOperation(string.Format(@"UPDATE dranerel.urlxexternalevent SET processflag = ? 
                            WHERE externaleventnum IN
	                              (SELECT DISTINCT ee.externaleventnum 
                                   FROM dranerel.externalevents ee 
                                   INNER JOIN dranerel.urlxexternalevent ux ON ee.externaleventnum = ux.externaleventnum                                    
                                   WHERE ux.processflag <> ? AND (ee.eventsource = ? OR ee.eventsource = ?)
                                   FETCH FIRST {0} ROWS ONLY)
                            AND processflag <> ?", TopCount.ToString()), NumericParameters(5));

        //Sql Server 2000 has a different query syntax than all other database for updating a table.
        //The reason for this is simple that SQL-Server 2000's  implemenation doesn't allow the usage of top
        //in an update statement. 
        private static CompiledOperation _spollerAcquireUpdateQuerySQL2000 = new CompiledOperation(
            string.Format(@"UPDATE dranerel.urlxexternalevent SET processflag = ? WHERE externaleventnum IN
                                       (SELECT DISTINCT top {0} ee.externaleventnum FROM dranerel.externalevents ee INNER JOIN dranerel.urlxexternalevent ux ON 
                                        ee.externaleventnum = ux.externaleventnum WHERE (ux.processflag = ? OR ux.processflag = ?) AND (ee.eventsource = ? OR ee.eventsource = ?)
                                        ORDER BY ee.externaleventnum )
                                        AND (processflag = ? OR processflag = ?)", TopCount), NumericParameters(7));

        /// <summary>
        /// Second-poll form of the MsSql acquire: only flags 0 and 4 are taken, and it binds five
        /// parameters, unlike the seven of the subquery variants.
        /// </summary>
        private static CompiledOperation _spollerAcquireUpdateQuerySQL = new CompiledOperation(
            string.Format(@"UPDATE top({0}) dranerel.urlxexternalevent SET processflag = ? 
                                                                              FROM dranerel.externalevents ee 
                                                                              WHERE ee.externaleventnum = dranerel.urlxexternalevent.externaleventnum 
                                                                              AND (dranerel.urlxexternalevent.processflag = ? OR dranerel.urlxexternalevent.processflag = ?) 
                                                                              AND (ee.eventsource = ? OR ee.eventsource = ?)", TopCount), NumericParameters(5));

        private static CompiledOperation _spollerAcquireUpdateQueryORA = new CompiledOperation(
            string.Format(@"UPDATE dranerel.urlxexternalevent SET processflag = ? WHERE externaleventnum IN
                                       (SELECT e1.externaleventnum FROM
                                       (SELECT DISTINCT ee.externaleventnum FROM dranerel.externalevents ee INNER JOIN dranerel.urlxexternalevent ux ON 
                                        ee.externaleventnum = ux.externaleventnum WHERE (ux.processflag = ? OR ux.processflag = ?) AND (ee.eventsource = ? OR ee.eventsource = ?) 
                                        ORDER BY ee.externaleventnum ) e1 WHERE rownum <= {0})
                                        AND (processflag = ? OR processflag = ?)", TopCount), NumericParameters(7));

        private static CompiledOperation _spollerAcquireUpdateQueryDB2
            = new CompiledOperation(string.Format(@"UPDATE dranerel.urlxexternalevent SET processflag = ? 
                            WHERE externaleventnum IN
	                              (SELECT DISTINCT ee.externaleventnum 
                                   FROM dranerel.externalevents ee 
                                   INNER JOIN dranerel.urlxexternalevent ux ON ee.externaleventnum = ux.externaleventnum                                    
                                   WHERE (ux.processflag = ? OR ux.processflag = ?) AND (ee.eventsource = ? OR ee.eventsource = ?)
                                   FETCH FIRST {0} ROWS ONLY)
                            AND (processflag = ? OR processflag = ?)", TopCount.ToString()), NumericParameters(7));

        /// <summary>
        /// Moves the whole acquired batch on in one statement, so it depends on no other poll
        /// holding AcquiredFlag rows at the same moment.
        /// </summary>
        protected static CompiledOperation _pollerAcquireUpdateQuery = new CompiledOperation(
            "UPDATE dranerel.urlxexternalevent SET processflag = ? WHERE processflag = ?", NumericParameters(2));
        #endregion

        /// <summary>
        /// Constructor for DefaultERSData, which handles database-related actions for its owning DefaultERSDS.
        /// </summary>
        /// <param name="datasource">The name of the datasource this object operates within.</param>
        public DefaultERSData(string datasource)
            : base(datasource)
        {

        }

        /// <summary>
        /// Queries for unprocessed events and URL's, and concatenates them together in a list.
        /// </summary>
        /// <returns>List of URL/Event combinations that haven't been processed yet.</returns>
        public override IEnumerable<ERSData> QueryChanges(bool isFirstPoll)
        {
            IEnumerable<AggregateDataObject> events = null;

            CompiledOperation fupdate = null;
            // Only MsSql and Oracle are mapped here; any other provider throws before a
            // transaction is opened, even though DB2 and SQL 2000 statements are defined.
            switch(Database.Properties.DatabaseProvider)
            {
                case DatabaseProvider.MsSql:
                    fupdate = isFirstPoll ? _fpollerAcquireUpdateQuerySQL : _spollerAcquireUpdateQuerySQL;
                    break;
                case DatabaseProvider.Oracle:
                    fupdate = isFirstPoll ? _fpollerAcquireUpdateQueryORA : _spollerAcquireUpdateQueryORA;
                    break;
                default:
                    throw new NotSupportedException(@"The database type is not supported");
            }
            using (var transaction = ObtainTransactionScope())
            {
                long rows;
                // The first poll takes every row not yet sent, including ones left in flags 1 or
                // 3, while later polls take only flags 0 and 4, so rows in 1 or 3 are retried only
                // when a first poll runs.
                if (isFirstPoll)
                {
                    // These arguments must match the order of the placeholders in the chosen
                    // statement; the MsSql first-poll statement has four placeholders, so the
                    // fifth value is surplus there.
                    rows = NewDataOperation().ExecuteNonQuery(fupdate, AcquiredFlag, //Value being updated to (processflag)
                                                                        (int)EventProcessingStatus.Sent, //Query where processFlag <> 2
                                                                        (long)MessageType, (long)MessageTypeTC, //EventSources
                                                                        (int)EventProcessingStatus.Sent); //processFlag
                    if (rows > 0)
                    {
                        // The batch is read while its rows still hold AcquiredFlag and then moved
                        // to SendingToPm in the same transaction, so AcquiredFlag never stays
                        // visible after a commit.
                        events = _pollQuery.ExecuteList(NewDataOperation(), AcquiredFlag);
                        NewDataOperation().ExecuteNonQuery(_pollerAcquireUpdateQuery, (int)EventProcessingStatus.SendingToPm,
                                                        AcquiredFlag);
                    }
                }
                else
                {
                    rows = NewDataOperation().ExecuteNonQuery(fupdate, //UpdateQuery
                                                            AcquiredFlag, //Value being updated to (processflag)
                                                            (int)EventProcessingStatus.NoProcessing, //Query where processFlag = 0
                                                            (int)EventProcessingStatus.SsmProcessing, //Query where processFlag = 4
                                                            (long)MessageType, (long)MessageTypeTC, //EventSources
                                                            (int)EventProcessingStatus.NoProcessing, //Query where processFlag = 0
                                                            (int)EventProcessingStatus.SsmProcessing); //processFlag
                    if (rows > 0)
                    {
                        events = _pollQuery.ExecuteList(NewDataOperation(), AcquiredFlag);
                        NewDataOperation().ExecuteNonQuery(_pollerAcquireUpdateQuery, (int)EventProcessingStatus.SendingToPm,
                                                        AcquiredFlag);
                    }
                }

                transaction.Commit();
            }

            // When nothing was acquired the result is null, not an empty sequence, so callers must
            // check for null.
            if (events != null)
            {
                return events.Convert(ado => new ERSData {Data = ado});
            }

            return null;
        }

        /// <summary>
        /// Changes the specified event/URL combinations' processflag to a specified state.
        /// 
        /// This method operates in the default external listener implementation's database
        /// </summary>
        /// <param name="endflag">The processflag to set events to.</param>
        /// <param name="events">List of event ID's to that will be updated.</param>
        /// <param name="url">URL ID.</param>
        public void Update(int endflag, long[] events, long url)
        {
            // The values are formatted straight into the SQL text rather than bound; the event IDs
            // come in as a parenthesised list built by generateInClause.
            string query = @"UPDATE dranerel.urlxexternalevent SET processflag = {0} WHERE externaleventnum IN {1} AND exteventurlnum = {2}";
            query = String.Format(query, endflag, generateInClause(events), url);
            NewDataOperation().ExecuteNonQuery(query);
        }

        /// <summary>
        /// Changes any events/URL combinations with the specified processflag value to a specified state.
        /// </summary>
        /// <param name="endflag">The processflag to set events to.</param>
        /// <param name="startflag">The processflag to search for.</param>
        /// <param name="url">URL ID.</param>
        public void Update(int endflag, int startflag, long url)
        {
            NewDataOperation().ExecuteNonQuery(_updateQuery, endflag, url, startflag);
        }

        /// <summary>
        /// Deletes any events/URL combinations that have been processed.
        /// </summary>
        public override void Cleanup()
        {
            // Both deletes run in one transaction, so an event and its endpoint rows are removed
            // together or not at all.
            using (var transaction = ObtainTransactionScope())
            {
                //Delete only those events that have been processed.
                NewDataOperation().ExecuteNonQuery(_deleteQuery1);
                NewDataOperation().ExecuteNonQuery(_deleteQuery2);
                transaction.Commit();
            }
        }

        public override IEnumerable<ERSServerInfo> GetConfigInfo()
        {
            IEnumerable<exteventurlconfig> configs = NewDataOperation().SelectList<DataObjectList<exteventurlconfig>>();

            return configs.Convert(euc => new ERSServerInfo()
                                          {
                                              ID = euc.exteventurlnum,
                                              Target = euc.exteventurl
                                          });
        }

        /// <summary>
        /// Builds a SQL list such as "(5, 9, 12)" from {5, 9, 12}; an empty array gives "()", which
        /// is not a valid IN list, and a null array throws.
        /// </summary>
        protected static String generateInClause(long[] events)
        {
            StringBuilder builder = new StringBuilder(events.Length * 3);
            builder.Append("(");
            for (int i = 0; i < events.Length; i++)
            {
                builder.Append(events[i]);
                if (i != events.Length - 1)
                {
                    builder.Append(", ");
                }
            }
            builder.Append(")");
            return builder.ToString();
        }

        /// <summary>
        /// Every placeholder is typed Int64, including flag values that callers pass as int.
        /// </summary>
        private static List<ParameterInfo> NumericParameters(int count)
        {
            var parameters = new List<ParameterInfo>();
            for (int i = 0; i < count; i++)
            {
                parameters.Add(new ParameterInfo(DataType.Int64, 0));
            }
            return parameters;
        }
    }
}
