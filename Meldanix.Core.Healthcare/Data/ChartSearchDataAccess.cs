/*
 * Builds and runs a dynamic chart search over the chart table, turning a set of search fields into
 * joins, constraints and a column list, and turning each result row into a ChartSearchChart. The
 * extension, medical record and master patient index tables are always left-joined. The consulting
 * physician, diagnosis and procedure tables are joined only when a search field or display column
 * of that metadata type asks for them, and any of those one-to-many joins switches the select to
 * DISTINCT. getChartSearchQuery assembles the query in a fixed sequence: joins, then constraints
 * from addQueryConstraints, then the select list, then the row limit. Search fields and display
 * columns are set at construction and read again on every query build.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Core.Healthcare.QueryFields;
using Meldanix.Data;
using FenteLor; // Required for the query strings.

using static Meldanix.Common.Core.Healthcare.ChartMetaDataType;
using static Meldanix.Data.DynamicQuery.Select;
using LeftOuterJoin = Meldanix.Data.DynamicQuery.LeftOuterJoin;
using AggregateDataObject = Meldanix.Data.StaticQuery.AggregateDataObject;



namespace Meldanix.Core.Healthcare.Data
{
    internal class ChartSearchDataAccess
    {
        /// <summary>
        /// Passed as maxRowCount by the parameterless GetCharts and handed on unchanged to
        /// AddMaxRowCountWhereClause.
        /// </summary>
        public const int IgnoreMaxRowCount = 0;


        private readonly DatabaseContext              _databaseContext;
        private          IEnumerable<QueryFieldBase>  _searchFields;
        private          Common.Core.Healthcare.DisplayColumnCollection _displayColumns = new Common.Core.Healthcare.DisplayColumnCollection();  


        /// <summary>
        /// Chains to the full constructor with an empty display column collection, so the optional
        /// joins are then driven by search fields alone.
        /// </summary>
        internal ChartSearchDataAccess(DatabaseContext               databaseContext,
                                       IEnumerable<QueryFieldBase>   searchFields) : this(databaseContext, searchFields, new Common.Core.Healthcare.DisplayColumnCollection())
        { }

        internal ChartSearchDataAccess(DatabaseContext               databaseContext,
                                       IEnumerable<QueryFieldBase>   searchFields,
                                       Common.Core.Healthcare.DisplayColumnCollection displayColumns)
        {
            _databaseContext = databaseContext;
            _searchFields    = searchFields;
            _displayColumns = displayColumns;
        }


        internal List<ChartSearchChart> GetCharts()
        {
            return GetCharts(IgnoreMaxRowCount);
        }

        internal List<ChartSearchChart> GetCharts(long maxRowCount)
        {
            List<ChartSearchChart> chartResults = new List<ChartSearchChart>();

            // Each joined row becomes one result built from the chart, extension, medical record
            // and patient index objects of that row.
            foreach (AggregateDataObject dataObject in getChartSearchQuery(maxRowCount).ExecuteList())
            {
                chartResults.Add(new ChartSearchChart(_databaseContext.DataSourceName,
                                                      dataObject.GetDataObject<chart>(),
                                                      dataObject.GetDataObject<chtextension>(),
                                                      dataObject.GetDataObject<medrec>(),
                                                      dataObject.GetDataObject<mstrptindex>()));
            }

            return chartResults;
        }

        private SearchDynamicQuery getChartSearchQuery(long maxRowCount)
        {
            // Set by any of the one-to-many joins below; a chart with, say, three consulting
            // physician rows yields three joined rows that are identical in the selected columns,
            // and DISTINCT folds them back into one.
            bool useDistinct = false;

            List<DatabaseColumn> dataToReturn = new List<DatabaseColumn>();

            SearchDynamicQuery dynamicQuery = new SearchDynamicQuery(_databaseContext);

            dynamicQuery.Add(LeftOuterJoin.With<chtextension>()
                                          .On.Column(chart.Columns.CHTNUM).Equals.Column(chtextension.Columns.CHTNUM).End);
            dataToReturn.Add(chart.Columns.All);
            // These extension columns are the same ones constrained in addQueryConstraints, so
            // every extension value that can be filtered on is also returned.
            dataToReturn.AddRange(new DatabaseColumn[]
            {
                chtextension.Columns.MEDSERVICENUM,
                chtextension.Columns.CHTDISPOSITION,
                chtextension.Columns.TOTALCHARGES,
                chtextension.Columns.FINANCIALCLASS,
                chtextension.Columns.ADMITSRC,
                chtextension.Columns.MEDPAYORNUM,
                chtextension.Columns.PRIMCAREPHYSNUM,
                chtextension.Columns.REFERPHYSNUM
            });

            dynamicQuery.Add(LeftOuterJoin.With<medrec>()
                                          .On.Column(chart.Columns.MRNUM).Equals.Column(medrec.Columns.MRNUM).End);
            // Only HL7ROOT is read from medrec and mstrptindex, reached through the chart's MRNUM
            // and MPINUM.
            dataToReturn.Add(medrec.Columns.HL7ROOT);

            dynamicQuery.Add(LeftOuterJoin.With<mstrptindex>()
                                          .On.Column(chart.Columns.MPINUM).Equals.Column(mstrptindex.Columns.MPINUM).End);
            dataToReturn.Add(mstrptindex.Columns.HL7ROOT);

            // Consulting physician rows add no output columns; the join is there so the
            // CONSULTPHYSNUM constraint has its table.
            if (isJoinTable(ConsultingPhysician))
            {
                dynamicQuery.Add(LeftOuterJoin.With<consltphysacc>()
                                              .On.Column(chart.Columns.CHTNUM).Equals.Column(consltphysacc.Columns.CHTNUM).End);
                useDistinct = true;
            }

            if (isJoinTable(Common.Core.Healthcare.ChartMetaDataType.Diagnosis))
            {
                dynamicQuery.Add(LeftOuterJoin.With<chtxdiagnosis>()
                                              .On.Column(chart.Columns.CHTNUM).Equals.Column(chtxdiagnosis.Columns.CHTNUM).End);
                // With DIAGNUM and DIAGDESC in the output, DISTINCT still keeps one row per chart
                // and diagnosis, e.g. a chart with two diagnoses returns two rows.
                dataToReturn.Add(chtxdiagnosis.Columns.DIAGNUM);
                // This join's ON clause refers to chtxdiagnosis, which the preceding join brings
                // in, so the link table comes first.
                dynamicQuery.Add(LeftOuterJoin.With<diagnosis>()
                                              .On.Column(chtxdiagnosis.Columns.DIAGNUM).Equals.Column(diagnosis.Columns.DIAGNUM).End);
                dataToReturn.Add(diagnosis.Columns.DIAGDESC);
                useDistinct = true;
            }

            if (isJoinTable(Common.Core.Healthcare.ChartMetaDataType.Procedure))
            {
                dynamicQuery.Add(LeftOuterJoin.With<chtxprocedure>()
                                              .On.Column(chart.Columns.CHTNUM).Equals.Column(chtxprocedure.Columns.CHTNUM).End);
                // Same pattern as diagnoses: chtxprocedure links chart to medprocedure, and
                // MEDPROCNUM with MEDPROCDESC keep one output row per chart and procedure.
                dataToReturn.Add(chtxprocedure.Columns.MEDPROCNUM);
                dynamicQuery.Add(LeftOuterJoin.With<medprocedure>()
                                              .On.Column(chtxprocedure.Columns.MEDPROCNUM).Equals.Column(medprocedure.Columns.MEDPROCNUM).End);
                dataToReturn.Add(medprocedure.Columns.MEDPROCDESC);
                useDistinct = true;
            }

            // isJoinTable is true whenever a search field of the consulting physician, diagnosis
            // or procedure type exists, so the tables those constraints refer to have been joined
            // above whenever such a field is present.
            addQueryConstraints(dynamicQuery);

            if (useDistinct)
            {
                dynamicQuery.Add(Distinct.Columns(dataToReturn.ToArray()).From<chart>().End);
            }
            else
            {
                dynamicQuery.Add(Columns(dataToReturn.ToArray()).From<chart>().End);
            }

            // maxRowCount arrives unchanged from GetCharts, IgnoreMaxRowCount (0) when the caller
            // gives no limit.
            dynamicQuery.AddMaxRowCountWhereClause(maxRowCount);

            return dynamicQuery;
        }

        /// <summary>
        /// Registers one constraint per supported metadata type, mapping each type to the column it
        /// filters: text-like types through AddAlphaNumericConstraint, total charges as currency,
        /// admit, discharge and birth dates as ranges, and chart, patient index, medical record and
        /// SSN numbers through dedicated helpers.
        /// </summary>
        private void addQueryConstraints(SearchDynamicQuery dynamicQuery)
        {
            // chart table queries
            dynamicQuery.AddAlphaNumericConstraint<chart>(_searchFields, AdmittingPhysician,                  chart.Columns.ADMITPHYSNUM);
            dynamicQuery.AddAlphaNumericConstraint<chart>(_searchFields, Common.Core.Healthcare.ChartMetaDataType.AdmitType,                           chart.Columns.ADMITTYPENUM);
            dynamicQuery.AddAlphaNumericConstraint<chart>(_searchFields, AttendingPhysician,                  chart.Columns.ATTENDPHYSNUM);
            dynamicQuery.AddAlphaNumericConstraint<chart>(_searchFields, Common.Core.Healthcare.ChartMetaDataType.DocumentType,                        chart.Columns.CHTTITLE);
            dynamicQuery.AddAlphaNumericConstraint<chart>(_searchFields, Dept,                                chart.Columns.DPTNUM);
            dynamicQuery.AddAlphaNumericConstraint<chart>(_searchFields, Common.Core.Healthcare.ChartMetaDataType.Facility,                            chart.Columns.FACILITYNUM);
            dynamicQuery.AddAlphaNumericConstraint<chart>(_searchFields, PatientFirstName,                    chart.Columns.PTFIRSTNAME);
            dynamicQuery.AddAlphaNumericConstraint<chart>(_searchFields, PatientLastName,                     chart.Columns.PTLASTNAME);
            dynamicQuery.AddAlphaNumericConstraint<chart>(_searchFields, PatientMiddleName,                   chart.Columns.PTMIDDLENAME);

            // Chart extension queries
            dynamicQuery.AddAlphaNumericConstraint<chtextension>(_searchFields, AdmitSource,                  chtextension.Columns.ADMITSRC);
            dynamicQuery.AddAlphaNumericConstraint<chtextension>(_searchFields, Disposition,                  chtextension.Columns.CHTDISPOSITION);
            dynamicQuery.AddAlphaNumericConstraint<chtextension>(_searchFields, FinancialClass,               chtextension.Columns.FINANCIALCLASS);
            dynamicQuery.AddAlphaNumericConstraint<chtextension>(_searchFields, Common.Core.Healthcare.ChartMetaDataType.Payor,                        chtextension.Columns.MEDPAYORNUM);
            dynamicQuery.AddAlphaNumericConstraint<chtextension>(_searchFields, PrimaryPhysician,             chtextension.Columns.PRIMCAREPHYSNUM);
            dynamicQuery.AddAlphaNumericConstraint<chtextension>(_searchFields, ReferringPhysician,           chtextension.Columns.REFERPHYSNUM);
            dynamicQuery.AddAlphaNumericConstraint<chtextension>(_searchFields, ServiceLine,                  chtextension.Columns.MEDSERVICENUM);

            dynamicQuery.AddCurrencyConstraint<chtextension>(_searchFields, TotalCharges,                     chtextension.Columns.TOTALCHARGES);
            
            // Chart Many objects queries tables
            dynamicQuery.AddAlphaNumericConstraint<consltphysacc>(_searchFields, ConsultingPhysician,         consltphysacc.Columns.CONSULTPHYSNUM);        
            dynamicQuery.AddAlphaNumericConstraint<diagnosis>(_searchFields, Common.Core.Healthcare.ChartMetaDataType.Diagnosis,                       diagnosis.Columns.DIAGCODE);            
            dynamicQuery.AddAlphaNumericConstraint<medprocedure>(_searchFields, Common.Core.Healthcare.ChartMetaDataType.Procedure,                    medprocedure.Columns.MEDPROCCODE);

            // date queries
            dynamicQuery.AddDateRangeConstraint<chart>(_searchFields, AdmitDate,                              chart.Columns.ADMITDATE);
            dynamicQuery.AddDateRangeConstraint<chart>(_searchFields, DischargeDate,                          chart.Columns.DISCHARGEDATE);
            dynamicQuery.AddDateRangeConstraint<chart>(_searchFields, PatientDateOfBirth,                     chart.Columns.PTDOB);

            // number queries
            dynamicQuery.AddChartNumberConstraint<chart>(_searchFields, ChartID,                              chart.Columns.CHTIDNUMBER);
            dynamicQuery.AddMasterPatientIndexNumberConstraint<chart>(_searchFields,                          chart.Columns.MPINUMBER, chart.Columns.MPINUM);
            dynamicQuery.AddMedicalRecordNumberConstraint<chart>(_searchFields,                               chart.Columns.MEDRECNUMBER, chart.Columns.MRNUM);

            // ssn queries
            dynamicQuery.AddSsnContraint<chart>(_searchFields,                                                chart.Columns.PTSSN);
        }

        /// <summary>
        /// True when either a search field or a display column carries the given type;
        /// _searchFields is enumerated afresh on each call, so it has to be a sequence that can be
        /// enumerated more than once.
        /// </summary>
        private bool isJoinTable(Common.Core.Healthcare.ChartMetaDataType metaDataType)
        {
            return _searchFields.Any(searchField => searchField.ChartMetaDataType == metaDataType) 
                   || _displayColumns.Any(displayColumn => displayColumn.Type == metaDataType);
        }
    }
}
