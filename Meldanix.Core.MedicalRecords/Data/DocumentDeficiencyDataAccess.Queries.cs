/*
 * Declares, as static read-only fields, the prebuilt query objects a deficiency data-access class
 * runs against the docdeficiency table and the tables it joins, such as chart, itemdata,
 * chartxitemdata, delinquencylevel, chartanalysis and mrusercharthold. Each field is composed once
 * through the fluent Select and Update builders when the class is first initialized, and every
 * call then reuses it, so no query text is assembled per request. Each Value marks a slot the
 * caller fills when the query runs, In.Values takes a list of values, and ConstantValue writes a
 * fixed literal into the query itself. Many queries are keyed by one column (DFCYNUM, CHTNUM or
 * ITEMNUM) and narrow further by DFCYSTATUS, DFCYTYPE or an assignee column; three fields are
 * updates rather than selects.
 */
using System.Collections.Generic;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging.Audit;
using System;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Types;
using Select = Meldanix.Data.StaticQuery.Select;

namespace Meldanix.Core.MedicalRecords.Data
{
  internal partial class DocumentDeficiencyDataAccess : DataAccessBase
  {
    #region Query Members

    /// <summary>
    /// Fetches docdeficiency rows whose DFCYNUM equals the single Value slot. It reads from
    /// docdeficiency alone, so a row is found even when its CHTNUM has no chart row, which the two
    /// joined lookups below would not return.
    /// </summary>
    private static readonly IQuery _getDocumentDeficiencyByIDQuery = Select.From<docdeficiency>()
                                                                            .Where.Column(docdeficiency.Columns.DFCYNUM).Equals.Value
                                                                            .EndQuery;

    /// <summary>
    /// Uses the same single DFCYNUM slot as the plain lookup, but inner-joins chart on CHTNUM and
    /// returns every column of both tables. Because the join is inner, a deficiency whose CHTNUM
    /// has no chart row gives an empty result here even though the plain lookup finds it.
    /// </summary>
    private static readonly IQuery _getDocumentDeficiencyWithChartByIDQuery = Select
                                                                              .Columns(docdeficiency.Columns.All, chart.Columns.All)
                                                                              .From<docdeficiency>()
                                                                              .InnerJoin<chart>()
                                                                              .On.Column(docdeficiency.Columns.CHTNUM).Equals.Column(chart.Columns.CHTNUM)
                                                                              .Where.Column(docdeficiency.Columns.DFCYNUM).Equals.Value
                                                                              .EndQuery;

    /// <summary>
    /// Narrower form of the chart join above that adds only chart.FACILITYNUM to the docdeficiency
    /// columns, so the result stays small when only the facility is needed. The inner join still
    /// drops a deficiency that has no matching chart row.
    /// </summary>
    private static readonly IQuery _getDocumentDeficiencyWithFacilityByIDQuery = Select
                                                                               .Columns(docdeficiency.Columns.All, chart.Columns.FACILITYNUM)
                                                                               .From<docdeficiency>()
                                                                               .InnerJoin<chart>()
                                                                               .On.Column(docdeficiency.Columns.CHTNUM).Equals.Column(chart.Columns.CHTNUM)
                                                                               .Where.Column(docdeficiency.Columns.DFCYNUM).Equals.Value
                                                                               .EndQuery;

    /// <summary>
    /// Update with two Value slots in written order: the new DFCYMESSAGE text in the Set clause,
    /// then the DFCYNUM in the Where clause. Only DFCYMESSAGE is written, only on rows with that
    /// DFCYNUM, and an unmatched DFCYNUM changes nothing.
    /// </summary>
    private static readonly IModifierQuery<docdeficiency> _updateDeficiencyMessage = Meldanix.Data.Update<docdeficiency>.Set.Column(docdeficiency.Columns.DFCYMESSAGE).Equals.Value.Where.Column(docdeficiency.Columns.DFCYNUM).Equals.Value.EndQuery;

    /// <summary>
    /// Three Value slots: PHYSASSIGNEDNUM, then two DFCYSTATUS values. BeginScope and EndScope
    /// parenthesize the OR, so the filter reads PHYSASSIGNEDNUM = a AND (DFCYSTATUS = b OR
    /// DFCYSTATUS = c). Without the scope, AND would bind first and every row in status c would
    /// match for any physician. Passing the same status twice simply matches that one status.
    /// </summary>
    private static readonly IQuery _getPendingDocumentDeficienciesForPhysicianQuery = Select.From<docdeficiency>()
                                                                                           .Where.Column(docdeficiency.Columns.PHYSASSIGNEDNUM).Equals.Value
                                                                                           .And.BeginScope.Column(docdeficiency.Columns.DFCYSTATUS).Equals.Value.Or.Column(docdeficiency.Columns.DFCYSTATUS).Equals.Value.EndScope.EndQuery;

    /// <summary>
    /// Returns docdeficiency columns plus itemdata.ITEMTYPENUM for one chart whose DFCYSTATUS
    /// equals any of four caller-supplied statuses, five Value slots in all with CHTNUM first. The
    /// inner join on ITEMNUM drops any deficiency whose item has no itemdata row. The scoped OR
    /// group keeps the CHTNUM filter applied to all four statuses.
    /// </summary>
    private static readonly IQuery _getPendingDocumentDeficienciesByChartID = Select
                                                                              .Columns(docdeficiency.Columns.All, itemdata.Columns.ITEMTYPENUM)
                                                                              .From<docdeficiency>()
                                                                              .InnerJoin<itemdata>()
                                                                              .On.Column(docdeficiency.Columns.ITEMNUM).Equals.Column(itemdata.Columns.ITEMNUM)
                                                                              .Where.Column(docdeficiency.Columns.CHTNUM).Equals.Value
                                                                              .And.BeginScope.Column(docdeficiency.Columns.DFCYSTATUS).Equals.Value
                                                                              .Or.Column(docdeficiency.Columns.DFCYSTATUS).Equals.Value
                                                                              .Or.Column(docdeficiency.Columns.DFCYSTATUS).Equals.Value
                                                                              .Or.Column(docdeficiency.Columns.DFCYSTATUS).Equals.Value.EndScope.EndQuery;

    /// <summary>
    /// Builds a user's reanalysis list: each deficiency with its chart, chartxitemdata, facility,
    /// delinquency label and colour, item type, and the optional chtextension, medservice and
    /// medpayor rows. The mrusercharthold left join combined with the Where on its CHTNUM being
    /// null acts as an anti-join, dropping charts this user holds with STATUS not 2 and QUEUETYPE
    /// 3. The hold conditions must stay in the On clause; in the Where they would remove every
    /// unheld chart. Example: a chart whose only hold row has STATUS 2 finds no join match, gets a
    /// null CHTNUM and is kept. Slots: hold USERNUM, then REANALYSTNUM.
    /// </summary>
    private static readonly IQuery _getDeficienciesForReanalysisDeficiencyView = Select
                                                                                 .Columns(docdeficiency.Columns.All, chart.Columns.All, chartxitemdata.Columns.All, medfacility.Columns.All,
                                                                                          chtextension.Columns.All, medservice.Columns.All, medpayor.Columns.All, itemdata.Columns.ITEMTYPENUM,
                                                                                          delinquencylevel.Columns.LEVELABBREVNAME, delinquencylevel.Columns.DELINQLEVELCOLOR)
                                                                                 .From<docdeficiency>()
                                                                                 .InnerJoin<chart>().On.Column(chart.Columns.CHTNUM).Equals.Column(docdeficiency.Columns.CHTNUM)
                                                                                 .InnerJoin<chartxitemdata>().On.Column(docdeficiency.Columns.ITEMNUM).Equals.Column(chartxitemdata.Columns.ITEMNUM)
                                                                                 .LeftOuterJoin<mrusercharthold>().On.Column(chart.Columns.CHTNUM).Equals.Column(mrusercharthold.Columns.CHTNUM)
                                                                                 .And.Column(mrusercharthold.Columns.USERNUM).Equals.Value
                                                                                 .And.Column(mrusercharthold.Columns.STATUS).NotEquals.ConstantValue(2L)
                                                                                 .And.Column(mrusercharthold.Columns.QUEUETYPE).Equals.ConstantValue(3L)
                                                                                 .InnerJoin<medfacility>().On.Column(chart.Columns.FACILITYNUM).Equals.Column(medfacility.Columns.FACILITYNUM)
                                                                                 .InnerJoin<delinquencylevel>().On.Column(docdeficiency.Columns.DELINQLEVEL).Equals.Column(delinquencylevel.Columns.DELINQLEVEL)
                                                                                 .InnerJoin<itemdata>().On.Column(docdeficiency.Columns.ITEMNUM).Equals.Column(itemdata.Columns.ITEMNUM)
                                                                                 .LeftOuterJoin<chtextension>().On.Column(chart.Columns.CHTNUM).Equals.Column(chtextension.Columns.CHTNUM)
                                                                                 .LeftOuterJoin<medservice>().On.Column(medservice.Columns.MEDSERVICENUM).Equals.Column(chtextension.Columns.MEDSERVICENUM)
                                                                                 .LeftOuterJoin<medpayor>().On.Column(medpayor.Columns.MEDPAYORNUM).Equals.Column(chtextension.Columns.MEDPAYORNUM)
                                                                                 .Where.Column(mrusercharthold.Columns.CHTNUM).Is.Null
                                                                                 .And.Column(docdeficiency.Columns.REANALYSTNUM).Equals.Value
                                                                                 .And.BeginScope.Column(docdeficiency.Columns.DFCYSTATUS).Equals.ConstantValue(5L)
                                                                                 .Or.Column(docdeficiency.Columns.DFCYSTATUS).Equals.ConstantValue(2L).EndScope
                                                                                 .EndQuery;

    /// <summary>
    /// Counts what the reanalysis list above would return, using the same hold anti-join, the same
    /// two slots (hold USERNUM, then REANALYSTNUM) and the same DFCYSTATUS 5 or 2 filter. It joins
    /// the hold table straight on docdeficiency.CHTNUM and has none of the list's inner joins, so a
    /// deficiency missing its chart, chartxitemdata, facility, delinquency level or itemdata row is
    /// still counted here.
    /// </summary>
    private static readonly IQuery _getDeficienciesForReanalysisDeficiencyViewCount = Select
                                                                                      .Columns(FunctionExtensions.SQLCountOf(docdeficiency.Columns.DFCYNUM))
                                                                                      .From<docdeficiency>()
                                                                                      .LeftOuterJoin<mrusercharthold>().On.Column(docdeficiency.Columns.CHTNUM).Equals.Column(mrusercharthold.Columns.CHTNUM)
                                                                                      .And.Column(mrusercharthold.Columns.USERNUM).Equals.Value
                                                                                      .And.Column(mrusercharthold.Columns.STATUS).NotEquals.ConstantValue(2L)
                                                                                      .And.Column(mrusercharthold.Columns.QUEUETYPE).Equals.ConstantValue(3L)
                                                                                      .Where.Column(mrusercharthold.Columns.CHTNUM).Is.Null
                                                                                      .And.Column(docdeficiency.Columns.REANALYSTNUM).Equals.Value
                                                                                      .And.BeginScope.Column(docdeficiency.Columns.DFCYSTATUS).Equals.ConstantValue(5L)
                                                                                      .Or.Column(docdeficiency.Columns.DFCYSTATUS).Equals.ConstantValue(2L).EndScope
                                                                                      .EndQuery;

    /// <summary>
    /// Counts unassigned reanalysis rows (REANALYSTNUM 0, DFCYSTATUS 5 or 2) on charts in a
    /// FACILITYNUM list whose MRCONTROLSYS is 205. Slots in written order: the chartaccess USERNUM
    /// in the join, the facility list, USERNUM again, and an ACCESSEXPIREDATE lower bound. VIPFLAG
    /// 0 charts count as they are; VIPFLAG 1 charts count only when the user has a chartaccess row
    /// expiring on or after that bound, and other VIPFLAG values are never counted. The Where on
    /// chart columns discards rows without a chart, so the chart left join behaves like an inner
    /// join.
    /// </summary>
    private static readonly IQuery _getUnassignedDeficienciesForReanalysisDeficiencyViewCount = Select
                                                                                                .Columns(FunctionExtensions.SQLCountOf(docdeficiency.Columns.DFCYNUM))
                                                                                                .From<docdeficiency>()
                                                                                                .LeftOuterJoin<chart>().On.Column(chart.Columns.CHTNUM).Equals.Column(docdeficiency.Columns.CHTNUM)
                                                                                                .InnerJoin<chartxitemdata>().On.Column(docdeficiency.Columns.ITEMNUM).Equals.Column(chartxitemdata.Columns.ITEMNUM)
                                                                                                .LeftOuterJoin<chartaccess>().On.Column(chartaccess.Columns.CHTNUM).Equals.Column(chart.Columns.CHTNUM).And.Column(chartaccess.Columns.USERNUM).Equals.Value
                                                                                                .Where.Column(chart.Columns.FACILITYNUM).In.Values
                                                                                                .And.Column(chart.Columns.MRCONTROLSYS).Equals.ConstantValue(205L)
                                                                                                .And.Column(docdeficiency.Columns.REANALYSTNUM).Equals.ConstantValue(0)
                                                                                                .And.BeginScope.Column(docdeficiency.Columns.DFCYSTATUS).Equals.ConstantValue(5L)
                                                                                                .Or.Column(docdeficiency.Columns.DFCYSTATUS).Equals.ConstantValue(2L).EndScope
                                                                                                .And.BeginScope.Column(chart.Columns.VIPFLAG).Equals.ConstantValue(0)
                                                                                                .Or.BeginScope.Column(chart.Columns.VIPFLAG).Equals.ConstantValue(1)
                                                                                                .And.BeginScope.Column(chartaccess.Columns.USERNUM).Equals.Value.And.Column(chartaccess.Columns.ACCESSEXPIREDATE).GreaterThanEquals.Value.EndScope.EndScope.EndScope.EndQuery;

    /// <summary>
    /// Checks one deficiency against the reanalysis view: it comes back with its chart columns only
    /// if DFCYNUM matches the first slot, REANALYSTNUM the second, and DFCYSTATUS is 5 or 2. No
    /// hold anti-join is applied, so a deficiency on a held chart is still returned. An empty
    /// result means no row satisfies all three conditions.
    /// </summary>
    private static readonly IQuery _getDeficiencyInReanalysisDeficiencyView = Select
                                                                              .Columns(docdeficiency.Columns.All, chart.Columns.All)
                                                                              .From<docdeficiency>()
                                                                              .InnerJoin<chart>().On.Column(chart.Columns.CHTNUM).Equals.Column(docdeficiency.Columns.CHTNUM)
                                                                              .Where.Column(docdeficiency.Columns.DFCYNUM).Equals.Value
                                                                              .And.Column(docdeficiency.Columns.REANALYSTNUM).Equals.Value
                                                                              .And.BeginScope.Column(docdeficiency.Columns.DFCYSTATUS).Equals.ConstantValue(5L)
                                                                              .Or.Column(docdeficiency.Columns.DFCYSTATUS).Equals.ConstantValue(2L).EndScope
                                                                              .EndQuery;

    /// <summary>
    /// Same reanalyst and DFCYSTATUS 5-or-2 filters keyed by chart: two slots, CHTNUM then
    /// REANALYSTNUM, returning every matching deficiency with its chart columns. As with the
    /// single-row check above, no hold filter is applied.
    /// </summary>
    private static readonly IQuery _getDeficienciesForChartForReanalysisDeficiencyView = Select
                                                                                         .Columns(docdeficiency.Columns.All, chart.Columns.All)
                                                                                         .From<docdeficiency>().InnerJoin<chart>().On.Column(chart.Columns.CHTNUM).Equals.Column(docdeficiency.Columns.CHTNUM)
                                                                                         .Where.Column(docdeficiency.Columns.CHTNUM).Equals.Value
                                                                                         .And.Column(docdeficiency.Columns.REANALYSTNUM).Equals.Value
                                                                                         .And.BeginScope.Column(docdeficiency.Columns.DFCYSTATUS).Equals.ConstantValue(5L)
                                                                                         .Or.Column(docdeficiency.Columns.DFCYSTATUS).Equals.ConstantValue(2L).EndScope
                                                                                         .EndQuery;

    /// <summary>
    /// Claims a chart's unassigned reanalysis rows in one statement: writes the first slot into
    /// REANALYSTNUM where CHTNUM equals the second slot, REANALYSTNUM is still 0 and DFCYSTATUS is
    /// 5 or 2. The REANALYSTNUM = 0 guard leaves rows already held by any reanalyst untouched, so a
    /// repeat run, even for a different reanalyst, reassigns nothing. Its filter is the same as the
    /// unassigned count below, so that count equals the rows this changes when nothing alters the
    /// table in between.
    /// </summary>
    private static readonly IModifierQuery<docdeficiency> _assignUnassignedDeficienciesToReanalystForChart = Meldanix.Data.Update<docdeficiency>.Set.Column(docdeficiency.Columns.REANALYSTNUM).Equals.Value
                                                                                                            .Where.Column(docdeficiency.Columns.CHTNUM).Equals.Value
                                                                                                            .And.Column(docdeficiency.Columns.REANALYSTNUM).Equals.ConstantValue(0)
                                                                                                            .And.BeginScope.Column(docdeficiency.Columns.DFCYSTATUS).Equals.ConstantValue(5L).Or
                                                                                                            .Column(docdeficiency.Columns.DFCYSTATUS).Equals.ConstantValue(2L).EndScope.EndQuery;

    /// <summary>
    /// Counts a chart's unassigned reanalysis deficiencies with exactly the assign update's filter:
    /// the CHTNUM slot, REANALYSTNUM 0 and DFCYSTATUS 5 or 2. A result of zero means the assign
    /// update would change no rows.
    /// </summary>
    private static readonly IQuery _getUnassignedDeficiencyCount = Select
                                                                   .Columns(FunctionExtensions.SQLCountOf(docdeficiency.Columns.DFCYNUM))
                                                                   .From<docdeficiency>()
                                                                   .Where.Column(docdeficiency.Columns.CHTNUM).Equals.Value
                                                                   .And.Column(docdeficiency.Columns.REANALYSTNUM).Equals.ConstantValue(0)
                                                                   .And.BeginScope.Column(docdeficiency.Columns.DFCYSTATUS).Equals.ConstantValue(5L)
                                                                   .Or.Column(docdeficiency.Columns.DFCYSTATUS).Equals.ConstantValue(2L).EndScope.EndQuery;

    /// <summary>
    /// Lists every docdeficiency row on the CHTNUM slot with REANALYSTNUM 0 and applies no
    /// DFCYSTATUS filter. Example: a chart with unassigned rows in status 5, status 2 and a third
    /// status returns three rows here, while the unassigned count above returns two.
    /// </summary>
    private static readonly IQuery _getUnassignedDeficiencies = Select.From<docdeficiency>()
                                                                      .Where.Column(docdeficiency.Columns.CHTNUM).Equals.Value
                                                                      .And.Column(docdeficiency.Columns.REANALYSTNUM).Equals.ConstantValue(0).EndQuery;

    /// <summary>
    /// Finds deficiencies by NOTENUM alone, with one slot and no ordering, so the database decides
    /// the row order.
    /// </summary>
    private static readonly IQuery _getDocumentDeficiencyForNoteQuery = Select.From<docdeficiency>()
                                                                              .Where.Column(docdeficiency.Columns.NOTENUM).Equals.Value
                                                                              .EndQuery;

    /// <summary>
    /// All deficiencies for one ITEMNUM slot, sorted by ascending DFCYNUM so repeated calls return
    /// them in the same order.
    /// </summary>
    private static readonly IQuery _getDocumentDeficienciesForDocumentQuery = Select.From<docdeficiency>()
                                                                                    .Where.Column(docdeficiency.Columns.ITEMNUM).Equals.Value
                                                                                    .OrderAscendingBy.Column(docdeficiency.Columns.DFCYNUM).EndQuery;

    /// <summary>
    /// Batch form of the ITEMNUM lookup: In.Values takes a list of item ids and returns their
    /// deficiencies in one round trip. Rows from all items come back mixed and sorted only by
    /// DFCYNUM, so a caller wanting them per item has to group by ITEMNUM itself.
    /// </summary>
    private static readonly IQuery _getDocumentDeficienciesForDocumentIDs = Select.From<docdeficiency>()
                                                                                   .Where.Column(docdeficiency.Columns.ITEMNUM).In.Values
                                                                                   .OrderAscendingBy.Column(docdeficiency.Columns.DFCYNUM).EndQuery;

    /// <summary>
    /// Two slots, ITEMNUM then PHYSASSIGNEDNUM: one document's deficiencies assigned to a given
    /// physician, sorted by DFCYNUM.
    /// </summary>
    private static readonly IQuery _getDocumentDeficiencyForDocumentWithPhysicianIDQuery = Select.From<docdeficiency>()
                                                                                                  .Where.Column(docdeficiency.Columns.ITEMNUM)
                                                                                                  .Equals.Value.And.Column(docdeficiency.Columns.PHYSASSIGNEDNUM).Equals.Value
                                                                                                  .OrderAscendingBy.Column(docdeficiency.Columns.DFCYNUM).EndQuery;

    /// <summary>
    /// A chart's deficiencies for one resident, with three slots: CHTNUM, RESASSIGNEDNUM and a
    /// DFCYSTATUS to exclude. The next query takes the same first two slots but keeps only that
    /// status. Given the same three values, the two results together hold every row of that
    /// resident on the chart except rows whose DFCYSTATUS is null, since neither Equals nor
    /// NotEquals matches null.
    /// </summary>
    private static readonly IQuery _getDeficienciesForChartForResidentQuery = Select.From<docdeficiency>()
                                                                                    .Where.Column(docdeficiency.Columns.CHTNUM).Equals.Value
                                                                                    .And.Column(docdeficiency.Columns.RESASSIGNEDNUM).Equals.Value
                                                                                    .And.Column(docdeficiency.Columns.DFCYSTATUS).NotEquals.Value
                                                                                    .OrderAscendingBy.Column(docdeficiency.Columns.DFCYNUM).EndQuery;

    /// <summary>
    /// Mirror of the resident query above with Equals instead of NotEquals on DFCYSTATUS, so it
    /// returns only rows in the one supplied status, ordered by DFCYNUM.
    /// </summary>
    private static readonly IQuery _getDeficienciesForChartForResidentStatusNotUndefinedQuery = Select.From<docdeficiency>()
                                                                                                       .Where.Column(docdeficiency.Columns.CHTNUM).Equals.Value
                                                                                                       .And.Column(docdeficiency.Columns.RESASSIGNEDNUM).Equals.Value
                                                                                                       .And.Column(docdeficiency.Columns.DFCYSTATUS).Equals.Value
                                                                                                       .OrderAscendingBy.Column(docdeficiency.Columns.DFCYNUM).EndQuery;

    /// <summary>
    /// Physician counterpart of the resident exclusion query: CHTNUM, PHYSASSIGNEDNUM, then a
    /// DFCYSTATUS to leave out, sorted by DFCYNUM. Rows with a null DFCYSTATUS are not returned.
    /// </summary>
    private static readonly IQuery _getDeficienciesForChartByPhysicianQuery = Select.From<docdeficiency>().Where.Column(docdeficiency.Columns.CHTNUM).Equals.Value
                                                                                     .And.Column(docdeficiency.Columns.PHYSASSIGNEDNUM).Equals.Value
                                                                                     .And.Column(docdeficiency.Columns.DFCYSTATUS).NotEquals.Value
                                                                                     .OrderAscendingBy.Column(docdeficiency.Columns.DFCYNUM).EndQuery;

    /// <summary>
    /// Keeps only the supplied DFCYSTATUS for the chart and physician. With the same values as the
    /// exclusion query above, the two results split that physician's rows on the chart between
    /// them, with null-status rows in neither.
    /// </summary>
    private static readonly IQuery _getDeficienciesForChartStatusNotUndefinedByPhysicianQuery = Select.From<docdeficiency>().Where.Column(docdeficiency.Columns.CHTNUM).Equals.Value
                                                                                                     .And.Column(docdeficiency.Columns.PHYSASSIGNEDNUM).Equals.Value
                                                                                                     .And.Column(docdeficiency.Columns.DFCYSTATUS).Equals.Value
                                                                                                     .OrderAscendingBy.Column(docdeficiency.Columns.DFCYNUM).EndQuery;

    /// <summary>
    /// Four slots: CHTNUM, PHYSASSIGNEDNUM, then two DFCYSTATUS values joined by OR inside a scope.
    /// The scope makes the chart and physician filters apply to both statuses; without it, rows in
    /// the second status would match on any chart.
    /// </summary>
    private static readonly IQuery _getDeficienciesForChartStatusNotUndefinedOrStatusAcceptedByPhysicianQuery = Select.From<docdeficiency>()
                                                                                                                       .Where.Column(docdeficiency.Columns.CHTNUM).Equals.Value
                                                                                                                       .And.Column(docdeficiency.Columns.PHYSASSIGNEDNUM).Equals.Value
                                                                                                                       .And.BeginScope.Column(docdeficiency.Columns.DFCYSTATUS).Equals.Value.Or.Column(docdeficiency.Columns.DFCYSTATUS)
                                                                                                                           .Equals.Value.EndScope
                                                                                                                       .OrderAscendingBy.Column(docdeficiency.Columns.DFCYNUM).EndQuery;

    /// <summary>
    /// A chart's deficiencies with item type and delinquency label and colour, leaving out one
    /// caller-supplied DFCYSTATUS; the two slots are CHTNUM, then that status. Both joins are
    /// inner, so a row whose DELINQLEVEL has no delinquencylevel entry, or whose ITEMNUM has no
    /// itemdata entry, is dropped.
    /// </summary>
    private static readonly IQuery _getDeficienciesForChartQuery = Select
                                                                   .Columns(docdeficiency.Columns.All, itemdata.Columns.ITEMTYPENUM, delinquencylevel.Columns.LEVELABBREVNAME,
                                                                            delinquencylevel.Columns.DELINQLEVELCOLOR)
                                                                   .From<docdeficiency>()
                                                                   .InnerJoin<delinquencylevel>().On.Column(docdeficiency.Columns.DELINQLEVEL).Equals.Column(delinquencylevel.Columns.DELINQLEVEL)
                                                                   .InnerJoin<itemdata>().On.Column(docdeficiency.Columns.ITEMNUM).Equals.Column(itemdata.Columns.ITEMNUM)
                                                                   .Where.Column(docdeficiency.Columns.CHTNUM).Equals.Value
                                                                   .And.Column(docdeficiency.Columns.DFCYSTATUS).NotEquals.Value
                                                                   .OrderAscendingBy.Column(docdeficiency.Columns.DFCYNUM).EndQuery;

    /// <summary>
    /// Same columns and inner joins as the query above but with no status filter, so CHTNUM is the
    /// only slot. For the same chart its rows include every row the status-excluding query returns.
    /// </summary>
    private static readonly IQuery _getAllDeficienciesForChartQuery = Select
                                                                      .Columns(docdeficiency.Columns.All, itemdata.Columns.ITEMTYPENUM, delinquencylevel.Columns.LEVELABBREVNAME,
                                                                               delinquencylevel.Columns.DELINQLEVELCOLOR)
                                                                      .From<docdeficiency>()
                                                                      .InnerJoin<delinquencylevel>().On.Column(docdeficiency.Columns.DELINQLEVEL).Equals.Column(delinquencylevel.Columns.DELINQLEVEL)
                                                                      .InnerJoin<itemdata>().On.Column(docdeficiency.Columns.ITEMNUM).Equals.Column(itemdata.Columns.ITEMNUM)
                                                                      .Where.Column(docdeficiency.Columns.CHTNUM).Equals.Value
                                                                      .OrderAscendingBy.Column(docdeficiency.Columns.DFCYNUM).EndQuery;

    /// <summary>
    /// Plain docdeficiency rows for one chart in exactly one DFCYSTATUS, with no joins, ordered by
    /// DFCYNUM; slots are CHTNUM then the status.
    /// </summary>
    private static readonly IQuery _getDeficienciesForChartStatusNotUndefinedQuery = Select.From<docdeficiency>()
                                                                                           .Where.Column(docdeficiency.Columns.CHTNUM).Equals.Value
                                                                                           .And.Column(docdeficiency.Columns.DFCYSTATUS).Equals.Value
                                                                                           .OrderAscendingBy.Column(docdeficiency.Columns.DFCYNUM).EndQuery;

    /// <summary>
    /// Filters only on CHTNUM and two DFCYSTATUS values joined by OR inside a scope; no assignee
    /// column is checked, so rows come back for every assignee on the chart.
    /// </summary>
    private static readonly IQuery _getDeficienciesForChartStatusNotUndefinedOrStatusAcceptedByResidentQuery = Select.From<docdeficiency>()
                                                                                                                       .Where.Column(docdeficiency.Columns.CHTNUM).Equals.Value
                                                                                                                       .And.BeginScope.Column(docdeficiency.Columns.DFCYSTATUS).Equals.Value.Or.Column(docdeficiency.Columns.DFCYSTATUS)
                                                                                                                           .Equals.Value.EndScope
                                                                                                                       .OrderAscendingBy.Column(docdeficiency.Columns.DFCYNUM).EndQuery;

    /// <summary>
    /// Deficiencies on one document of one type, with slots ITEMNUM then DFCYTYPE and no ordering.
    /// The next query states the same two conditions in the opposite order, so the slot order
    /// differs between the two.
    /// </summary>
    private static readonly IQuery _getDeficienciesOnDocumentOfType = Select.From<docdeficiency>()
                                                                            .Where.Column(docdeficiency.Columns.ITEMNUM).Equals.Value
                                                                            .And.Column(docdeficiency.Columns.DFCYTYPE).Equals.Value
                                                                            .EndQuery;

    /// <summary>
    /// DFCYTYPE first, then ITEMNUM; the conditions match the query above, and no ordering is
    /// applied.
    /// </summary>
    private static readonly IQuery _getDeficiencyForDocIDQuery = Select.From<docdeficiency>()
                                                                        .Where.Column(docdeficiency.Columns.DFCYTYPE).Equals.Value
                                                                        .And.Column(docdeficiency.Columns.ITEMNUM).Equals.Value
                                                                        .EndQuery;

    /// <summary>
    /// Deficiencies of one DFCYTYPE assigned to one PHYSASSIGNEDNUM on charts whose chartanalysis
    /// row matches a given CHTSTATUS, OPENDFCY and MRCONTROLSYS, five slots in that order. Sorting
    /// by CHTNUM keeps a chart's rows next to each other, though their order within a chart is not
    /// set. The inner join filters by chart state; a chart with several chartanalysis rows would
    /// repeat each of its deficiencies once per row.
    /// </summary>
    private static readonly IQuery _getDeficienciesForTypeQuery = Select.From<docdeficiency>()
                                                                        .InnerJoin<chartanalysis>().On.Column(chartanalysis.Columns.CHTNUM).Equals.Column(docdeficiency.Columns.CHTNUM)
                                                                        .Where.Column(docdeficiency.Columns.DFCYTYPE).Equals.Value
                                                                        .And.Column(docdeficiency.Columns.PHYSASSIGNEDNUM).Equals.Value.And.Column(chartanalysis.Columns.CHTSTATUS).Equals.Value
                                                                        .And.Column(chartanalysis.Columns.OPENDFCY).Equals.Value.And.Column(chartanalysis.Columns.MRCONTROLSYS).Equals.Value
                                                                        .OrderAscendingBy.Column(docdeficiency.Columns.CHTNUM).EndQuery;

    /// <summary>
    /// Inserts a DFCYSTATUS slot right after DFCYTYPE in the query above, giving six slots; the
    /// chartanalysis filters and CHTNUM ordering are otherwise the same.
    /// </summary>
    private static readonly IQuery _getDeficienciesForTypeWithStatusQuery = Select.From<docdeficiency>()
                                                                                  .InnerJoin<chartanalysis>().On.Column(chartanalysis.Columns.CHTNUM).Equals.Column(docdeficiency.Columns.CHTNUM)
                                                                                  .Where.Column(docdeficiency.Columns.DFCYTYPE).Equals.Value
                                                                                  .And.Column(docdeficiency.Columns.DFCYSTATUS).Equals.Value
                                                                                  .And.Column(docdeficiency.Columns.PHYSASSIGNEDNUM).Equals.Value.And.Column(chartanalysis.Columns.CHTSTATUS).Equals.Value
                                                                                  .And.Column(chartanalysis.Columns.OPENDFCY).Equals.Value.And.Column(chartanalysis.Columns.MRCONTROLSYS).Equals.Value
                                                                                  .OrderAscendingBy.Column(docdeficiency.Columns.CHTNUM).EndQuery;

    /// <summary>
    /// Deficiencies of one DFCYTYPE and DFCYSTATUS assigned to a RESASSIGNEDNUM, on charts whose
    /// chartanalysis PHYSUSERNUM and MRCONTROLSYS match and whose CHTSTATUS is either of two
    /// values. That is seven slots in written order; rows come back with chart.FACILITYNUM and
    /// sorted by CHTNUM. Both joins are inner, so a deficiency missing its chartanalysis or chart
    /// row is left out, and the CHTSTATUS scope keeps every other filter applied to both statuses.
    /// </summary>
    private static readonly IQuery _getEditTranscriptionsForResidentQuery = Select
                                                                                   .Columns(docdeficiency.Columns.All, chart.Columns.FACILITYNUM)
                                                                                   .From<docdeficiency>()
                                                                                   .InnerJoin<chartanalysis>().On.Column(chartanalysis.Columns.CHTNUM).Equals.Column(docdeficiency.Columns.CHTNUM)
                                                                                   .InnerJoin<chart>().On.Column(chart.Columns.CHTNUM).Equals.Column(docdeficiency.Columns.CHTNUM)
                                                                                   .Where.Column(docdeficiency.Columns.DFCYTYPE).Equals.Value
                                                                                   .And.Column(docdeficiency.Columns.DFCYSTATUS).Equals.Value
                                                                                   .And.Column(docdeficiency.Columns.RESASSIGNEDNUM).Equals.Value.And.Column(chartanalysis.Columns.PHYSUSERNUM)
                                                                                   .Equals.Value
                                                                                   .And.Column(chartanalysis.Columns.MRCONTROLSYS).Equals.Value
                                                                                   .And.BeginScope.Column(chartanalysis.Columns.CHTSTATUS).Equals.Value
                                                                                   .Or.Column(chartanalysis.Columns.CHTSTATUS).Equals.Value.EndScope
                                                                                   .OrderAscendingBy.Column(docdeficiency.Columns.CHTNUM).EndQuery;

    /// <summary>
    /// A chart's deficiencies whose item type is in a caller-supplied ITEMTYPENUM list, with full
    /// itemdata, chartxitemdata and mruserxitemdata columns, oldest DATEADDED first. The left joins
    /// keep a deficiency that has no chartxitemdata or mruserxitemdata row, with those columns
    /// null, but an item with several mruserxitemdata rows gives one result row per match.
    /// </summary>
    private static readonly IQuery _getPhysicianQueriesByChartID = Select.Columns(new DatabaseColumn[] { docdeficiency.Columns.All, itemdata.Columns.All, chartxitemdata.Columns.All, mruserxitemdata.Columns.All })
                                                                         .From<docdeficiency>()
                                                                         .InnerJoin<itemdata>().On.Column(docdeficiency.Columns.ITEMNUM).Equals.Column(itemdata.Columns.ITEMNUM)
                                                                         .LeftOuterJoin<chartxitemdata>().On.Column(itemdata.Columns.ITEMNUM).Equals.Column(chartxitemdata.Columns.ITEMNUM)
                                                                         .LeftOuterJoin<mruserxitemdata>().On.Column(chartxitemdata.Columns.ITEMNUM).Equals.Column(mruserxitemdata.Columns.ITEMNUM)
                                                                         .Where.Column(docdeficiency.Columns.CHTNUM).Equals.Value
                                                                         .And.Column(itemdata.Columns.ITEMTYPENUM).In.Values
                                                                         .OrderAscendingBy.Column(docdeficiency.Columns.DATEADDED).EndQuery;

    /// <summary>
    /// Count that pairs with the list query above: slots are CHTNUM then the ITEMTYPENUM list, and
    /// only itemdata is joined, as the ITEMTYPENUM filter needs it. Without the list's left joins,
    /// extra mruserxitemdata rows do not raise this count, so it can be lower than the list's row
    /// count.
    /// </summary>
    private static readonly IQuery _getPhysicianQueryCountByChartID = Select.Columns(FunctionExtensions.SQLCountOf(docdeficiency.Columns.DFCYNUM)).From<docdeficiency>()
                                                                            .InnerJoin<itemdata>()
                                                                            .On.Column(docdeficiency.Columns.ITEMNUM).Equals.Column(itemdata.Columns.ITEMNUM)
                                                                            .Where.Column(docdeficiency.Columns.CHTNUM).Equals.Value
                                                                            .And.Column(itemdata.Columns.ITEMTYPENUM).In.Values.EndQuery;

    /// <summary>
    /// Single-document form of the chart query above: same four tables and left joins, filtered by
    /// DFCYTYPE then ITEMNUM instead of by chart and type list, ordered by DATEADDED.
    /// </summary>
    private static readonly IQuery _getPhysicianQueryByDocID = Select.Columns(new DatabaseColumn[] { docdeficiency.Columns.All, itemdata.Columns.All, chartxitemdata.Columns.All, mruserxitemdata.Columns.All })
                                                                    .From<docdeficiency>()
                                                                    .InnerJoin<itemdata>().On.Column(docdeficiency.Columns.ITEMNUM).Equals.Column(itemdata.Columns.ITEMNUM)
                                                                    .LeftOuterJoin<chartxitemdata>().On.Column(itemdata.Columns.ITEMNUM).Equals.Column(chartxitemdata.Columns.ITEMNUM)
                                                                    .LeftOuterJoin<mruserxitemdata>().On.Column(chartxitemdata.Columns.ITEMNUM).Equals.Column(mruserxitemdata.Columns.ITEMNUM)
                                                                    .Where.Column(docdeficiency.Columns.DFCYTYPE).Equals.Value
                                                                    .And.Column(docdeficiency.Columns.ITEMNUM).Equals.Value
                                                                    .OrderAscendingBy.Column(docdeficiency.Columns.DATEADDED).EndQuery;

    /// <summary>
    /// Worklist across facilities: deficiencies with DFCYSTATUS 8 or 7 and DFCYTYPE 7 on charts
    /// whose FACILITYNUM is in the supplied list, which is the only slot, with oldest DATEADDED
    /// first. The scope around the two statuses keeps the type and facility filters applied to
    /// both. The inner joins drop a deficiency lacking its itemdata or chart row.
    /// </summary>
    private static readonly IQuery _getPhysicianQueriesPendingApproval = Select
                                                                         .Columns(docdeficiency.Columns.All, itemdata.Columns.All, chart.Columns.All)
                                                                         .From<docdeficiency>()
                                                                         .InnerJoin<itemdata>().On.Column(docdeficiency.Columns.ITEMNUM).Equals.Column(itemdata.Columns.ITEMNUM)
                                                                         .InnerJoin<chart>().On.Column(docdeficiency.Columns.CHTNUM).Equals.Column(chart.Columns.CHTNUM)
                                                                         .LeftOuterJoin<chtextension>()
                                                                         .On.Column(docdeficiency.Columns.CHTNUM).Equals.Column(chtextension.Columns.CHTNUM)
                                                                         .Where.BeginScope.Column(docdeficiency.Columns.DFCYSTATUS).Equals.ConstantValue(8L)
                                                                         .Or.Column(docdeficiency.Columns.DFCYSTATUS).Equals.ConstantValue(7L).EndScope
                                                                         .And.Column(docdeficiency.Columns.DFCYTYPE).Equals.ConstantValue(7L)
                                                                         .And.Column(chart.Columns.FACILITYNUM).In.Values
                                                                         .OrderAscendingBy.Column(docdeficiency.Columns.DATEADDED).EndQuery;

    /// <summary>
    /// One document's deficiencies limited to one chart, with item type and delinquency label and
    /// colour; slots are ITEMNUM then CHTNUM. The CHTNUM filter leaves out rows that share the
    /// ITEMNUM but carry a different CHTNUM, and both inner joins drop rows without their
    /// delinquencylevel or itemdata entries.
    /// </summary>
    private static readonly IQuery _getDocumentDeficiencyForChartByDocumentIDQuery = Select
                                                                                     .Columns(docdeficiency.Columns.All, itemdata.Columns.ITEMTYPENUM, delinquencylevel.Columns.LEVELABBREVNAME,
                                                                                              delinquencylevel.Columns.DELINQLEVELCOLOR)
                                                                                     .From<docdeficiency>()
                                                                                     .InnerJoin<delinquencylevel>().On.Column(docdeficiency.Columns.DELINQLEVEL).Equals.Column(delinquencylevel.Columns.DELINQLEVEL)
                                                                                     .InnerJoin<itemdata>().On.Column(docdeficiency.Columns.ITEMNUM).Equals.Column(itemdata.Columns.ITEMNUM)
                                                                                     .Where.Column(docdeficiency.Columns.ITEMNUM).Equals.Value
                                                                                     .And.Column(docdeficiency.Columns.CHTNUM).Equals.Value
                                                                                     .OrderAscendingBy.Column(docdeficiency.Columns.DFCYNUM).EndQuery;

    /// <summary>
    /// Moves all deficiencies of a document to another chart: Set writes the first slot into CHTNUM
    /// on every row whose ITEMNUM equals the second. Example: ITEMNUM 40 with three rows on chart
    /// 10, run with 12 and 40, leaves all three rows with CHTNUM 12. Only docdeficiency is written
    /// by this query.
    /// </summary>
    private static readonly IModifierQuery<docdeficiency> _updateDeficienciesChartIDForDocIDQuery = Meldanix.Data.Update<docdeficiency>.Set.Column(docdeficiency.Columns.CHTNUM).Equals.Value.Where.Column(docdeficiency.Columns.ITEMNUM).Equals.Value.EndQuery;

    #endregion Query Members
  }
}
