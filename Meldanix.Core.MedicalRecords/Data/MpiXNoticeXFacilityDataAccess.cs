/*
 * Works on mpixnoticexfacility rows for one MPI number. It deletes a patient's rows at one
 * facility and counts notice numbers per facility. Both methods run static queries built once per
 * type. The arguments given to Execute fill the queries' Value placeholders in order.
 */
using System;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System.Collections.Generic;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Schema = FenteLor;

namespace Meldanix.Core.MedicalRecords.Data
{
    internal class MpiXNoticeXFacilityDataAccess : DataAccessBase
    {
        private string _dataSourceName;
        internal MpiXNoticeXFacilityDataAccess(string dataSourceName)
            : base(dataSourceName)
        {
            this._dataSourceName = dataSourceName;
        }

        internal void DeleteAll(long mpiID, long facilityID)
        {
            // Arguments bind in query order: mpiID to MPINUM, then facilityID to FACILITYNUM.
            _deleteAll.Execute(NewDataOperation(), mpiID, facilityID);
        }

        internal Dictionary<long, long> GetNoticeCountByFacility(long mpiID)
        {
            var retVal = new Dictionary<long, long>();
            // Each result row carries a facility number and the SQL count of its notice numbers.
            var result = _getNoticeCountByFacility.ExecuteList(NewDataOperation(), mpiID);
            foreach(var i in result)
            {
                //Facility Number (key)
                long facilityNumber = i.GetDataObject<Schema.mpixnoticexfacility>().facilitynum;
                long noticeCount = (long)i.GetSqlCount(Schema.mpixnoticexfacility.Columns.NOTICENUM).Value;
                // Dictionary.Add throws ArgumentException if a facility number comes back twice.
                // For example, rows (5, 3) and (7, 1) give {5: 3, 7: 1}.
                retVal.Add(facilityNumber, noticeCount);
            }

            return retVal;
        }

        #region Queries

        /// <summary>
        /// Two placeholders joined by And, so a row is removed only when both the MPI and the
        /// facility match.
        /// </summary>
        private static IModifierQuery<Schema.mpixnoticexfacility> _deleteAll =
            Meldanix.Data.Delete<Schema.mpixnoticexfacility>
                .Where.Column(Schema.mpixnoticexfacility.Columns.MPINUM).Equals.Value.And
        .Column(Schema.mpixnoticexfacility.Columns.FACILITYNUM).Equals.Value
                .EndQuery;

        private static IQuery _getNoticeCountByFacility =
            Select.Columns(Schema.mpixnoticexfacility.Columns.FACILITYNUM, Schema.mpixnoticexfacility.Columns.NOTICENUM.SQLCountOf())
        .From<Schema.mpixnoticexfacility>()
            .Where.Column(Schema.mpixnoticexfacility.Columns.MPINUM).Equals.Value
                .EndQuery;
        #endregion
    }
}
