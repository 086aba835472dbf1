/*
 * Reads physicians and the consulting physicians linked to charts. GetPhysicians returns the
 * physicianinfo rows whose USERNUM is not 0. GetConsultingPhysiciansByChartID runs the
 * consltphysacc query once for each ID set produced by Slice().AsInClauseList(), then groups the
 * results into a dictionary keyed by chart number.
 */
using Meldanix.Common.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.Healthcare.Data
{
    internal class PhysicianDataAccess : DataAccessBase
    {
        private IQuery _getPhysicians = Select.From<physicianinfo>().Where
            .Column(physicianinfo.Columns.USERNUM)
            .NotEquals.ConstantValue(0L)
            .EndQuery;

        private static IQuery _getConsultingPhysiciansByChartID = Select.Columns(consltphysacc.Columns.CHTNUM,
                consltphysacc.Columns.CONSULTPHYSNUM).From<consltphysacc>().Where
            .Column(consltphysacc.Columns.CHTNUM).In.Values.EndQuery;

        public PhysicianDataAccess(string dataSourceName)
            : base(dataSourceName) { }

        internal Dictionary<long, HashSet<Physician>> GetConsultingPhysiciansByChartID(IEnumerable<long> chartIDs)
        {
            var chartResults = new Dictionary<long, HashSet<Physician>>();
            foreach (var idSet in chartIDs.Slice().AsInClauseList())
            {
                foreach (var item in _getConsultingPhysiciansByChartID.ExecuteList<consltphysacc>(
                             NewDataOperation(), idSet))
                {
                    // A chart with no consulting rows gets no key at all, so callers must use
                    // TryGetValue or ContainsKey rather than index the dictionary directly.
                    if (!chartResults.TryGetValue(item.chtnum, out var value))
                    {
                        value = new HashSet<Physician>();
                        chartResults.Add(item.chtnum, value);
                    }

                    // Each row triggers its own Physician.GetPhysicianByUserID lookup. Whether
                    // repeated physicians collapse into one entry depends on Physician's equality
                    // inside the HashSet.
                    value.Add(Physician.GetPhysicianByUserID(DataSourceName, item.consultphysnum));
                }
            }

            return chartResults;
        }
        
        internal PhysicianList GetPhysicians()
        {
            return _getPhysicians.ExecuteListAs<PhysicianList>(NewDataOperation());
        }
    }
}
