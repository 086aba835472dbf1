/*
 * Reads and updates coding-note rows in the codingnote table, joining each note to its chart row
 * and its document's chartxitemdata row to fill in document type, facility and attending
 * physician. A note is assigned by writing a user ID into its ANALYSTNUM column, and unassigned by
 * writing 0 back. The query objects are static, built once and shared by every instance, and each
 * method opens a fresh data operation per call or per IN-list batch. An instance built from a
 * Session copies that session onto the notes it builds and onto objects passed to OnSessionAttach.
 */
using System.Linq;
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using System.Collections.Generic;
using Meldanix.Common.MedicalRecords;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Data.Legacy;
using OrderType = Meldanix.Data.Legacy.OrderType;
using Meldanix.Data.Legacy.Extensions;
using FenteLor;

using Meldanix.Common.Core.Healthcare;

namespace Meldanix.Core.MedicalRecords.Data
{
    internal class ChartNoteDataAccess : DataAccessBase
    {
        /// <summary>
        /// Value slots bind in this order: the new ANALYSTNUM, the CHTNUM IN list, the current
        /// ANALYSTNUM, DISPOSITION, FLAGS. Because the current analyst is part of the filter, one
        /// statement serves both AssignNotes (0 to user) and UnassignNotes (user to 0).
        /// </summary>
        static IModifierQuery<codingnote> _assignNotesUpdate =
           Meldanix.Data.Update<codingnote>.Set
           .Column(codingnote.Columns.ANALYSTNUM).Equals.Value
           .Where
           .Column(codingnote.Columns.CHTNUM).In.Values
            .And
           .Column(codingnote.Columns.ANALYSTNUM).Equals.Value
            .And
           .Column(codingnote.Columns.DISPOSITION).Equals.Value
            .And
           .Column(codingnote.Columns.FLAGS).Equals.Value
           .EndQuery;

        /// <summary>
        /// Placeholders bind as analystnum and flags for the subquery, then analystnum again for
        /// the outer filter. The subquery finds each chart's earliest matching entrydate, so notes
        /// stay grouped by chart, with the oldest chart group first. For example, notes on day 5
        /// and day 1 for chart 10 and day 3 for chart 20 come back as chart 10 (day 1, day 5), then
        /// chart 20.
        /// </summary>
        static CompiledOperation _getChartNotesForUserByType = new CompiledOperation(
            @"SELECT note.codingnotenum, note.codingnotetitle, note.itemnum, note.itempagenum, note.chtnum, note.creatorusernum, note.entrydate,
							chart.chtidnumber, chart.chtstatus, chart.facilitynum, chart.attendphysnum, chartxitemdata.itemtypenum
					FROM dranerel.codingnote note RIGHT OUTER JOIN
					(SELECT chtnum, MIN(entrydate) AS minEntrydate FROM dranerel.codingnote WHERE analystnum = ? AND flags = ? GROUP BY chtnum) aggregatedNote
					ON note.chtnum = aggregatedNote.chtnum
					INNER JOIN dranerel.chart chart
					ON note.chtnum = chart.chtnum
					LEFT OUTER JOIN dranerel.chartxitemdata chartxitemdata
					ON note.itemnum = chartxitemdata.itemnum
					WHERE note.disposition = 0 AND note.analystnum = ?
					ORDER BY minEntrydate ASC, note.chtnum, note.entrydate", 
            new List<ParameterInfo>() { new ParameterInfo(DataType.Number), new ParameterInfo(DataType.Number), new ParameterInfo(DataType.Number) });

        /// <summary>
        /// Counts the rows of the list query above using the same placeholders, joins and filters,
        /// but without the chartxitemdata join.
        /// </summary>
        static CompiledOperation _getCountChartNotesCountForUserByType = new CompiledOperation(
            @"SELECT COUNT(note.codingnotenum)
					FROM dranerel.codingnote note RIGHT OUTER JOIN
					(SELECT chtnum, MIN(entrydate) AS minEntrydate FROM dranerel.codingnote WHERE analystnum = ? AND flags = ? GROUP BY chtnum) aggregatedNote
					ON note.chtnum = aggregatedNote.chtnum
					INNER JOIN dranerel.chart chart
					ON note.chtnum = chart.chtnum
					WHERE note.disposition = 0 AND note.analystnum = ?",
             new List<ParameterInfo>() { new ParameterInfo(DataType.Number), new ParameterInfo(DataType.Number), new ParameterInfo(DataType.Number) });

        /// <summary>
        /// First value is the new CHTNUM and second is the ITEMNUM to match, so every note on one
        /// document moves to the given chart.
        /// </summary>
        static IModifierQuery<codingnote> _updateCodingNoteChartIDForDocIDQuery =
            Meldanix.Data.Update<codingnote>.Set.Column(codingnote.Columns.CHTNUM).Equals.Value
            .Where.Column(codingnote.Columns.ITEMNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Takes ANALYSTNUM then FLAGS; GetUnassignedAnalystReviewNotesCount passes 0 for the
        /// analyst to count unassigned notes of all charts.
        /// </summary>
        static IQuery _getUnassignedNotesCount = Select.Columns(codingnote.Columns.CODINGNOTENUM.SQLCountOf())
            .From<codingnote>()
            .Where.Column(codingnote.Columns.ANALYSTNUM).Equals.Value
            .And.Column(codingnote.Columns.FLAGS).Equals.Value
            .EndQuery;

        static IQuery _getChartNotes =
                 Select.From<codingnote>().Where.Column(codingnote.Columns.CODINGNOTENUM).In.Values.EndQuery;

        /// <summary>
        /// Binds FLAGS, then ANALYSTNUM, then the CHTNUM IN list; it has no disposition filter.
        /// </summary>
        static IQuery _getUnassignedAnalystReviewNotesForCharts =
            Select.From<codingnote>()
            .Where.Column(codingnote.Columns.FLAGS).Equals.Value
            .And.Column(codingnote.Columns.ANALYSTNUM).Equals.Value
            .And.Column(codingnote.Columns.CHTNUM).In.Values
            .EndQuery;

        /// <summary>
        /// Only disposition 0 rows are returned, with the note type and a chart ID IN list as the
        /// two bound values. Chart columns come from an inner join, so notes without a chart row
        /// are dropped, while a note without a chartxitemdata row is kept.
        /// </summary>
        static IQuery _getActiveNotesForChartsByTypeQuery = Select.Columns(chartxitemdata.Columns.ITEMTYPENUM, chart.Columns.All, codingnote.Columns.All)
                                                          .From<codingnote>()
                                                          .InnerJoin<chart>()
                                                          .On.Column(chart.Columns.CHTNUM).Equals
                                                          .Column(codingnote.Columns.CHTNUM)
                                                          .LeftOuterJoin<chartxitemdata>()
                                                          .On.Column(codingnote.Columns.ITEMNUM).Equals
                                                          .Column(chartxitemdata.Columns.ITEMNUM)
                                                          .Where.Column(codingnote.Columns.DISPOSITION).Equals.ConstantValue(0L)
                                                          .And.Column(codingnote.Columns.FLAGS).Equals.Value
                                                          .And.Column(codingnote.Columns.CHTNUM).In.Values.EndQuery;

        /// <summary>
        /// Same joins as the query above but without the disposition filter and for one chart,
        /// newest entry first.
        /// </summary>
        static IQuery _getNotesForChartByTypeQuery = Select.Columns(chartxitemdata.Columns.ITEMTYPENUM, chart.Columns.All, codingnote.Columns.All)
                                                           .From<codingnote>()
                                                           .InnerJoin<chart>()
                                                           .On.Column(chart.Columns.CHTNUM).Equals
                                                           .Column(codingnote.Columns.CHTNUM)
                                                           .LeftOuterJoin<chartxitemdata>()
                                                           .On.Column(codingnote.Columns.ITEMNUM).Equals
                                                           .Column(chartxitemdata.Columns.ITEMNUM)
                                                           .Where.Column(codingnote.Columns.FLAGS).Equals.Value
                                                           .And.Column(codingnote.Columns.CHTNUM).Equals.Value
                                                           .OrderDescendingBy.Column(codingnote.Columns.ENTRYDATE).EndQuery;
        /// <summary>
        /// Stays null when the instance is built from a data source name, in which case no session
        /// is copied onto notes.
        /// </summary>
        private Session _session;


        /// <summary>
        /// Base ctor
        /// </summary>
        public ChartNoteDataAccess(string datasourceName) : base(datasourceName) { }

        /// <summary>
        /// Session based ctor
        /// </summary>
        public ChartNoteDataAccess(Session session) : base(session.DataSourceName) { _session = session; }

        protected Session Session
        {
            get { return _session; }
        }

        /// <summary>
        /// Only notes that are unassigned, active and of the given type on the listed charts are
        /// claimed; for example, with userID 42 each batch runs SET ANALYSTNUM = 42 WHERE
        /// ANALYSTNUM = 0, so notes already held by another user are left alone.
        /// </summary>
        internal void AssignNotes(List<long> chartIDs, long userID, ChartNoteType type)
        {
            foreach (var clause in chartIDs.Slice().AsInClauseList())
            {
                ((IModifierQuery)_assignNotesUpdate).Execute(NewDataOperation(), userID, clause, 0, ChartNoteStatus.Active, type);
            }
        }

        /// <summary>
        /// Returns active notes of the type on one chart that have any user assigned, meaning
        /// ANALYSTNUM greater than 0.
        /// </summary>
        internal ChartNoteList GetAssignedNotes(long chartID, ChartNoteType type)
        {
            WhereClause where = new WhereClause();
            where.Add(codingnote.Columns.CHTNUM, chartID);
            where.Add(codingnote.Columns.FLAGS, Convert.ToInt64(type));
            where.Add(codingnote.Columns.ANALYSTNUM, 0, Operator.GreaterThan);
            where.Add(codingnote.Columns.DISPOSITION, 0);

            return NewDataOperation().SelectList<ChartNoteList>(where);
        }

        internal ChartNote GetNote(long noteID)
        {
            WhereClause where = new WhereClause();
            where.Add(codingnote.Columns.CODINGNOTENUM, noteID);

            return NewDataOperation().Select<ChartNote>(where);
        }

        /// <summary>
        /// Retrieves all notes for a chart based on the chart ID and the note type.  This method also
        /// restricts the retrieved notes to only those notes whose disposition is active - ignoring those
        /// that are signed off or deleted.
        /// </summary>
        /// <param name="chartID">Unique ID of the chart whose notes are being retrieved</param>
        /// <param name="type">The note type being retrieved</param>
        internal ChartNoteList GetActiveNotes(long chartID, ChartNoteType type)
        {
            WhereClause where = new WhereClause();
            where.Add(codingnote.Columns.CHTNUM, chartID);
            where.Add(codingnote.Columns.FLAGS, Convert.ToInt64(type));
            where.Add(codingnote.Columns.DISPOSITION, 0);
            OrderClause order = new OrderClause();
            order.Add(codingnote.Columns.ENTRYDATE);

            return NewDataOperation().SelectList<ChartNoteList>(where, order);
        }

        /// <summary>
        /// Retrieves all active notes of the given type for the given ChartIDs
        /// </summary>
        /// <param name="type">Type of notes to be returned</param>
        /// <param name="chartIDs">Unique IDs of the charts whose notes are being retrieved</param>
        internal ChartNoteList GetActiveNotesForChartIDs(ChartNoteType type, IEnumerable<long> chartIDs)
        {
            var ret = new ChartNoteList();
            // Each clause produced from the chart IDs fills the IN list of one query run, and the
            // results of all runs are appended in batch order.
            foreach (var clause in chartIDs.Slice().AsInClauseList())
            {
                var aggregates = _getActiveNotesForChartsByTypeQuery.ExecuteList(NewDataOperation(), type, (object)clause);
                foreach (var aggregate in aggregates)
                {
                    // The chart fields come from the joined chart row and the document type comes
                    // from the chartxitemdata row joined by ITEMNUM.
                    var chartNote = aggregate.As<codingnote, ChartNote>(((o, c) => {
                        c.Session = _session;
                        c.DocumentTypeID = o.GetDataObject<chartxitemdata>().itemtypenum;
                        c.FacilityID = o.GetDataObject<chart>().facilitynum;
                        c.AttendingPhysicianID = o.GetDataObject<chart>().attendphysnum;
                    }));

                    ret.Add(chartNote);
                }
            }

            return ret;
        }

        internal ChartNoteList GetNotes(long chartID, ChartNoteType type)
        {
            var ret = new ChartNoteList();
            // Unlike GetActiveNotes, this keeps notes of every disposition and orders them newest
            // first.
            var aggregates = _getNotesForChartByTypeQuery.ExecuteList(NewDataOperation(), type, chartID);
            foreach (var aggregate in aggregates)
            {
                var chartNote = aggregate.As<codingnote, ChartNote>(((o, c) => {
                    c.Session = _session;
                    c.DocumentTypeID = o.GetDataObject<chartxitemdata>().itemtypenum;
                    c.FacilityID = o.GetDataObject<chart>().facilitynum;
                    c.AttendingPhysicianID = o.GetDataObject<chart>().attendphysnum;
                }));

                ret.Add(chartNote);
            }

            return ret;
        }

        /// <summary>
        /// Returns notes of every type and disposition attached to one document, newest first.
        /// </summary>
        internal ChartNoteList GetAllNotesForDocument(long docID)
        {
            var where = new WhereClause();
            where.Add(codingnote.Columns.ITEMNUM, docID);
            var order = new OrderClause();
            order.Add(codingnote.Columns.ENTRYDATE, OrderType.Descending);

            return NewDataOperation().SelectList<ChartNoteList>(where, order);
        }

        internal ChartNoteList GetNotes(long[] noteIDs)
        {
            var notes = new ChartNoteList();
          
            // Notes come back batch by batch in the order the database returns them, since the
            // query has no ordering.
            foreach (var c in noteIDs.Slice().AsInClauseList())
            {
                notes.AddRange(_getChartNotes.ExecuteListAs<ChartNoteList>(NewDataOperation(), c));
            }
             
            return notes;
        }

        /// <summary>
        /// Reverses AssignNotes for one user; for example, with userID 42 each batch sets
        /// ANALYSTNUM to 0 only where it is 42, so another user's notes on the same charts keep
        /// their owner.
        /// </summary>
        internal void UnassignNotes(List<long> chartIDs, long userID, ChartNoteType type)
        {
            foreach (var clause in chartIDs.Slice().AsInClauseList())
            {
                ((IModifierQuery)_assignNotesUpdate).Execute(NewDataOperation(), 0, clause, userID, ChartNoteStatus.Active, type);
            }
        }

        /// <summary>
        /// This method gets all Analyst Review Notes assigned to the Analyst.
        /// </summary>
        internal ChartNoteList GetAnalystReviewNotesForUser(long userID)
        {
            // Because the list query is raw SQL returning generic rows, each row is mapped into a
            // codingnote and a ChartNote by hand instead of through the typed select.
            var ret = new ChartNoteList();

            // 038077: The notes should be ordered by date of assignment so the oldest assigned notes are at the top
            var rows = NewDataOperation().SelectGenericList(_getChartNotesForUserByType, 0, (long)userID, ChartNoteType.Analyst, userID);

            foreach (GenericDataObject row in rows)
            {
                var cn = new codingnote();
                long documentTypeID = 0;
                // Fill in codingnote
                cn.itemnum = Convert.ToInt64(row[codingnote.Columns.ITEMNUM]);
                cn.itempagenum = Convert.ToInt64(row[codingnote.Columns.ITEMPAGENUM]);
                cn.codingnotenum = Convert.ToInt64(row[codingnote.Columns.CODINGNOTENUM]);
                cn.codingnotetitle = Convert.ToString(row[codingnote.Columns.CODINGNOTETITLE]);
                cn.chtnum = Convert.ToInt64(row[codingnote.Columns.CHTNUM]);
                cn.creatorusernum = Convert.ToInt64(row[codingnote.Columns.CREATORUSERNUM]);
                cn.entrydate = Convert.ToDateTime(row[codingnote.Columns.ENTRYDATE]);
                documentTypeID = Convert.ToInt64(row[chartxitemdata.Columns.ITEMTYPENUM]);

                //fill in chart 
                string chartNumber = Convert.ToString(row[chart.Columns.CHTIDNUMBER]);
                // The stored status number is cast to ChartStatus so it can be compared with
                // ChartStatus.Coded below.
                ChartStatus chtstatus = (ChartStatus)Convert.ToInt64(row[chart.Columns.CHTSTATUS]);
                long facilityID = Convert.ToInt64(row[chart.Columns.FACILITYNUM]);
                long attendingPhysicianID = Convert.ToInt64(row[chart.Columns.ATTENDPHYSNUM]);

                // The chartxitemdata object carries only the item type read from the row, and
                // CanAddDeficiency is false only for charts whose status is Coded.
                var ccn = new ChartNote(cn, new chartxitemdata() { itemtypenum = documentTypeID })
                {
                    ChartNumber = chartNumber,
                    FacilityID = facilityID,
                    AttendingPhysicianID = attendingPhysicianID,
                    CanAddDeficiency = chtstatus == ChartStatus.Coded ? false : true
                };

                // The session is attached only for instances built with the Session constructor.
                if (_session != null)
                {
                    ccn.SessionObject = _session;
                }

                ret.Add(ccn);
            }

            return ret;
        }

        //Count Only
        internal long GetAnalystReviewNotesCountForUser(long userID)
        {
          // Binds the same three values in the same order as the list query's placeholders:
          // analyst, type, analyst.
          return NewDataOperation().SelectCount(_getCountChartNotesCountForUserByType, userID, ChartNoteType.Analyst, userID);
        }
        internal ChartNoteList GetUnassignedAnalystReviewNotes(IEnumerable<long> chartIDs)
        {
            ChartNoteList notes = new ChartNoteList();
            foreach (var c in chartIDs.Slice().AsInClauseList())
            {
                // Returns notes of the Analyst type that have ANALYSTNUM 0 on the given charts, of
                // any disposition, in batch order.
                notes.AddRange(_getUnassignedAnalystReviewNotesForCharts.ExecuteListAs<ChartNoteList>(NewDataOperation(), ChartNoteType.Analyst, 0, c));
            }

            return notes;
        }
        internal long GetUnassignedAnalystReviewNotesCount()
        {
            // Counts unassigned Analyst notes across all charts, of any disposition.
            return _getUnassignedNotesCount.Execute(NewDataOperation(), 0, ChartNoteType.Analyst)
                .GetSqlCount(codingnote.Columns.CODINGNOTENUM).Value;
        }

        internal void UpdateDocumentCodingNotesChartID(long documentID, long chartID)
        {
            // Moves every coding note whose ITEMNUM equals documentID to chartID, with no type or
            // disposition filter.
            _updateCodingNoteChartIDForDocIDQuery.Execute(NewDataOperation(), chartID, documentID);
        }

        /// <summary>
        /// Gives the object the session held by this instance, and leaves it unchanged when the
        /// instance was built from a data source name.
        /// </summary>
        protected internal override void OnSessionAttach(ISessionState obj)
        {
            if (_session != null)
            {
                obj.SessionObject = _session;
            }
        }
    }
}
