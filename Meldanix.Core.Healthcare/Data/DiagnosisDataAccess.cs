/*
 * Loads the diagnoses linked to one chart or to many by inner-joining chtxdiagnosis to diagnosis
 * on DIAGNUM, and builds each Diagnosis from both halves of a joined row. Only DIAGCODE and
 * DIAGDESC come from diagnosis, while every chtxdiagnosis column is read. Because the join is
 * inner, a chart link with no matching diagnosis row is left out.
 */
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System;
using System.Collections.Generic;

namespace Meldanix.Core.Healthcare.Data
{
    internal class DiagnosisDataAccess : DataAccessBase
    {
        public DiagnosisDataAccess(string dataSourceName)
            : base(dataSourceName) { }

        internal IEnumerable<Diagnosis> GetDiagnoses(long chartID)
        {
            // Rows come back ordered by SEQNUM for the chart.
            return _getDiagnosesByChartID
                .ExecuteList(NewDataOperation(), chartID)
                .Convert(ado => new Diagnosis(
                    ado.GetDataObject<diagnosis>(),
                    ado.GetDataObject<chtxdiagnosis>())
                );
        }

        internal IEnumerable<Diagnosis> GetDiagnoses(IEnumerable<long> chartIDs)
        {
            var diagnosesTemp = new List<Diagnosis>();

            var chartIDArray = chartIDs.Slice();
            // The IDs are sent in slices, one IN query per slice, each on its own data operation.
            // Rows are appended slice by slice, so SEQNUM order holds only within one slice's
            // results and not across the whole list.
            foreach (var chartIDSlice in chartIDArray.AsInClauseList())
            {
                var aggregateDataObjects = _getDiagnosesByChartIDs
                    .ExecuteList(NewDataOperation(), chartIDSlice);

                foreach (var aggregateDataObject in aggregateDataObjects)
                {
                    diagnosesTemp.Add(new Diagnosis(
                        aggregateDataObject.GetDataObject<diagnosis>(),
                        aggregateDataObject.GetDataObject<chtxdiagnosis>()));
                }
            }

            return diagnosesTemp;
        }

        private static IQuery _getDiagnosesByChartID = Select
            .Columns(
                diagnosis.Columns.DIAGCODE,
                diagnosis.Columns.DIAGDESC,
                chtxdiagnosis.Columns.All
            )
            .From<chtxdiagnosis>()
            .InnerJoin<diagnosis>()
            .On
            .Column(chtxdiagnosis.Columns.DIAGNUM)
            .Equals
            .Column(diagnosis.Columns.DIAGNUM)
            .Where
            .Column(chtxdiagnosis.Columns.CHTNUM)
            .Equals
            .Value
            .OrderAscendingBy
            .Column(chtxdiagnosis.Columns.SEQNUM)
            .EndQuery;

        /// <summary>
        /// Same as the single-chart query, but CHTNUM is matched IN a list of values, filled by one
        /// slice of chart IDs per execution.
        /// </summary>
        private static IQuery _getDiagnosesByChartIDs = Select
            .Columns(
                diagnosis.Columns.DIAGCODE,
                diagnosis.Columns.DIAGDESC,
                chtxdiagnosis.Columns.All
            )
            .From<chtxdiagnosis>()
            .InnerJoin<diagnosis>()
            .On
            .Column(chtxdiagnosis.Columns.DIAGNUM)
            .Equals
            .Column(diagnosis.Columns.DIAGNUM)
            .Where
            .Column(chtxdiagnosis.Columns.CHTNUM)
            .In
            .Values
            .OrderAscendingBy
            .Column(chtxdiagnosis.Columns.SEQNUM)
            .EndQuery;
    }
}
