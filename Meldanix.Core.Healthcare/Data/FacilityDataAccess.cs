/*
 * Reads facilities, either every medfacility row sorted by FACILITYNAME or the ones tied to a
 * patient through the chart table.
 */
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.Healthcare.Data
{
    internal class FacilityDataAccess : DataAccessBase
    {
        public FacilityDataAccess(string dataSourceName)
            : base(dataSourceName) { }

        public FacilityList GetFacilities()
        {
            return _getFacilities.ExecuteListAs<FacilityList>(NewDataOperation());
        }

        /// <summary>
        /// The join yields one row per matching chart, so a facility used by several charts appears
        /// several times. The HashSet drops repeats only where Facility's own equality treats them
        /// as equal.
        /// </summary>
        public HashSet<Facility> GetFacilities(long mpiID)
        {
            var facilitiesTemp = new HashSet<Facility>();

            foreach (var dataObject in _getFacilitiesByMpiID.ExecuteList(NewDataOperation(), mpiID))
            {
                facilitiesTemp.Add(new Facility(
                    DataSourceName,
                    dataObject.GetDataObject<medfacility>()
                ));
            }

            return facilitiesTemp;
        }

        private static IQuery _getFacilities = Select
            .From<medfacility>()
            .OrderAscendingBy.Column(medfacility.Columns.FACILITYNAME)
            .EndQuery;

        /// <summary>
        /// Only FACILITYNUM and FACILITYNAME are selected, so each Facility built from this query
        /// is filled from those two columns.
        /// </summary>
        private static IQuery _getFacilitiesByMpiID = Select
            .Columns(medfacility.Columns.FACILITYNUM, medfacility.Columns.FACILITYNAME)
            .From<medfacility>()
            .InnerJoin<chart>()
            .On
            .Column(medfacility.Columns.FACILITYNUM)
            .Equals
            .Column(chart.Columns.FACILITYNUM)
            .Where
            .Column(chart.Columns.MPINUM)
            .Equals
            .Value
            .EndQuery;
    }
}
