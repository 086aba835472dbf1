/*
 * Holds a library of prebuilt chart-table queries made with the fluent Select builder and stored
 * in private static fields, so each query is built once when the type initializes and shared by
 * every instance. Most queries find charts by one identifier (chart number, MRN, medical record
 * number, MPI values, patient name, SSN, workflow item) and usually add a MRCONTROLSYS equality
 * test, while the "Ignore" variants leave that test out. Some left-join extension, service and
 * payor tables for extra columns. A family of deficiency queries inner-joins chartanalysis and
 * differs only in sort order and an optional account filter. Count queries return a single number;
 * those count rather than list.
 */
using System;
using System.Collections.Generic;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.Data
{
    public partial class ChartDataAccess : DataAccessBase
    {
        /// <summary>
        /// Finds charts whose CHTNUM equals the one open value. There is no MRCONTROLSYS condition,
        /// so the result does not depend on that column.
        /// </summary>
        private static IQuery _getChartFromChartNumQuery =
            Select.From<chart>()
                .Where.Column(chart.Columns.CHTNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Loads a chart by CHTNUM together with extension, service and payor details. The joins
        /// are left outer joins, so a chart with no chtextension row is still returned and its
        /// extension, service and payor columns come back empty. medservice and medpayor join
        /// through chtextension's MEDSERVICENUM and MEDPAYORNUM, so they can only match when an
        /// extension row exists. Unlike the MRN variant further down, the only filter is CHTNUM.
        /// </summary>
        private static IQuery _getChartFromChartIDNumberWithExtendedPropertiesIgnoreSecurityQuery =
            Select.Columns(chart.Columns.All,
                            chtextension.Columns.MEDSERVICENUM,
                            chtextension.Columns.CHTDISPOSITION,
                            chtextension.Columns.TOTALCHARGES,
                            chtextension.Columns.FINANCIALCLASS,
                            chtextension.Columns.ADMITSRC,
                            chtextension.Columns.PRIMCAREPHYSNUM,
                            chtextension.Columns.REFERPHYSNUM,
                            chtextension.Columns.MEDPAYORNUM,
                            chtextension.Columns.PTROOM,
                            medservice.Columns.MEDSERVICEDESC,
                            medpayor.Columns.MEDPAYORDESC)
                .From<chart>()
                .LeftOuterJoin<chtextension>().On.Column(chtextension.Columns.CHTNUM).Equals.Column(chart.Columns.CHTNUM)
                .LeftOuterJoin<medservice>().On.Column(medservice.Columns.MEDSERVICENUM).Equals.Column(chtextension.Columns.MEDSERVICENUM)
                .LeftOuterJoin<medpayor>().On.Column(medpayor.Columns.MEDPAYORNUM).Equals.Column(chtextension.Columns.MEDPAYORNUM)
                .Where.Column(chart.Columns.CHTNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Returns a chart with its chartcodeflow coding columns. There are three open values, in
        /// this order: CHTNUM, MRCONTROLSYS, CODINGQUEUENUM. The CODINGQUEUENUM test sits in the
        /// WHERE clause rather than the join, so a chart with no chartcodeflow row gives NULL there
        /// and is not returned. A chart with several flow rows in that queue yields one row for
        /// each.
        /// </summary>
        private static IQuery _getChartFromChartIDWithCodingPropertiesQuery =
            Select.Columns(chart.Columns.All,
                           chartcodeflow.Columns.CODINGFLOWNUM,
                           chartcodeflow.Columns.CODINGQUEUENUM,
                           chartcodeflow.Columns.ENTRYDATE,
                           chartcodeflow.Columns.ISCOMPLETED,
                           chartcodeflow.Columns.USERNUM)
                  .From<chart>()
                  .LeftOuterJoin<chartcodeflow>().On.Column(chartcodeflow.Columns.CHTNUM).Equals.Column(chart.Columns.CHTNUM)
                  .Where.Column(chart.Columns.CHTNUM).Equals.Value
                  .And.Column(chart.Columns.MRCONTROLSYS).Equals.Value
                  .And.Column(chartcodeflow.Columns.CODINGQUEUENUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Works like the coding-queue lookup above but matches chartcodeflow on STATENUM instead
        /// of CODINGQUEUENUM. It also returns LCNUM and STATENUM. The open values are CHTNUM,
        /// MRCONTROLSYS and STATENUM, in that order. Because the STATENUM test is in the WHERE
        /// clause, charts without a matching flow row are dropped despite the outer join.
        /// </summary>
        private static IQuery _getChartFromChartIDWithWorkflowCodingPropertiesQuery =
            Select.Columns(chart.Columns.All,
                           chartcodeflow.Columns.LCNUM,
                           chartcodeflow.Columns.STATENUM,
                           chartcodeflow.Columns.ENTRYDATE,
                           chartcodeflow.Columns.ISCOMPLETED,
                           chartcodeflow.Columns.USERNUM,
                           chartcodeflow.Columns.CODINGQUEUENUM)
                  .From<chart>()
                  .LeftOuterJoin<chartcodeflow>().On.Column(chartcodeflow.Columns.CHTNUM).Equals.Column(chart.Columns.CHTNUM)
                  .Where.Column(chart.Columns.CHTNUM).Equals.Value
                  .And.Column(chart.Columns.MRCONTROLSYS).Equals.Value
                  .And.Column(chartcodeflow.Columns.STATENUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Selects charts for one MRNUM and MRCONTROLSYS where either ATTENDPHYSNUM or ADMITPHYSNUM
        /// equals the third or fourth value. The BeginScope/EndScope pair keeps the OR inside
        /// parentheses. Without it, AND binds tighter than OR, and any chart whose ADMITPHYSNUM
        /// matched would be returned regardless of MRN or control system.
        /// </summary>
        private static IQuery _getRelatedChartsByUserIDAndMRNQuery =
            Select.From<chart>()
                .Where.Column(chart.Columns.MRNUM).Equals.Value
                .And.Column(chart.Columns.MRCONTROLSYS).Equals.Value
                .And.BeginScope
                        .Column(chart.Columns.ATTENDPHYSNUM).Equals.Value
                    .Or.Column(chart.Columns.ADMITPHYSNUM).Equals.Value
                .EndScope
            .EndQuery;

        /// <summary>
        /// Lists charts for one DEFUNITNUM and MRCONTROLSYS whose CHTSTATUS is below the third
        /// value or equal to the fourth or fifth. For example, with values 10, 20 and 30, statuses
        /// 5, 20 and 30 match and 15 does not. Results are sorted by CHTIDNUMBER ascending.
        /// </summary>
        private static IQuery _getChartsForMedicalUnitQuery =
            Select.From<chart>()
                    .Where.Column(chart.Columns.DEFUNITNUM).Equals.Value
                        .And.Column(chart.Columns.MRCONTROLSYS).Equals.Value
                        .And.BeginScope
                                .Column(chart.Columns.CHTSTATUS).LessThan.Value
                            .Or.Column(chart.Columns.CHTSTATUS).Equals.Value
                            .Or.Column(chart.Columns.CHTSTATUS).Equals.Value
                        .EndScope
                        .OrderAscendingBy.Column(chart.Columns.CHTIDNUMBER)
            .EndQuery;

        /// <summary>
        /// Exact equality on PTLASTNAME within one MRCONTROLSYS. There is no pattern or partial
        /// matching, so the supplied name must equal the stored value.
        /// </summary>
        private static IQuery _getChartsByPatientLastNameQuery =
            Select.From<chart>()
                        .Where.Column(chart.Columns.PTLASTNAME).Equals.Value
                        .And.Column(chart.Columns.MRCONTROLSYS).Equals.Value
            .EndQuery;

        /// <summary>
        /// Narrows the last-name search with an exact PTFIRSTNAME match. The open values are last
        /// name, first name, then MRCONTROLSYS.
        /// </summary>
        private static IQuery _getChartsByPatientLastNameAndFirstNameQuery =
            Select.From<chart>()
                        .Where.Column(chart.Columns.PTLASTNAME).Equals.Value
                        .And.Column(chart.Columns.PTFIRSTNAME).Equals.Value
                        .And.Column(chart.Columns.MRCONTROLSYS).Equals.Value
            .EndQuery;

        /// <summary>
        /// Finds charts by PTSSN with an exact match, limited to one MRCONTROLSYS.
        /// </summary>
        private static IQuery _getChartsByPatientSSNQuery =
            Select.From<chart>()
                        .Where.Column(chart.Columns.PTSSN).Equals.Value
                        .And.Column(chart.Columns.MRCONTROLSYS).Equals.Value
            .EndQuery;

        /// <summary>
        /// Finds charts by the MPINUMBER column within one MRCONTROLSYS. The MPINUM column is a
        /// separate column used by other queries here.
        /// </summary>
        private static IQuery _getChartsByMPIQuery =
            Select.From<chart>()
                        .Where.Column(chart.Columns.MPINUMBER).Equals.Value
                        .And.Column(chart.Columns.MRCONTROLSYS).Equals.Value
            .EndQuery;

        /// <summary>
        /// Finds charts by MEDRECNUMBER within one MRCONTROLSYS. The MRNUM column is a different
        /// column, matched by the next query.
        /// </summary>
        private static IQuery _getChartsByMedicalRecordsQuery =
            Select.From<chart>()
                        .Where.Column(chart.Columns.MEDRECNUMBER).Equals.Value
                        .And.Column(chart.Columns.MRCONTROLSYS).Equals.Value
            .EndQuery;

        /// <summary>
        /// Finds charts by MRNUM within one MRCONTROLSYS. A companion query below matches MRNUM
        /// with no MRCONTROLSYS test.
        /// </summary>
        private static IQuery _getChartsByMRNQuery =
            Select.From<chart>()
                        .Where.Column(chart.Columns.MRNUM).Equals.Value
                        .And.Column(chart.Columns.MRCONTROLSYS).Equals.Value
            .EndQuery;

        /// <summary>
        /// Finds charts by WFITEMNUM alone. It has no MRCONTROLSYS condition, so matches from every
        /// control system are returned.
        /// </summary>
        private static IQuery _getChartsByWFItemnum =
               Select.From<chart>()
                        .Where.Column(chart.Columns.WFITEMNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Same MRNUM match as the query above it but with the MRCONTROLSYS test removed, so charts
        /// from every control system come back.
        /// </summary>
        private static IQuery _getChartsByMRNIgnoreSecurityQuery =
            Select.From<chart>()
                        .Where.Column(chart.Columns.MRNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Matches the MPINUMBER column with no MRCONTROLSYS filter. It is paired with the count
        /// query that uses the same condition.
        /// </summary>
        private static IQuery _getChartsByMpiNumberIgnoreMRControlSysQuery =
            Select.From<chart>()
                .Where.Column(chart.Columns.MPINUMBER).Equals.Value
            .EndQuery;

        /// <summary>
        /// Matches the MPINUM column, which is not MPINUMBER, with no MRCONTROLSYS filter.
        /// </summary>
        private static IQuery _getChartsByMpiNumIgnoreMrControlSysQuery =
            Select.From<chart>()
                .Where.Column(chart.Columns.MPINUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Takes a list of MRNUM values through In.Values and returns the matching charts from all
        /// control systems. They are sorted by MEDRECNUMBER, and charts sharing a MEDRECNUMBER are
        /// then ordered by CHTIDNUMBER.
        /// </summary>
        private static IQuery _getChartsByMrNumIgnoreMRControlSysQuery =
            Select.From<chart>()
                .Where.Column(chart.Columns.MRNUM).In.Values
                .OrderAscendingBy.Column(chart.Columns.MEDRECNUMBER)
                .OrderAscendingBy.Column(chart.Columns.CHTIDNUMBER)
            .EndQuery;

        /// <summary>
        /// Counts CHTNUM values for one MPINUMBER across all control systems and returns a single
        /// number instead of chart rows. It uses the same condition as the MPINUMBER list query
        /// above.
        /// </summary>
        private static IQuery _getChartsByMpiNumberIgnoreMRControlSysCount =
             Select.Columns(chart.Columns.CHTNUM.SQLCountOf())
                .From<chart>()
                .Where.Column(chart.Columns.MPINUMBER).Equals.Value
             .EndQuery;

        /// <summary>
        /// Lists charts whose MEDRECNUMBER equals the value, across all control systems.
        /// </summary>
        private static IQuery _getChartsByMedRecNumberIgnoreMRControlSysQuery =
            Select.From<chart>()
                .Where.Column(chart.Columns.MEDRECNUMBER).Equals.Value
            .EndQuery;

        /// <summary>
        /// Counts charts whose MEDRECNUMBER equals the value, using the same condition as the list
        /// query just above. It returns one number.
        /// </summary>
        private static IQuery _getChartsByMrNumberIgnoreMRControlSysCount =
             Select.Columns(chart.Columns.CHTNUM.SQLCountOf())
                .From<chart>()
                .Where.Column(chart.Columns.MEDRECNUMBER).Equals.Value
             .EndQuery;

        /// <summary>
        /// Requires both MPINUMBER and MEDRECNUMBER to match, in that placeholder order, with no
        /// MRCONTROLSYS test.
        /// </summary>
        private static IQuery _getChartsByMpiNumberAndMedRecNumberIgnoreMRControlSysQuery =
            Select.From<chart>()
                .Where.Column(chart.Columns.MPINUMBER).Equals.Value
                .And.Column(chart.Columns.MEDRECNUMBER).Equals.Value
            .EndQuery;

        /// <summary>
        /// Requires both MPINUM and MRNUM to match, in that order. These are the MPINUM and MRNUM
        /// columns, not MPINUMBER and MEDRECNUMBER.
        /// </summary>
        private static IQuery _getChartsByMpiNumAndMrNumIgnoreMRControlSysQuery =
            Select.From<chart>()
                .Where.Column(chart.Columns.MPINUM).Equals.Value
                .And.Column(chart.Columns.MRNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Counts the charts that the MPINUMBER plus MEDRECNUMBER list query would return. It has
        /// the same two placeholders in the same order.
        /// </summary>
        private static IQuery _getChartsByMpiNumberAndMrNumberIgnoreMRControlSysCount =
            Select.Columns(chart.Columns.CHTNUM.SQLCountOf())
                .From<chart>()
                .Where.Column(chart.Columns.MPINUMBER).Equals.Value
                .And.Column(chart.Columns.MEDRECNUMBER).Equals.Value
            .EndQuery;

        /// <summary>
        /// Uses the same columns and left outer joins as the CHTNUM extended lookup but filters on
        /// MRNUM and MRCONTROLSYS. One MRN can therefore yield several charts, each with its own
        /// extension, service and payor columns, which are empty when no extension row exists.
        /// </summary>
        private static IQuery _getChartFromMRNWithExtendedPropertiesQuery =
            Select.Columns(chart.Columns.All,
                            chtextension.Columns.MEDSERVICENUM,
                            chtextension.Columns.CHTDISPOSITION,
                            chtextension.Columns.TOTALCHARGES,
                            chtextension.Columns.FINANCIALCLASS,
                            chtextension.Columns.ADMITSRC,
                            chtextension.Columns.PRIMCAREPHYSNUM,
                            chtextension.Columns.REFERPHYSNUM,
                            chtextension.Columns.MEDPAYORNUM,
                            chtextension.Columns.PTROOM,
                            medservice.Columns.MEDSERVICEDESC,
                            medpayor.Columns.MEDPAYORDESC)
                .From<chart>()
                .LeftOuterJoin<chtextension>().On.Column(chtextension.Columns.CHTNUM).Equals.Column(chart.Columns.CHTNUM)
                .LeftOuterJoin<medservice>().On.Column(medservice.Columns.MEDSERVICENUM).Equals.Column(chtextension.Columns.MEDSERVICENUM)
                .LeftOuterJoin<medpayor>().On.Column(medpayor.Columns.MEDPAYORNUM).Equals.Column(chtextension.Columns.MEDPAYORNUM)
                .Where.Column(chart.Columns.MRNUM).Equals.Value
                        .And.Column(chart.Columns.MRCONTROLSYS).Equals.Value
            .EndQuery;

        /// <summary>
        /// Identical to the MRN extended query above except that the MRCONTROLSYS test is dropped,
        /// so it has only one open value, the MRNUM.
        /// </summary>
        private static IQuery _getChartFromMRNWithExtendedPropertiesIgnoreSecurityQuery =
            Select.Columns(chart.Columns.All,
                            chtextension.Columns.MEDSERVICENUM,
                            chtextension.Columns.CHTDISPOSITION,
                            chtextension.Columns.TOTALCHARGES,
                            chtextension.Columns.FINANCIALCLASS,
                            chtextension.Columns.ADMITSRC,
                            chtextension.Columns.PRIMCAREPHYSNUM,
                            chtextension.Columns.REFERPHYSNUM,
                            chtextension.Columns.MEDPAYORNUM,
                            chtextension.Columns.PTROOM,
                            medservice.Columns.MEDSERVICEDESC,
                            medpayor.Columns.MEDPAYORDESC)
                .From<chart>()
                .LeftOuterJoin<chtextension>().On.Column(chtextension.Columns.CHTNUM).Equals.Column(chart.Columns.CHTNUM)
                .LeftOuterJoin<medservice>().On.Column(medservice.Columns.MEDSERVICENUM).Equals.Column(chtextension.Columns.MEDSERVICENUM)
                .LeftOuterJoin<medpayor>().On.Column(medpayor.Columns.MEDPAYORNUM).Equals.Column(chtextension.Columns.MEDPAYORNUM)
                .Where.Column(chart.Columns.MRNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Fetches every chart whose CHTNUM is in the supplied list, with no control-system filter.
        /// </summary>
        private static IQuery _getChartsForChartIDsNoMRControlSys =
            Select.From<chart>()
                .Where.Column(chart.Columns.CHTNUM).In.Values
            .EndQuery;

        /// <summary>
        /// Lists charts with deficiencies for one physician, sorted by MPINUMBER. The inner join on
        /// chartanalysis keeps only charts that have an analysis row, and a chart matched by
        /// several analysis rows appears once per row. The open values are PHYSUSERNUM, OPENDFCY,
        /// MRCONTROLSYS, then two CHTSTATUS values. The status test uses chartanalysis.CHTSTATUS,
        /// not chart.CHTSTATUS, and is wrapped in a scope so the OR stays inside the other
        /// conditions.
        /// </summary>
        private static IQuery _getChartsHavingDeficienciesForPhysicianIDOrderByMPINumberQuery =
            Select.Columns(chart.Columns.All,
                            chartanalysis.Columns.PHYSUSERNUM,
                            chartanalysis.Columns.ANALYSTNUM,
                            chartanalysis.Columns.REANALYSTNUM)
                  .From<chart>()
                  .InnerJoin<chartanalysis>().On.Column(chartanalysis.Columns.CHTNUM).Equals.Column(chart.Columns.CHTNUM)
                  .Where.Column(chartanalysis.Columns.PHYSUSERNUM).Equals.Value
                  .And.Column(chartanalysis.Columns.OPENDFCY).Equals.Value
                  .And.Column(chart.Columns.MRCONTROLSYS).Equals.Value
                  .And.BeginScope
                        .Column(chartanalysis.Columns.CHTSTATUS).Equals.Value
                            .Or.Column(chartanalysis.Columns.CHTSTATUS).Equals.Value
                       .EndScope
                  .OrderAscendingBy.Column(chart.Columns.MPINUMBER)
            .EndQuery;

        /// <summary>
        /// Same as the MPINUMBER-ordered deficiency list with one more filter, CHTIDNUMBER. The
        /// placeholder order is PHYSUSERNUM, OPENDFCY, MRCONTROLSYS, CHTIDNUMBER, then the two
        /// statuses.
        /// </summary>
        private static IQuery _getChartsHavingDeficienciesForPhysicianIDWithAccountNumberOrderByMPINumberQuery =
            Select.Columns(chart.Columns.All,
                            chartanalysis.Columns.PHYSUSERNUM,
                            chartanalysis.Columns.ANALYSTNUM,
                            chartanalysis.Columns.REANALYSTNUM)
                  .From<chart>()
                  .InnerJoin<chartanalysis>().On.Column(chartanalysis.Columns.CHTNUM).Equals.Column(chart.Columns.CHTNUM)
                  .Where.Column(chartanalysis.Columns.PHYSUSERNUM).Equals.Value
                  .And.Column(chartanalysis.Columns.OPENDFCY).Equals.Value
                  .And.Column(chart.Columns.MRCONTROLSYS).Equals.Value
                  .And.Column(chart.Columns.CHTIDNUMBER).Equals.Value
                  .And.BeginScope
                        .Column(chartanalysis.Columns.CHTSTATUS).Equals.Value
                            .Or.Column(chartanalysis.Columns.CHTSTATUS).Equals.Value
                       .EndScope
                  .OrderAscendingBy.Column(chart.Columns.MPINUMBER)
            .EndQuery;

        /// <summary>
        /// Same filter as the MPINUMBER-ordered deficiency list but sorted by DISCHARGEDATE newest
        /// first. The placeholder order is unchanged: PHYSUSERNUM, OPENDFCY, MRCONTROLSYS, status,
        /// status.
        /// </summary>
        private static IQuery _getChartsHavingDeficienciesForPhysicianIDOrderByDischargeDateDescQuery =
            Select.Columns(chart.Columns.All,
                            chartanalysis.Columns.PHYSUSERNUM,
                            chartanalysis.Columns.ANALYSTNUM,
                            chartanalysis.Columns.REANALYSTNUM)
                  .From<chart>()
                  .InnerJoin<chartanalysis>().On.Column(chartanalysis.Columns.CHTNUM).Equals.Column(chart.Columns.CHTNUM)
                  .Where.Column(chartanalysis.Columns.PHYSUSERNUM).Equals.Value
                  .And.Column(chartanalysis.Columns.OPENDFCY).Equals.Value
                  .And.Column(chart.Columns.MRCONTROLSYS).Equals.Value
                  .And.BeginScope
                        .Column(chartanalysis.Columns.CHTSTATUS).Equals.Value
                            .Or.Column(chartanalysis.Columns.CHTSTATUS).Equals.Value
                       .EndScope
                  .OrderDescendingBy.Column(chart.Columns.DISCHARGEDATE)
            .EndQuery;

        /// <summary>
        /// Descending-discharge-date list with a CHTIDNUMBER filter. In this variant CHTIDNUMBER
        /// comes before MRCONTROLSYS, so the order is PHYSUSERNUM, OPENDFCY, CHTIDNUMBER,
        /// MRCONTROLSYS, status, status. The other account-number variants put MRCONTROLSYS first.
        /// </summary>
        private static IQuery _getChartsHavingDeficienciesForPhysicianIDWithAccountNumberOrderByDischargeDateDescQuery =
            Select.Columns(chart.Columns.All,
                            chartanalysis.Columns.PHYSUSERNUM,
                            chartanalysis.Columns.ANALYSTNUM,
                            chartanalysis.Columns.REANALYSTNUM)
                  .From<chart>()
                  .InnerJoin<chartanalysis>().On.Column(chartanalysis.Columns.CHTNUM).Equals.Column(chart.Columns.CHTNUM)
                  .Where.Column(chartanalysis.Columns.PHYSUSERNUM).Equals.Value
                  .And.Column(chartanalysis.Columns.OPENDFCY).Equals.Value
                  .And.Column(chart.Columns.CHTIDNUMBER).Equals.Value
                  .And.Column(chart.Columns.MRCONTROLSYS).Equals.Value
                  .And.BeginScope
                        .Column(chartanalysis.Columns.CHTSTATUS).Equals.Value
                            .Or.Column(chartanalysis.Columns.CHTSTATUS).Equals.Value
                       .EndScope
                  .OrderDescendingBy.Column(chart.Columns.DISCHARGEDATE)
            .EndQuery;

        /// <summary>
        /// Deficiency list sorted by DISCHARGEDATE oldest first. It has the same five placeholders,
        /// in the same order, as the descending version.
        /// </summary>
        private static IQuery _getChartsHavingDeficienciesForPhysicianIDOrderByDischargeDateAscQuery =
            Select.Columns(chart.Columns.All,
                            chartanalysis.Columns.PHYSUSERNUM,
                            chartanalysis.Columns.ANALYSTNUM,
                            chartanalysis.Columns.REANALYSTNUM)
                  .From<chart>()
                  .InnerJoin<chartanalysis>().On.Column(chartanalysis.Columns.CHTNUM).Equals.Column(chart.Columns.CHTNUM)
                  .Where.Column(chartanalysis.Columns.PHYSUSERNUM).Equals.Value
                  .And.Column(chartanalysis.Columns.OPENDFCY).Equals.Value
                  .And.Column(chart.Columns.MRCONTROLSYS).Equals.Value
                  .And.BeginScope
                        .Column(chartanalysis.Columns.CHTSTATUS).Equals.Value
                            .Or.Column(chartanalysis.Columns.CHTSTATUS).Equals.Value
                       .EndScope
                  .OrderAscendingBy.Column(chart.Columns.DISCHARGEDATE)
            .EndQuery;

        /// <summary>
        /// Ascending-discharge-date list with a CHTIDNUMBER filter. MRCONTROLSYS comes before
        /// CHTIDNUMBER here.
        /// </summary>
        private static IQuery _getChartsHavingDeficienciesForPhysicianIDWithAccountNumberOrderByDischargeDateAscQuery =
            Select.Columns(chart.Columns.All,
                            chartanalysis.Columns.PHYSUSERNUM,
                            chartanalysis.Columns.ANALYSTNUM,
                            chartanalysis.Columns.REANALYSTNUM)
                  .From<chart>()
                  .InnerJoin<chartanalysis>().On.Column(chartanalysis.Columns.CHTNUM).Equals.Column(chart.Columns.CHTNUM)
                  .Where.Column(chartanalysis.Columns.PHYSUSERNUM).Equals.Value
                  .And.Column(chartanalysis.Columns.OPENDFCY).Equals.Value
                  .And.Column(chart.Columns.MRCONTROLSYS).Equals.Value
                  .And.Column(chart.Columns.CHTIDNUMBER).Equals.Value
                  .And.BeginScope
                        .Column(chartanalysis.Columns.CHTSTATUS).Equals.Value
                            .Or.Column(chartanalysis.Columns.CHTSTATUS).Equals.Value
                       .EndScope
                  .OrderAscendingBy.Column(chart.Columns.DISCHARGEDATE)
            .EndQuery;

        /// <summary>
        /// Deficiency list sorted by LENGTHOFSTAY ascending, so the shortest stays come first. Its
        /// filter and placeholders match the other non-account variants.
        /// </summary>
        private static IQuery _getChartsHavingDeficienciesForPhysicianIDOrderByShortestStayQuery =
            Select.Columns(chart.Columns.All,
                            chartanalysis.Columns.PHYSUSERNUM,
                            chartanalysis.Columns.ANALYSTNUM,
                            chartanalysis.Columns.REANALYSTNUM)
                  .From<chart>()
                  .InnerJoin<chartanalysis>().On.Column(chartanalysis.Columns.CHTNUM).Equals.Column(chart.Columns.CHTNUM)
                  .Where.Column(chartanalysis.Columns.PHYSUSERNUM).Equals.Value
                  .And.Column(chartanalysis.Columns.OPENDFCY).Equals.Value
                  .And.Column(chart.Columns.MRCONTROLSYS).Equals.Value
                  .And.BeginScope
                        .Column(chartanalysis.Columns.CHTSTATUS).Equals.Value
                            .Or.Column(chartanalysis.Columns.CHTSTATUS).Equals.Value
                       .EndScope
                  .OrderAscendingBy.Column(chart.Columns.LENGTHOFSTAY)
            .EndQuery;

        /// <summary>
        /// Shortest-stay ordering with a CHTIDNUMBER filter. The placeholder order is PHYSUSERNUM,
        /// OPENDFCY, MRCONTROLSYS, CHTIDNUMBER, status, status.
        /// </summary>
        private static IQuery _getChartsHavingDeficienciesForPhysicianIDWithAccountNumberOrderByShortestStayQuery =
            Select.Columns(chart.Columns.All,
                            chartanalysis.Columns.PHYSUSERNUM,
                            chartanalysis.Columns.ANALYSTNUM,
                            chartanalysis.Columns.REANALYSTNUM)
                  .From<chart>()
                  .InnerJoin<chartanalysis>().On.Column(chartanalysis.Columns.CHTNUM).Equals.Column(chart.Columns.CHTNUM)
                  .Where.Column(chartanalysis.Columns.PHYSUSERNUM).Equals.Value
                  .And.Column(chartanalysis.Columns.OPENDFCY).Equals.Value
                  .And.Column(chart.Columns.MRCONTROLSYS).Equals.Value
                  .And.Column(chart.Columns.CHTIDNUMBER).Equals.Value
                  .And.BeginScope
                        .Column(chartanalysis.Columns.CHTSTATUS).Equals.Value
                            .Or.Column(chartanalysis.Columns.CHTSTATUS).Equals.Value
                       .EndScope
                  .OrderAscendingBy.Column(chart.Columns.LENGTHOFSTAY)
            .EndQuery;

        /// <summary>
        /// Deficiency list sorted by LENGTHOFSTAY descending, so the longest stays come first. Its
        /// filter is the same as the other non-account variants.
        /// </summary>
        private static IQuery _getChartsHavingDeficienciesForPhysicianIDOrderByLongestStayQuery =
            Select.Columns(chart.Columns.All,
                            chartanalysis.Columns.PHYSUSERNUM,
                            chartanalysis.Columns.ANALYSTNUM,
                            chartanalysis.Columns.REANALYSTNUM)
                  .From<chart>()
                  .InnerJoin<chartanalysis>().On.Column(chartanalysis.Columns.CHTNUM).Equals.Column(chart.Columns.CHTNUM)
                  .Where.Column(chartanalysis.Columns.PHYSUSERNUM).Equals.Value
                  .And.Column(chartanalysis.Columns.OPENDFCY).Equals.Value
                  .And.Column(chart.Columns.MRCONTROLSYS).Equals.Value
                  .And.BeginScope
                        .Column(chartanalysis.Columns.CHTSTATUS).Equals.Value
                            .Or.Column(chartanalysis.Columns.CHTSTATUS).Equals.Value
                       .EndScope
                  .OrderDescendingBy.Column(chart.Columns.LENGTHOFSTAY)
            .EndQuery;

        /// <summary>
        /// Longest-stay ordering with a CHTIDNUMBER filter. The placeholders are in the same order
        /// as the shortest-stay account variant.
        /// </summary>
        private static IQuery _getChartsHavingDeficienciesForPhysicianIDWithAccountNumberOrderByLongestStayQuery =
            Select.Columns(chart.Columns.All,
                            chartanalysis.Columns.PHYSUSERNUM,
                            chartanalysis.Columns.ANALYSTNUM,
                            chartanalysis.Columns.REANALYSTNUM)
                  .From<chart>()
                  .InnerJoin<chartanalysis>().On.Column(chartanalysis.Columns.CHTNUM).Equals.Column(chart.Columns.CHTNUM)
                  .Where.Column(chartanalysis.Columns.PHYSUSERNUM).Equals.Value
                  .And.Column(chartanalysis.Columns.OPENDFCY).Equals.Value
                  .And.Column(chart.Columns.MRCONTROLSYS).Equals.Value
                  .And.Column(chart.Columns.CHTIDNUMBER).Equals.Value
                  .And.BeginScope
                        .Column(chartanalysis.Columns.CHTSTATUS).Equals.Value
                            .Or.Column(chartanalysis.Columns.CHTSTATUS).Equals.Value
                       .EndScope
                  .OrderDescendingBy.Column(chart.Columns.LENGTHOFSTAY)
            .EndQuery;

        /// <summary>
        /// Counts distinct charts for reanalysis, skipping charts the given user holds. The left
        /// join with IS NULL keeps a chart only when it has no mrusercharthold row for that user
        /// with STATUS not 2 and QUEUETYPE 3. Those tests must stay in the ON clause; in WHERE they
        /// would remove the null rows. A hold with STATUS 2 does not exclude the chart.
        /// MRCONTROLSYS and the two CHTSTATUS numbers are fixed constants. The open values are
        /// user, REANALYSTNUM, then a facility list. The distinct count counts a chart once even
        /// when it has several analysis rows.
        /// </summary>
        private static IQuery _getReanalysisChartCountQuery =
            Select.Columns(chart.Columns.CHTNUM.SQLDistinctCountOf())
                .From<chart>()
                .InnerJoin<chartanalysis>().On.Column(chart.Columns.CHTNUM).Equals.Column(chartanalysis.Columns.CHTNUM)
                .LeftOuterJoin<mrusercharthold>().On.Column(chart.Columns.CHTNUM).Equals.Column(mrusercharthold.Columns.CHTNUM)
                    .And.Column(mrusercharthold.Columns.USERNUM).Equals.Value
                    .And.Column(mrusercharthold.Columns.STATUS).NotEquals.ConstantValue(2L)
                    .And.Column(mrusercharthold.Columns.QUEUETYPE).Equals.ConstantValue(3L)
                .Where.Column(mrusercharthold.Columns.CHTNUM).Is.Null
                    .And.Column(chart.Columns.MRCONTROLSYS).Equals.ConstantValue(205L)
                    .And.Column(chartanalysis.Columns.REANALYSTNUM).Equals.Value
                    .And.BeginScope
                            .Column(chartanalysis.Columns.CHTSTATUS).Equals.ConstantValue(32L)
                        .Or.Column(chartanalysis.Columns.CHTSTATUS).Equals.ConstantValue(33L)
                    .EndScope
                    .And.Column(chart.Columns.FACILITYNUM).In.Values
            .EndQuery;

        /// <summary>
        /// Same distinct count as above with an extra DEFUNITNUM list filter. The list placeholders
        /// come in the order unit list, then facility list, after the user and REANALYSTNUM values.
        /// </summary>
        private static IQuery _getReanalysisChartCountWithUnitRestrictionsQuery =
            Select.Columns(chart.Columns.CHTNUM.SQLDistinctCountOf())
                .From<chart>()
                .InnerJoin<chartanalysis>().On.Column(chart.Columns.CHTNUM).Equals.Column(chartanalysis.Columns.CHTNUM)
                .LeftOuterJoin<mrusercharthold>().On.Column(chart.Columns.CHTNUM).Equals.Column(mrusercharthold.Columns.CHTNUM)
                    .And.Column(mrusercharthold.Columns.USERNUM).Equals.Value
                    .And.Column(mrusercharthold.Columns.STATUS).NotEquals.ConstantValue(2L)
                    .And.Column(mrusercharthold.Columns.QUEUETYPE).Equals.ConstantValue(3L)
                .Where.Column(mrusercharthold.Columns.CHTNUM).Is.Null
                    .And.Column(chart.Columns.MRCONTROLSYS).Equals.ConstantValue(205L)
                    .And.Column(chartanalysis.Columns.REANALYSTNUM).Equals.Value
                    .And.BeginScope
                            .Column(chartanalysis.Columns.CHTSTATUS).Equals.ConstantValue(32L)
                        .Or.Column(chartanalysis.Columns.CHTSTATUS).Equals.ConstantValue(33L)
                    .EndScope
                    .And.Column(chart.Columns.DEFUNITNUM).In.Values
                    .And.Column(chart.Columns.FACILITYNUM).In.Values
            .EndQuery;


        /// <summary>
        /// Counts the rows that the non-account deficiency lists return for the same five values,
        /// because it uses their exact join and WHERE. It uses a plain count, not a distinct one,
        /// so a chart with two matching analysis rows adds 2, just as it would add two list rows.
        /// </summary>
        private static IQuery _getCompletionChartCountOfQuery =
            Select.Columns(chart.Columns.CHTNUM.SQLCountOf())
                .From<chart>()
                .InnerJoin<chartanalysis>().On.Column(chartanalysis.Columns.CHTNUM).Equals.Column(chart.Columns.CHTNUM)
                .Where.Column(chartanalysis.Columns.PHYSUSERNUM).Equals.Value
                    .And.Column(chartanalysis.Columns.OPENDFCY).Equals.Value
                    .And.Column(chart.Columns.MRCONTROLSYS).Equals.Value
                    .And.BeginScope
                            .Column(chartanalysis.Columns.CHTSTATUS).Equals.Value
                        .Or.Column(chartanalysis.Columns.CHTSTATUS).Equals.Value
                    .EndScope
            .EndQuery;

        /// <summary>
        /// Matches any MEDRECNUMBER from one list and any FACILITYNUM from a second list within one
        /// MRCONTROLSYS. A chart must satisfy both lists.
        /// </summary>
        private static IQuery _getChartsByMRNWithFacilities =
            Select.From<chart>()
                      .Where.Column(chart.Columns.MEDRECNUMBER).In.Values
                      .And.Column(chart.Columns.FACILITYNUM).In.Values
                      .And.Column(chart.Columns.MRCONTROLSYS).Equals.Value
            .EndQuery;

        /// <summary>
        /// Finds charts matching both MEDRECNUMBER and CHTIDNUMBER within one MRCONTROLSYS. The
        /// three open values come in that order.
        /// </summary>
        private static IQuery _getChartsByMRNAndAccountNumber =
            Select.From<chart>()
                      .Where.Column(chart.Columns.MEDRECNUMBER).Equals.Value
                      .And.Column(chart.Columns.CHTIDNUMBER).Equals.Value
                      .And.Column(chart.Columns.MRCONTROLSYS).Equals.Value
            .EndQuery;

        /// <summary>
        /// Builds a census list: charts with every chtextension column, for the given facilities
        /// and control system, whose DISCHARGEDATE equals the first value and whose BED differs
        /// from the second. Under SQL three-valued logic a chart whose BED is NULL fails the
        /// not-equal test and is dropped. The left join keeps charts without an extension row, and
        /// results are sorted by PTLASTNAME.
        /// </summary>
        private static IQuery _getChartsForPatientCensusByFacility =
            Select.Columns(chart.Columns.All, chtextension.Columns.All)
                      .From<chart>()
                      .LeftOuterJoin<chtextension>().On.Column(chart.Columns.CHTNUM).Equals.Column(chtextension.Columns.CHTNUM)
                      .Where.Column(chart.Columns.DISCHARGEDATE).Equals.Value
                      .And.Column(chart.Columns.BED).NotEquals.Value
                      .And.Column(chart.Columns.MRCONTROLSYS).Equals.Value
                      .And.Column(chart.Columns.FACILITYNUM).In.Values
                      .OrderAscendingBy.Column(chart.Columns.PTLASTNAME)
            .EndQuery;
    }
}
