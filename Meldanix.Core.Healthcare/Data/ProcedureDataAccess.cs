/*
 * Loads the procedures recorded on charts by joining chtxprocedure to medprocedure on MEDPROCNUM,
 * so each Procedure carries the code and description along with the chart link row. One overload
 * reads a single chart. The other runs the IN-list query once per ID set produced by
 * Slice().AsInClauseList() and appends all results to one list.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Healthcare.Data
{
    public class ProcedureDataAccess : DataAccessBase
    {
        private static IQuery _getProceduresByChartID =
            Select.Columns(medprocedure.Columns.MEDPROCCODE, medprocedure.Columns.MEDPROCDESC, chtxprocedure.Columns.All)
                .From<chtxprocedure>().InnerJoin<medprocedure>()
                .On.Column(chtxprocedure.Columns.MEDPROCNUM)
                .Equals.Column(medprocedure.Columns.MEDPROCNUM)
                .Where.Column(chtxprocedure.Columns.CHTNUM).Equals.Value
                .OrderAscendingBy.Column(chtxprocedure.Columns.SEQNUM).EndQuery;
        
        /// <summary>
        /// The inner join drops any chart procedure row whose MEDPROCNUM has no matching
        /// medprocedure row.
        /// </summary>
        private static IQuery _getProceduresByChartIDs =
            Select.Columns(medprocedure.Columns.MEDPROCCODE, medprocedure.Columns.MEDPROCDESC, chtxprocedure.Columns.All)
                .From<chtxprocedure>().InnerJoin<medprocedure>()
                .On.Column(chtxprocedure.Columns.MEDPROCNUM)
                .Equals.Column(medprocedure.Columns.MEDPROCNUM)
                .Where.Column(chtxprocedure.Columns.CHTNUM).In.Values
                .OrderAscendingBy.Column(chtxprocedure.Columns.SEQNUM).EndQuery;

        public ProcedureDataAccess(string dataSourceName)
            : base(dataSourceName) { }

        /// <summary>
        /// The rows come back sorted by SEQNUM within the chart.
        /// </summary>
        internal IEnumerable<Procedure> GetProcedures(long chartID)
        {
            return _getProceduresByChartID.ExecuteList(NewDataOperation(), chartID)
                .Convert(ado =>
                    new Procedure(ado.GetDataObject<medprocedure>(), ado.GetDataObject<chtxprocedure>()));
        }

        internal IEnumerable<Procedure> GetProcedures(IEnumerable<long> chartIDs)
        {
            var returnProcs = new List<Procedure>();
            // SEQNUM ordering holds only within each batch query. The final list is the batches
            // concatenated in order, so procedures from different batches are not sorted against
            // each other.
            foreach (var idSet in chartIDs.Slice().AsInClauseList())
            {
                foreach(var ado in _getProceduresByChartIDs.ExecuteList(NewDataOperation(), idSet))
                {
                    returnProcs.Add(new Procedure(ado.GetDataObject<medprocedure>(), ado.GetDataObject<chtxprocedure>()));
                }
            }
            return returnProcs;
        }
    }
}
