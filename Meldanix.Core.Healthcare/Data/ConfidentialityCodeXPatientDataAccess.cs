/*
 * Reads and deletes a patient's rows in the mrconfcodexpatient table, keyed by MPINUM, through
 * four static queries built once and shared by every instance. Each method opens a new data
 * operation and binds its arguments to the query's Value placeholders in order. The two VVIP
 * methods first read the VVIP confidentiality code ID from this data source's system settings.
 * GetNonVVIPConfidentialityCodeIDs then leaves that code out, and IsVVIP tests for it.
 */
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System;
using System.Collections.Generic;

namespace Meldanix.Core.Healthcare.Data
{
    internal class ConfidentialityCodeXPatientDataAccess : DataAccessBase
    {
        internal ConfidentialityCodeXPatientDataAccess(string dataSourceName)
            : base(dataSourceName) { }

        /// <summary>
        /// Removes every row whose MPINUM equals mpiID; no other column narrows the delete.
        /// </summary>
        internal void Delete(long mpiID)
        {
            _deleteConfidentialityCodes.Execute(NewDataOperation(), mpiID);
        }

        internal ConfidentialityCodeXPatientList GetConfidentialityCodes(long mpiID)
        {
            return _getConfidentialityCodesByMpiID.ExecuteListAs<
                ConfidentialityCodeXPatientList
            >(NewDataOperation(), mpiID);
        }

        /// <summary>
        /// Returns only the code numbers, so a patient linked to codes 3, 7 and the VVIP code
        /// yields 3 and 7.
        /// </summary>
        internal IEnumerable<long> GetNonVVIPConfidentialityCodeIDs(long mpiid)
        {
            long vvipConfidentialityCodeID = SystemSettings.GetSystemSettings(DataSourceName).GetVVIPConfidentialityCodeID();

            // mpiid must come before the VVIP ID because the two values fill the MPINUM and
            // CONFCODENUM placeholders in that order.
            return _getNonVVIPConfidentialityCodesByMpi
                .ExecuteList<mrconfcodexpatient>(NewDataOperation(), mpiid, vvipConfidentialityCodeID)
                .Convert(item => item.confcodenum);
        }

        internal bool IsVVIP(long mpiID)
        {
            var VVIPConfidentialtyCodeID = SystemSettings.GetSystemSettings(DataSourceName).GetVVIPConfidentialityCodeID();

            // True when at least one row links this patient to the VVIP code.
            return _getVVIPConfidentialityCodesByMpiID
                .ExecuteListAs<ConfidentialityCodeXPatientList>(
                    NewDataOperation(),
                    mpiID,
                    VVIPConfidentialtyCodeID
                )
                .HasItems();
        }

        private static IModifierQuery<mrconfcodexpatient> _deleteConfidentialityCodes =
            Meldanix.Data.Delete<mrconfcodexpatient>
                .Where.Column(mrconfcodexpatient.Columns.MPINUM)
                .Equals.Value.EndQuery;

        private static IQuery _getConfidentialityCodesByMpiID = Select
            .From<mrconfcodexpatient>()
            .Where.Column(mrconfcodexpatient.Columns.MPINUM)
            .Equals.Value.EndQuery;

        private static IQuery _getNonVVIPConfidentialityCodesByMpi = Select
            .From<mrconfcodexpatient>()
            .Where.Column(mrconfcodexpatient.Columns.MPINUM)
            .Equals.Value.And.Column(mrconfcodexpatient.Columns.CONFCODENUM)
            .NotEquals.Value.EndQuery;

        private static IQuery _getVVIPConfidentialityCodesByMpiID = Select
            .From<mrconfcodexpatient>()
            .Where.Column(mrconfcodexpatient.Columns.MPINUM)
            .Equals.Value.And.Column(mrconfcodexpatient.Columns.CONFCODENUM)
            .Equals.Value.EndQuery;
    }
}
